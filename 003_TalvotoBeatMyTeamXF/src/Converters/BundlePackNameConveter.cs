using System;
using System.Globalization;
using Talvoto.BeatMyTeam.API.DTOs.CoreService;
using Talvoto.BeatMyTeam.XF.Helpers;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Converters
{
    /// <summary>
    /// Translated name of the pack a bundle gives, from its PrizeType, with the same pack titles that
    /// PromotionNameConveter uses for the matching person prizes. Anything that is not a pack gives
    /// null.
    /// </summary>
    public class BundlePackNameConveter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }

            switch ((PrizeType)value)
            {
                case PrizeType.FreePack:
                    return Translations.Get("PersonPack_Free_Title");
                case PrizeType.TopPack:
                    return Translations.Get("PersonPack_Top_Title");
                case PrizeType.SuperPack:
                    return Translations.Get("PersonPack_Super_Title");
                case PrizeType.MegaPack:
                    return Translations.Get("PersonPack_Mega_Title");
                case PrizeType.BeatPack:
                    return Translations.Get("PersonPack_Beat_Title");
                case PrizeType.SteadyPack:
                    return Translations.Get("PersonPack_Steady_Title");
                case PrizeType.RescuePack:
                    return Translations.Get("PersonPack_Rescue_Title");
                default:
                    return null;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
