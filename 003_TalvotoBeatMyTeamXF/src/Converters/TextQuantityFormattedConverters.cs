/*
 * Formats a bound number through Converter.ToFormattedString.
 */
using System;
using System.Globalization;

using Talvoto.BeatMyTeam.XF.Helpers;

using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Converters
{
    public class TextQuantityFormattedConverters : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Parsing uses the "en" culture, not the binding culture, so a string such as "1234.5"
            // reads the dot as the decimal separator on any device. Null reads as 0.
            return Converter.ToFormattedString(System.Convert.ToDouble(value, new CultureInfo("en")));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
