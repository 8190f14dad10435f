/*
 * Chooses the background image for a promotion or prize tile from its PrizeType. Diamond gets a
 * bundled file as an ImageSource, while the other listed types get whatever Translations.Get
 * returns for a background key. The binding target can therefore receive two kinds of object
 * depending on the case. Null and types not listed, such as the person packs, give null.
 */
using System;
using System.Globalization;
using Talvoto.BeatMyTeam.API.DTOs.CoreService;
using Talvoto.BeatMyTeam.XF.Helpers;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Converters
{
    public class PromotionBackImageConveter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }

            // The value must be a boxed PrizeType; a value of another type, such as a string,
            // throws InvalidCastException on this unboxing.
            switch ((PrizeType)value)
            {
                case PrizeType.Diamond:
                    return ImageSource.FromFile("diamondpack_bg");
                case PrizeType.Coin:
                    // The remaining types share three colour keys. Green covers Coin,
                    // MultipleScorer, CaptainCharismaSmall and YCInsurance. Blue covers
                    // DoubleScorer, CaptainCharismaMedium, Goalstopper, Ooops, GiveChance and
                    // StrengthInTeamVariety. Purple covers CaptainCharismaLarge, TeamPerfect and
                    // HoldPremium.
                    return Translations.Get("Booster_Green_Background_Image");

                case PrizeType.MultipleScorer:
                    return Translations.Get("Booster_Green_Background_Image");
                case PrizeType.DoubleScorer:
                    return Translations.Get("Booster_Blue_Background_Image");
                case PrizeType.CaptainCharismaSmall:
                    return Translations.Get("Booster_Green_Background_Image");
                case PrizeType.CaptainCharismaMedium:
                    return Translations.Get("Booster_Blue_Background_Image");
                case PrizeType.CaptainCharismaLarge:
                    return Translations.Get("Booster_Purple_Background_Image");
                case PrizeType.Goalstopper:
                    return Translations.Get("Booster_Blue_Background_Image");
                case PrizeType.Ooops:
                    return Translations.Get("Booster_Blue_Background_Image");
                case PrizeType.GiveChance:
                    return Translations.Get("Booster_Blue_Background_Image");
                case PrizeType.TeamPerfect:
                    return Translations.Get("Booster_Purple_Background_Image");
                case PrizeType.YCInsurance:
                    return Translations.Get("Booster_Green_Background_Image");
                case PrizeType.StrengthInTeamVariety:
                    return Translations.Get("Booster_Blue_Background_Image");
                case PrizeType.HoldPremium:
                    return Translations.Get("Booster_Purple_Background_Image");
                // TeamPerfectOld and Insurance use their own item image keys rather than a colour
                // background; PromotionImageConveter returns the same keys for these two types.
                case PrizeType.TeamPerfectOld:
                    return Translations.Get("Booster_TeamPerfect_Image");
                case PrizeType.Insurance:
                    return Translations.Get("Booster_Insurance_Image");

                default:
                    return null;
            }
        }

        /// <summary>
        /// ConvertBack hands the target value back unchanged without mapping it to a PrizeType.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
