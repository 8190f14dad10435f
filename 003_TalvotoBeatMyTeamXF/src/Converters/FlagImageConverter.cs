using System;
using System.Globalization;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Converters
{
    /// <summary>
    /// The flag picture of a competition area, named after the area: "Saudi Arabia" gives
    /// "flag_saudi_arabia".
    /// </summary>
    public class FlagImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var area = value as string;
            return string.IsNullOrEmpty(area) ? null : "flag_" + area.ToLowerInvariant().Replace(' ', '_');
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
