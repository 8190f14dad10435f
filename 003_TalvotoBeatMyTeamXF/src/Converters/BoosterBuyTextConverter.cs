using System;
using System.Globalization;
using Talvoto.BeatMyTeam.API.DTOs.Enums;
using Talvoto.BeatMyTeam.XF.Helpers;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Converters
{
    /// <summary>
    /// Caption of a booster's price button, as the inventory sets BuyText: none for the small fan
    /// support booster, TRADE for the medium and large ones, BUY for every other type.
    /// </summary>
    public class BoosterBuyTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is BoosterType type))
                return null;

            switch (type)
            {
                case BoosterType.FansSupportSmall:
                    return string.Empty;

                case BoosterType.FansSupportMedium:
                case BoosterType.FansSupportLarge:
                    return Translations.Get("TRADE");

                default:
                    return Translations.Get("BUY");
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
