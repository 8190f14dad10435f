using System;
using System.Globalization;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Converters
{
    /// <summary>
    /// Shows the target only for a non-zero number: 0, null or text that is not a number give false.
    /// </summary>
    public class IsZeroBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return double.TryParse(string.Format(CultureInfo.InvariantCulture, "{0}", value), NumberStyles.Any, CultureInfo.InvariantCulture, out var number) && number != 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
