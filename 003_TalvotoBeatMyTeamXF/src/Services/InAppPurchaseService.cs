/*
 * Implements IInAppPurchaseService on the cross-platform Plugin.InAppBilling plugin and follows
 * the same pattern as the Bazaar service. Each method takes the shared CrossInAppBilling.Current,
 * connects, makes one store call and asks to disconnect in finally. Products and purchases are
 * copied into the app's own types, and errors go to telemetry before coming back as null, false or
 * a failed PurchaseProductResult. A completed purchase is consumed at once, sets FirstPurchaseKey
 * once and updates the IAP metric trigger. Here ConnectAsync takes no item type, and product
 * lookup failures are logged as readable messages.
 */
using Plugin.InAppBilling;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Talvoto.BeatMyTeam.XF.Services.MetricTriggers;
using Talvoto.BeatMyTeam.XF.Services.MetricTriggers.Triggers;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Services
{
    public class InAppPurchaseService : IInAppPurchaseService
    {
        private readonly ITelemetryService _telemetryService;
        private readonly ITriggerServiceManager _triggerServiceManager;

        public InAppPurchaseService(ITelemetryService telemetryService, 
            ITriggerServiceManager triggerServiceManager)
        {
            _telemetryService = telemetryService;
            _triggerServiceManager = triggerServiceManager;
        }

        public async Task<IEnumerable<Product>> GetProductsAsync(string[] productIds)
        {
            var billing = CrossInAppBilling.Current;
            try
            {
                var connected = await billing.ConnectAsync();

                if (!connected)
                {
                    //we are offline or can't connect, don't try to purchase
                    return null;
                }

                var items = await billing.GetProductInfoAsync(ItemType.InAppPurchase, productIds);

                // Select is deferred, so each Product is built when the caller enumerates the
                // result, with every field copied one to one.
                return items.Select(p => new Product
                {
                    Id = p.ProductId,
                    Name = p.Name,
                    Description = p.Description,
                    CurrencyCode = p.CurrencyCode,
                    LocalizedPrice = p.LocalizedPrice,
                    MicrosPrice = p.MicrosPrice,
                    LocalizedIntroductoryPrice = p.LocalizedIntroductoryPrice,
                    MicrosIntroductoryPrice = p.MicrosIntroductoryPrice,
                    HasIntroductoryPrice = p.HasIntroductoryPrice
                });
            }
            catch (InAppBillingPurchaseException purchaseEx)
            {
                var message = string.Empty;
                // Each store error code becomes a short readable text, and every arm including
                // default sets non-empty text, so telemetry gets a new Exception with that message
                // in place of purchaseEx. For example, PaymentInvalid is logged as its
                // payment-invalid message. Cancels are logged here too, unlike in
                // PurchaseProductAsync.
                switch (purchaseEx.PurchaseError)
                {
                    case PurchaseError.AppStoreUnavailable:
                        message = "Currently the app store seems to be unavailble. Try again later.";
                        break;
                    case PurchaseError.BillingUnavailable:
                        message = "Billing seems to be unavailable, please try again later.";
                        break;
                    case PurchaseError.PaymentInvalid:
                        message = "Payment seems to be invalid, please try again.";
                        break;
                    case PurchaseError.PaymentNotAllowed:
                        message = "Payment does not seem to be enabled/allowed, please try again.";
                        break;
                    case PurchaseError.UserCancelled:
                        message = "User cancelled";
                        break;
                    default:
                        message = "Something has gone wrong, please try again.";
                        break;
                }

                if (string.IsNullOrWhiteSpace(message))
                    _telemetryService.TrackException(purchaseEx);
                else
                    _telemetryService.TrackException(new Exception(message));
            }
            catch (Exception ex)
            {
                // Non-store exceptions are logged unchanged.
                _telemetryService.TrackException(ex);
            }
            finally
            {
                // Disconnect is requested on every exit, including the early null return when the
                // connection fails.
                await billing.DisconnectAsync();
            }

            // Reached only after a caught exception, so a null result means no connection or a
            // failure and never an empty catalog.
            return null;

        }

        public async Task<IEnumerable<Purchase>> GetPurchasesAsync()
        {
            var billing = CrossInAppBilling.Current;
            try
            {
                var connected = await billing.ConnectAsync();

                if (!connected)
                {
                    //we are offline or can't connect, don't try to purchase
                    return null;
                }

                var verifyPurchase = DependencyService.Get<IInAppBillingVerifyPurchase>(DependencyFetchTarget.GlobalInstance);

                var purchases = await billing.GetPurchasesAsync(ItemType.InAppPurchase);

                // Deferred projection that copies each store purchase into the app's Purchase,
                // renaming PurchaseToken to Token so that ConsumePurchaseAsync can hand it back to
                // the store.
                return purchases.Select(p => new Purchase
                {
                    Id = p.Id,
                    TransactionDateUtc = p.TransactionDateUtc,
                    ProductId = p.ProductId,
                    Token = p.PurchaseToken,
                    State = p.State,
                    ConsumptionState = p.ConsumptionState
                });

            }
            catch (InAppBillingPurchaseException purchaseEx)
            {
                _telemetryService.TrackException(purchaseEx);
            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(ex);
            }
            finally
            {
                await billing.DisconnectAsync();
            }

            // Reached only after a caught exception; the early null covers a failed connection.
            return null;
        
        }

        public async Task<PurchaseProductResult> PurchaseProductAsync(string productId, double price, string currency)
        {
            var billing = CrossInAppBilling.Current;
            try
            {
                var connected = await billing.ConnectAsync();

                if (!connected)
                {
                    //we are offline or can't connect, don't try to purchase
                    return new PurchaseProductResult { Succeeded = false };
                }

                // The verifier comes from whatever the platform project registered with
                // DependencyService as a global instance, and it is handed to PurchaseAsync.
                var verifyPurchase = DependencyService.Get<IInAppBillingVerifyPurchase>(DependencyFetchTarget.GlobalInstance);

                //check purchases
                var purchase = await billing.PurchaseAsync(productId, ItemType.InAppPurchase, verifyPurchase);

                //possibility that a null came through.
                if (purchase == null)
                {
                    //did not purchase
                    return new PurchaseProductResult { Succeeded = false };
                }
                else if (purchase.State == PurchaseState.Purchased)
                {
                    // Consumed at once so the product can be bought again; a throw here lands in
                    // the general catch.
                    await billing.ConsumePurchaseAsync(purchase.ProductId, purchase.PurchaseToken);
                    // Written only when missing, so the flag marks that a purchase has ever
                    // succeeded and later purchases leave it alone.
                    if (!Application.Current.Properties.ContainsKey("FirstPurchaseKey"))
                        Xamarin.Forms.Application.Current.Properties["FirstPurchaseKey"] = true;

                    // Runs after consumption and before the success result; if it throws, the
                    // catch below logs it and the caller sees Succeeded = false although the store
                    // reported Purchased.
                    await _triggerServiceManager.UpdateTrigger<IAPTrigger>(1);

                    return new PurchaseProductResult { Succeeded = true, PurchaseId = purchase.Id };                   
                }
            }
            catch (InAppBillingPurchaseException purchaseEx)
            {
                // Cancels stay out of telemetry, but every store error, including a cancel, is
                // returned in PurchaseError so the caller can tell them apart.
                if (purchaseEx.PurchaseError != PurchaseError.UserCancelled)
                {
                    _telemetryService.TrackException(purchaseEx);
                }

                return new PurchaseProductResult { Succeeded = false, PurchaseError = purchaseEx.PurchaseError };
            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(ex);
            }
            finally
            {
                await billing.DisconnectAsync();
            }

            // Reached after a non-store exception or when the purchase state is anything other
            // than Purchased; such a purchase is neither consumed nor counted.
            return new PurchaseProductResult { Succeeded = false };
        
        }

        public async Task<bool> ConsumePurchaseAsync(Purchase purchase)
        {
            var billing = CrossInAppBilling.Current;
            try
            {
                var connected = await billing.ConnectAsync();

                if (!connected)
                {
                    //we are offline or can't connect, don't try to purchase
                    return false;
                }
                
                // The consume call's return value is not inspected, so any call that does not
                // throw reports true; the Bazaar variant instead treats a null result as failure.
                await billing.ConsumePurchaseAsync(purchase.ProductId, purchase.Token);

                return true;  
            }
            catch (InAppBillingPurchaseException purchaseEx)
            {
                _telemetryService.TrackException(purchaseEx);
            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(ex);
            }
            finally
            {
                await billing.DisconnectAsync();
            }
            // Reached only after a caught exception; the early false covers a failed connection.
            return false;

        }
    }
}
