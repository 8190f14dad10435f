/*
 * Maps each prize type to a broader category so callers can group prizes without listing every
 * type themselves. The single extension method is a pure switch: grouped case labels share one
 * return, and any value not listed, including newly added enum members or undefined numeric
 * values, lands in Unknown. It holds no state and can be called in any order.
 */
namespace Talvoto.BeatMyTeam.API.DTOs.CoreService
{
    public static class PrizeTypeExtensions
    {
        /// <summary>
        /// Called as prizeType.GetCategory(); Hc and Sc give Currency, Gp gives GP, the ten pack
        /// types give Pack, the twenty booster types give Booster, PlayerCard gives PlayerCard, and
        /// the two collectible types give Collectible.
        /// </summary>
        public static PrizeTypeCategory GetCategory(this PrizeType pt)
        {
            switch (pt)
            {
                case PrizeType.Hc:
                case PrizeType.Sc:
                    return PrizeTypeCategory.Currency;
                case PrizeType.Gp:
                    return PrizeTypeCategory.GP;
                case PrizeType.BeatPack:
                case PrizeType.FreePack:
                case PrizeType.TopPack:
                case PrizeType.SuperPack:
                case PrizeType.MegaPack:
                case PrizeType.RescuePack:
                case PrizeType.SteadyPack:
                case PrizeType.RetentionPack:
                case PrizeType.WcPack:
                case PrizeType.TenGoalPack:
                    return PrizeTypeCategory.Pack;
                case PrizeType.DoubleScorerBooster:
                case PrizeType.ConfidenceBooster:
                case PrizeType.YellowCardInsuranceBooster:
                case PrizeType.FansSupportBooster:
                case PrizeType.TeamSpiritBooster:
                case PrizeType.NilNilInsuranceBooster:
                case PrizeType.OoopsBooster:
                case PrizeType.WeareunstoppableBooster:
                case PrizeType.GivethemachanceBooster:
                case PrizeType.RedCardInsuranceBooster:
                case PrizeType.TeamPerfectBooster:
                case PrizeType.InsuranceBooster:
                case PrizeType.StrengthindiversityBooster:
                case PrizeType.PremiumBooster:
                case PrizeType.FansSupportSmallBooster:
                case PrizeType.FansSupportMediumBooster:
                case PrizeType.FansSupportLargeBooster:
                case PrizeType.CardInsuranceBooster:
                case PrizeType.PerfectTeamBooster:
                case PrizeType.MultipleScorerBooster:
                    return PrizeTypeCategory.Booster;
                case PrizeType.PlayerCard:
                    return PrizeTypeCategory.PlayerCard;
                case PrizeType.CollectiblePlayerCard:
                case PrizeType.CollectibleCard:
                    return PrizeTypeCategory.Collectible;
                // A prize type added to the enum without a case here reports Unknown, as does a
                // cast value such as (PrizeType)999, so new packs or boosters must be listed above
                // to be grouped.
                default:
                    return PrizeTypeCategory.Unknown;
            }
        }
    }
}
