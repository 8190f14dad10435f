using Plugin.InAppBilling;

namespace Talvoto.BeatMyTeam.XF.Services
{
    /// <summary>
    /// PurchaseError is the store's error when the store refused the purchase, else null.
    /// </summary>
    public class PurchaseProductResult
    {
        public bool Succeeded { get; set; }
        public string PurchaseId { get; set; }
        public PurchaseError? PurchaseError { get; set; }
    }
}
