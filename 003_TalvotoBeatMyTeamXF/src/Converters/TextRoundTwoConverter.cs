/*
 * Shows a bound number rounded to two decimal places.
 */
using System;
using System.Globalization;

using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Converters
{
    public class TextRoundTwoConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Math.Round sends ties to even, then "0.00" pads the result, so 3 gives "3.00".
            // Parsing and formatting use the current culture, and null gives "0.00".
            return Math.Round(System.Convert.ToDouble(value), 2).ToString("0.00");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
