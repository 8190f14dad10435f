using System;
using System.Globalization;
using Talvoto.BeatMyTeam.XF.Helpers;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Converters
{
    /// <summary>
    /// Shrinks a font size for the languages whose texts run longer (Helpers.Converter.CodedFontSize);
    /// ConvertWith gives the factor used for a size, 1 when the language keeps it.
    /// </summary>
    public class FontSizeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Converter.CodedFontSize(System.Convert.ToDouble(value, CultureInfo.InvariantCulture), parameter as string);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }

        public double ConvertWith(double fontSize)
        {
            return Converter.CodedFontSize(fontSize, null) / fontSize;
        }
    }
}
