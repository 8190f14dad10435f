using Plugin.InAppBilling;

namespace Talvoto.BeatMyTeam.XF.Services
{
    /// <summary>
    /// PurchaseError is never set by either purchase service, so it stays null.
    /// </summary>
    public class PurchaseProductResult
    {
        public bool Succeeded { get; set; }
        public string PurchaseId { get; set; }
        public PurchaseError? PurchaseError { get; set; }
    }
}
