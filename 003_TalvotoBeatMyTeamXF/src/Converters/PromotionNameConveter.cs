/*
 * Gives the display title of a promotion or prize from its PrizeType. Each listed case returns
 * Translations.Get for a fixed key, so every title comes from the translation table; null and
 * unlisted types give null. It covers every type handled by PromotionImageConveter, plus
 * ThrillerPerson and OoopsPerson, which that converter maps to null.
 */
using System;
using System.Globalization;

using Talvoto.BeatMyTeam.API.DTOs.CoreService;
using Talvoto.BeatMyTeam.XF.Helpers;

using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Converters
{
    public class PromotionNameConveter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }

            // Only a boxed PrizeType can pass this cast; other types throw InvalidCastException.
            switch ((PrizeType)value)
            {
                case PrizeType.Diamond:
                    // The two currency prizes use short upper-case keys, while packs and boosters
                    // use keys shaped like PersonPack_X_Title and Booster_X_Title.
                    return Translations.Get("DIAMOND");
                case PrizeType.Coin:
                    return Translations.Get("COIN");
                case PrizeType.FreePerson:
                    return Translations.Get("PersonPack_Free_Title");
                case PrizeType.TopPerson:
                    return Translations.Get("PersonPack_Top_Title");
                case PrizeType.SuperPerson:
                    return Translations.Get("PersonPack_Super_Title");
                case PrizeType.MegaPerson:
                    return Translations.Get("PersonPack_Mega_Title");
                case PrizeType.BeatPerson:
                    return Translations.Get("PersonPack_Beat_Title");
                case PrizeType.SteadyPerson:
                    return Translations.Get("PersonPack_Steady_Title");
                case PrizeType.RescuePerson:
                    return Translations.Get("PersonPack_Rescue_Title");
                case PrizeType.MultipleScorer:
                    return Translations.Get("Booster_Multiple_Title");
                case PrizeType.DoubleScorer:
                    // DoubleScorer reads the Confidence title key. Several boosters have keys that
                    // differ from their enum names: CaptainCharisma maps to FansSupport,
                    // Goalstopper to NilNilInsurance, YCInsurance to YellowCardInsurance,
                    // StrengthInTeamVariety to StrengthInDiversity and HoldPremium to Premium.
                    return Translations.Get("Booster_Confidence_Title");
                case PrizeType.CaptainCharismaSmall:
                    return Translations.Get("Booster_FansSupportSmall_Title");
                case PrizeType.CaptainCharismaMedium:
                    return Translations.Get("Booster_FansSupportMedium_Title");
                case PrizeType.CaptainCharismaLarge:
                    return Translations.Get("Booster_FansSupportLarge_Title");
                case PrizeType.Goalstopper:
                    return Translations.Get("Booster_NilNilInsurance_Title");
                case PrizeType.Ooops:
                    return Translations.Get("Booster_Ooops_Title");
                case PrizeType.GiveChance:
                    return Translations.Get("Booster_GiveChance_Title");
                case PrizeType.TeamPerfect:
                    return Translations.Get("Booster_TeamPerfect_Title");
                case PrizeType.YCInsurance:
                    return Translations.Get("Booster_YellowCardInsurance_Title");
                case PrizeType.StrengthInTeamVariety:
                    return Translations.Get("Booster_StrengthInDiversity_Title");
                case PrizeType.HoldPremium:
                    return Translations.Get("Booster_Premium_Title");
                case PrizeType.TeamPerfectOld:
                    // TeamPerfectOld shares the TeamPerfect title, so the two types show the same
                    // text.
                    return Translations.Get("Booster_TeamPerfect_Title");
                case PrizeType.Insurance:
                    return Translations.Get("Booster_Insurance_Title");
                case PrizeType.ThrillerPerson:
                    // These two person types use keys outside the PersonPack and Booster naming
                    // pattern: ThrillerPerson reads RedCardInsuranceBooster and OoopsPerson reads
                    // WeareunstoppableBooster.
                    return Translations.Get("RedCardInsuranceBooster");
                case PrizeType.OoopsPerson:
                    return Translations.Get("WeareunstoppableBooster");

                default:
                    return null;
            }
        }

        /// <summary>
        /// ConvertBack does not turn a title back into a PrizeType; it returns the target value as
        /// given.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
