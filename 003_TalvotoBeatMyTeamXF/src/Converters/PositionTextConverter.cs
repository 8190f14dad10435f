/*
 * Turns a position number into ordinal suffix text looked up through Translations: 1 gives the ST
 * key, 2 gives ND and 3 gives RD.
 */
using System;
using System.Globalization;

using Talvoto.BeatMyTeam.XF.Helpers;

using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Converters
{
    public class PositionTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Convert.ToInt32 reads null as 0, which yields an empty string. Every value above 3
            // or below 0 falls to the TH key.
            switch (System.Convert.ToInt32(value))
            {
                case 0:
                    return string.Empty;

                case 1:
                    return Translations.Get("ST");

                case 2:
                    return Translations.Get("ND");

                case 3:
                    return Translations.Get("RD");

                default:
                    return Translations.Get("TH");
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
