using System;
using System.Globalization;
using System.Collections;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Converters
{
    /// <summary>
    /// A bundle's Content as a list for its content layout: prize bundles already hold a list, a player
    /// upgrade bundle holds one model and becomes a one-item list.
    /// </summary>
    public class BundlesContentListTypeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null || value is IEnumerable)
                return value;

            return new[] { value };
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
