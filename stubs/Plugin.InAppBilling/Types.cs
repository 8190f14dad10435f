// Stand-in for Plugin.InAppBilling's product, purchase, error and verification types (the members
// the app reads).
using System;
using Talvoto.BeatMyTeam.XF.Services;

namespace Plugin.InAppBilling
{
    /// <summary>
    /// Only InAppPurchase is defined here; Plugin.InAppBilling's ItemType also has Subscription.
    /// </summary>
    public enum ItemType
    {
        InAppPurchase
    }

    /// <summary>
    /// Plugin.InAppBilling's PurchaseError has more values, such as GeneralError and
    /// ItemUnavailable.
    /// </summary>
    public enum PurchaseError
    {
        AppStoreUnavailable,
        BillingUnavailable,
        PaymentInvalid,
        PaymentNotAllowed,
        UserCancelled
    }

    public class InAppBillingPurchaseException : Exception
    {
        public InAppBillingPurchaseException(PurchaseError error, string message) : base(message)
        {
            PurchaseError = error;
        }

        public PurchaseError PurchaseError { get; }
    }

    /// <summary>
    /// Checks a purchase's signature; the store stand-in has no signed purchases to check.
    /// </summary>
    public interface IInAppBillingVerifyPurchase
    {
    }

    public class InAppBillingProduct
    {
        public string ProductId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string CurrencyCode { get; set; }
        public string LocalizedPrice { get; set; }
        public long MicrosPrice { get; set; }
        public string LocalizedIntroductoryPrice { get; set; }
        public long MicrosIntroductoryPrice { get; set; }
        public bool HasIntroductoryPrice { get; set; }
    }

    public class InAppBillingPurchase
    {
        public string Id { get; set; }
        public DateTime TransactionDateUtc { get; set; }
        public string ProductId { get; set; }
        public string PurchaseToken { get; set; }
        public PurchaseState State { get; set; }
        public ConsumptionState ConsumptionState { get; set; }
    }
}
