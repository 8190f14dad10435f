/*
 * Picks the foreground image for a promotion or prize from its PrizeType, alongside
 * PromotionBackImageConveter. Diamond, Coin and the seven person packs load bundled files through
 * ImageSource.FromFile. Boosters instead return what Translations.Get yields for an image key, so
 * each booster's image is resolved through the translation table. Null input and any unlisted
 * type, such as ThrillerPerson or OoopsPerson, give null.
 */
using System;
using System.Globalization;

using Talvoto.BeatMyTeam.API.DTOs.CoreService;
using Talvoto.BeatMyTeam.XF.Helpers;

using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Converters
{
    public class PromotionImageConveter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }

            // Same unboxing rule as the other prize converters: only a boxed PrizeType is accepted
            // here.
            switch ((PrizeType)value)
            {
                case PrizeType.Diamond:
                    // Returns the same file that PromotionBackImageConveter returns for Diamond.
                    return ImageSource.FromFile("diamondpack_bg");
                case PrizeType.Coin:
                    return ImageSource.FromFile("coinpack_bg");
                // Person pack files follow the pattern of a lowercase pack name plus "pack_bg",
                // e.g. FreePerson loads "freepack_bg". A new pack type needs its own case and a
                // bundled file.
                case PrizeType.FreePerson:
                    return ImageSource.FromFile("freepack_bg");
                case PrizeType.TopPerson:
                    return ImageSource.FromFile("toppack_bg");
                case PrizeType.SuperPerson:
                    return ImageSource.FromFile("superpack_bg");
                case PrizeType.MegaPerson:
                    return ImageSource.FromFile("megapack_bg");
                case PrizeType.BeatPerson:
                    return ImageSource.FromFile("beatpack_bg");
                case PrizeType.SteadyPerson:
                    return ImageSource.FromFile("steadypack_bg");
                case PrizeType.RescuePerson:
                    return ImageSource.FromFile("rescuepack_bg");
                case PrizeType.MultipleScorer:
                    // Booster image keys do not follow the enum names. For example, Goalstopper
                    // reads Booster_NilNilInsurance_Image and CaptainCharismaSmall reads
                    // Booster_FansSupportSmall_Image, so search by key rather than by enum name
                    // when tracing an image.
                    return Translations.Get("booster_multiple_scorer");
                case PrizeType.DoubleScorer:
                    return Translations.Get("Booster_DoubleScorer_Image");
                case PrizeType.CaptainCharismaSmall:
                    return Translations.Get("Booster_FansSupportSmall_Image");
                case PrizeType.CaptainCharismaMedium:
                    return Translations.Get("Booster_FansSupportMedium_Image");
                case PrizeType.CaptainCharismaLarge:
                    return Translations.Get("Booster_FansSupportLarge_Image");
                case PrizeType.Goalstopper:
                    return Translations.Get("Booster_NilNilInsurance_Image");
                case PrizeType.Ooops:
                    return Translations.Get("Booster_Ooops_Image");
                case PrizeType.GiveChance:
                    return Translations.Get("Booster_GiveChance_Image");
                case PrizeType.TeamPerfect:
                    return Translations.Get("Booster_TeamPerfect_Image");
                case PrizeType.YCInsurance:
                    return Translations.Get("Booster_YellowCardInsurance_Image");
                case PrizeType.StrengthInTeamVariety:
                    return Translations.Get("Booster_StrengthInDiversity_Image");
                case PrizeType.HoldPremium:
                    return Translations.Get("Booster_Premium_Image");
                case PrizeType.TeamPerfectOld:
                    // TeamPerfectOld reuses the TeamPerfect key, so both types resolve to the same
                    // image.
                    return Translations.Get("Booster_TeamPerfect_Image");
                case PrizeType.Insurance:
                    return Translations.Get("Booster_Insurance_Image");

                default:
                    return null;
            }
        }

        /// <summary>
        /// ConvertBack returns the target value unchanged.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
