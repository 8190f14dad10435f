using System.Collections.Generic;

namespace Talvoto.BeatMyTeam.API.DTOs.Bundles
{
    /// <summary>
    /// Second step of a bundle purchase. PurchaseId comes from InitiateBundlePurchaseResult.
    /// </summary>
    public class CompleteBundlePurchaseDto
    {
        //Id of the user
        public long UserId { get; set; }

        //Id of the purchase record
        public long PurchaseId { get; set; }

        //Id of the provider type id
        public long ProviderTypeId { get; set; }

        //Transaction receipt or token based on AuthProvider type
        public string PurchaseExternalId { get; set; }

        /// <summary>
        /// Currency code as reported by the store, kept as a string.
        /// </summary>
        public string PurchaseCurrency { get; set; }

        public double? PurchaseAmount { get; set; }

        /// <summary>
        /// Nullable flag sent by the client.
        /// </summary>
        public bool? TestPurchase { get; set; }
    }

    /// <summary>
    /// Outcome of completing a purchase along with the prizes granted.
    /// </summary>
    public class CompleteBundlePurchaseResult
    {
        //Has the purchase been completed
        public bool Succeeded { get; set; }

        //List of prizes awarded
        public List<Talvoto.BeatMyTeam.API.DTOs.CoreService.PrizeWinningResultDto> Prizes { get; set; }
    }
}
