/*
 * Describes a one-step diamond pack purchase with provider, external purchase id, currency string,
 * optional amount and test flag, and a result reporting only success.
 */
namespace Talvoto.BeatMyTeam.API.DTOs.ShopService
{
    public class BuyDiamondPackDto
    {
        public long UserId { get; set; }
        public long DiamondPackId { get; set; }
        public long ProviderTypeId { get; set; }
        public string PurchaseExternalId { get; set; }
        public string PurchaseCurrency { get; set; }
        public double? PurchaseAmount { get; set; }
        public bool? TestPurchase { get; set; }
    }

    public class BuyDiamondPackResult
    {
        public bool Succeeded { get; set; }
    }
}
