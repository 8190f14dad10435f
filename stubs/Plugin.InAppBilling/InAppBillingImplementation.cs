// Stand-in for Plugin.InAppBilling's store client. The stand-in phone has no store account that can
// pay, so the store answers unpaid: it knows no products, every purchase fails with
// PurchaseError.BillingUnavailable, no purchase is owned and nothing is consumed. Only a test's own
// call may set TestPurchase to let a purchase through.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Talvoto.BeatMyTeam.XF.Services;

namespace Plugin.InAppBilling
{
    public class InAppBillingImplementation
    {
        private readonly List<InAppBillingPurchase> _owned = new List<InAppBillingPurchase>();

        /// <summary>
        /// For a test's own call only; no start, setting or stand-in sets it. Given the product id,
        /// it returns the purchase the store completes (owned until consumed); while it is null,
        /// every purchase fails as unpaid.
        /// </summary>
        public Func<string, InAppBillingPurchase> TestPurchase { get; set; }

        public Task<bool> ConnectAsync()
        {
            return Task.FromResult(true);
        }

        public Task DisconnectAsync()
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// The store here lists no products.
        /// </summary>
        public Task<IEnumerable<InAppBillingProduct>> GetProductInfoAsync(ItemType itemType, string[] productIds)
        {
            return Task.FromResult(Enumerable.Empty<InAppBillingProduct>());
        }

        public Task<IEnumerable<InAppBillingPurchase>> GetPurchasesAsync(ItemType itemType)
        {
            lock (_owned)
                return Task.FromResult<IEnumerable<InAppBillingPurchase>>(_owned.ToArray());
        }

        public Task<InAppBillingPurchase> PurchaseAsync(string productId, ItemType itemType, IInAppBillingVerifyPurchase verifyPurchase)
        {
            var purchase = TestPurchase?.Invoke(productId);
            if (purchase == null)
                return Task.FromException<InAppBillingPurchase>(new InAppBillingPurchaseException(PurchaseError.BillingUnavailable,
                    "Billing is unavailable: no store account that can pay is signed in on this device."));

            lock (_owned)
                _owned.Add(purchase);
            return Task.FromResult(purchase);
        }

        /// <summary>
        /// Consumes an owned purchase with this product id and token; false when there is none.
        /// </summary>
        public Task<bool> ConsumePurchaseAsync(string productId, string purchaseToken)
        {
            lock (_owned)
            {
                var purchase = _owned.FirstOrDefault(p => p.ProductId == productId && p.PurchaseToken == purchaseToken);
                if (purchase == null)
                    return Task.FromResult(false);

                _owned.Remove(purchase);
                purchase.ConsumptionState = ConsumptionState.Consumed;
                return Task.FromResult(true);
            }
        }
    }
}
