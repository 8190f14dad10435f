/*
 * Numbers shop purchase outcomes, purchase currencies, and the tiers of coin and diamond packs.
 */
namespace Talvoto.BeatMyTeam.API.DTOs.ShopService
{
    /// <summary>
    /// Succeeded is 0, so an unset purchase status reads as success.
    /// </summary>
    public enum BuyCoinPackStatus { Succeeded = 0, NotEnoughFunds = 1, Success = Succeeded }
    public enum BuyCoinsStatus { Succeeded = 0, NotEnoughFunds = 1, Ok = Succeeded, Success = Succeeded }
    
    public enum ShopCoinPackPurchaseCurrency
    {
        /// <summary>
        /// Deprecated in 1.24
        /// </summary>
        Diamond = 1
    }

    /// <summary>
    /// Each TypeN_0 is a second name for TypeN; Type5 has no such alias here.
    /// </summary>
    public enum ShopCoinPackType { Type1 = 1, Type2 = 2, Type3 = 3, Type4 = 4, Type5 = 5, Type1_0 = Type1, Type2_0 = Type2, Type3_0 = Type3, Type4_0 = Type4 }

    /// <summary>
    /// Uses the same numbers as BundlePurchaseCurrency, from USD at 1 to IRR at 5.
    /// </summary>
    public enum ShopDiamondPackPurchaseCurrency
    {
        USD = 1,
        RUB = 2,
        BDT = 3,
        EUR = 4,
        IRR = 5
    }

    public enum ShopDiamondPackType { Type1 = 1, Type2 = 2, Type3 = 3, Type4 = 4, Type5 = 5, Type6 = 6, Type1_0 = Type1, Type2_0 = Type2, Type3_0 = Type3, Type4_0 = Type4, Type5_0 = Type5 }

}
