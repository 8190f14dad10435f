/*
 * Picks a font size from the length of the bound value's text, giving one- and two-character
 * values a different size from longer ones.
 */
using Talvoto.BeatMyTeam.XF.Extensions;
using Talvoto.BeatMyTeam.XF.Helpers;

using System;
using System.Globalization;

using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Converters
{
    public class TextConverters : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null formats as an empty string of length 0 and falls to XSmall, as do values of
            // three or more characters: 7 and 42 give Small, 100 gives XSmall. Formatting uses the
            // current culture, so 1.5 counts as three characters.
            switch (string.Format("{0}", value).Length)
            {
                case 1:
                    return Converter.FontSize(FontSizeType.Small);
                case 2:
                    return Converter.FontSize(FontSizeType.Small);
                default:
                    return Converter.FontSize(FontSizeType.XSmall);
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
