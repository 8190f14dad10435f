namespace Talvoto.BeatMyTeam.API.DTOs.Bundles
{
    /// <summary>
    /// First step of a bundle purchase. It yields the PurchaseId used to complete it.
    /// </summary>
    public class InitiateBundlePurchaseDto
    {
        //Id of the user purchasing the bundle
        public long UserId { get; set; }

        //Id of the user bundle
        public long UserBundleId { get; set; }

        //Id of the auth provider type
        public int ProviderTypeId { get; set; }
    }

    /// <summary>
    /// PurchaseId is only set when Succeeded is true.
    /// </summary>
    public class InitiateBundlePurchaseResult
    {
        //Has the purchase been initialized
        public bool Succeeded { get; set; }

        //Id of the bundle purchase
        public long? PurchaseId { get; set; }
    }
}
