/*
 * Completes a diamond pack purchase identified by a PurchaseId, the kind of id
 * InitiateDiamondPackPurchaseResult returns, adding external id, currency, amount and test flag;
 * the result reports only success.
 */
namespace Talvoto.BeatMyTeam.API.DTOs.ShopService
{
    public class CompleteDiamondPackPurchaseDto
    {
        public long UserId { get; set; }
        public long PurchaseId { get; set; }
        public long ProviderTypeId { get; set; }
        public string PurchaseExternalId { get; set; }
        public string PurchaseCurrency { get; set; }
        public double? PurchaseAmount { get; set; }
        public bool? TestPurchase { get; set; }
    }

    public class CompleteDiamondPackPurchaseResult
    {
        public bool Succeeded { get; set; }
    }
}
