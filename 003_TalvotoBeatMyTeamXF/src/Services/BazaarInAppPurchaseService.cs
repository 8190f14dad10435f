/*
 * Wraps the Bazaar billing plugin behind IInAppPurchaseService and maps its products and purchases
 * into the app's Product, Purchase and PurchaseProductResult types. Every method takes the shared
 * BazaarCrossInAppBilling.Current instance, connects for in-app items, makes one store call and
 * asks to disconnect in a finally block, so no connection is held between calls. Failures go to
 * the telemetry service and come back as null, false or an unsuccessful result instead of being
 * thrown. A completed purchase is consumed at once, sets the FirstPurchaseKey application property
 * and updates the IAP metric trigger.
 */
using Plugin.BazaarInAppBilling;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Talvoto.BeatMyTeam.XF.Services.MetricTriggers;
using Talvoto.BeatMyTeam.XF.Services.MetricTriggers.Triggers;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Services
{
    public class BazaarInAppPurchaseService : IInAppPurchaseService
    {
        private readonly ITelemetryService _telemetryService;
        private readonly ITriggerServiceManager _triggerServiceManager;

        public BazaarInAppPurchaseService(ITelemetryService telemetryService,
            ITriggerServiceManager triggerServiceManager)
        {
            _telemetryService = telemetryService;
            _triggerServiceManager = triggerServiceManager;
        }

        public async Task<IEnumerable<Product>> GetProductsAsync(string[] productIds)
        {
            var billing = BazaarCrossInAppBilling.Current;
            try
            {
                // This plugin's ConnectAsync is told the item type, unlike the Plugin.InAppBilling
                // call in InAppPurchaseService.
                var connected = await billing.ConnectAsync(ItemType.InAppPurchase);

                if (!connected)
                {
                    //we are offline or can't connect, don't try to purchase
                    return null;
                }

                var items = await billing.GetProductInfoAsync(ItemType.InAppPurchase, productIds);

                // Select is deferred, so each Product is built only when the caller enumerates the
                // result, with every field copied one to one from the plugin's product.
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
                // Store errors and other exceptions are recorded the same way here, and both fall
                // through to the null return after the finally block.
                _telemetryService.TrackException(purchaseEx);
            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(ex);
            }
            finally
            {
                // Runs on every exit path, including the early null return for a failed
                // connection, so a connect is always followed by a disconnect request.
                await billing.DisconnectAsync();
            }
            // Reached only after a caught exception, so callers must read null as no data rather
            // than as an empty catalog.
            return null;
        }

        public async Task<IEnumerable<Purchase>> GetPurchasesAsync()
        {
            var billing = BazaarCrossInAppBilling.Current;
            try
            {
                var connected = await billing.ConnectAsync(ItemType.InAppPurchase);

                if (!connected)
                {
                    //we are offline or can't connect, don't try to purchase
                    return null;
                }

                // The verifier is taken from DependencyService as a global instance, so it comes
                // from whatever implementation the platform project registered.
                var verifyPurchase = DependencyService.Get<IInAppBillingVerifyPurchase>(DependencyFetchTarget.GlobalInstance);

                var purchases = await billing.GetPurchasesAsync(ItemType.InAppPurchase, verifyPurchase);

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
            return null;
        }

        public async Task<PurchaseProductResult> PurchaseProductAsync(string productId, double price, string currency)
        {
            var billing = BazaarCrossInAppBilling.Current;
            try
            {
                var connected = await billing.ConnectAsync(ItemType.InAppPurchase);

                if (!connected)
                {
                    //we are offline or can't connect, don't try to purchase
                    return new PurchaseProductResult { Succeeded = false };
                }

                var verifyPurchase = DependencyService.Get<IInAppBillingVerifyPurchase>(DependencyFetchTarget.GlobalInstance);
                // This plugin's PurchaseAsync takes a fixed payload string in addition to the
                // verifier, which the Plugin.InAppBilling call does not.
                var purchase = await billing.PurchaseAsync(productId, ItemType.InAppPurchase, "bmtpayload", verifyPurchase);

                //possibility that a null came through.
                if (purchase == null)
                {
                    return new PurchaseProductResult { Succeeded = false };
                }
                else if (purchase.State == PurchaseState.Purchased)
                {
                    // Consuming straight after a successful purchase lets the same product be
                    // bought again.
                    await billing.ConsumePurchaseAsync(purchase.ProductId, purchase.PurchaseToken);
                    // The flag only records that a purchase has ever succeeded; it is written once
                    // and left unchanged by later purchases.
                    if (!Application.Current.Properties.ContainsKey("FirstPurchaseKey"))
                        Xamarin.Forms.Application.Current.Properties["FirstPurchaseKey"] = true;

                    // Runs after consumption; if this or the consume call throws, the general
                    // catch logs it and the method returns Succeeded = false even though the store
                    // reported Purchased.
                    await _triggerServiceManager.UpdateTrigger<IAPTrigger>(1);

                    return new PurchaseProductResult { Succeeded = true, PurchaseId = purchase.Id };
                }
            }
            catch (InAppBillingPurchaseException purchaseEx)
            {
                // A user cancel is not sent to telemetry, but it still yields a failed result
                // carrying the error.
                if (purchaseEx.PurchaseError != PurchaseError.UserCancelled)
                {
                    _telemetryService.TrackException(purchaseEx);
                }

                // The two plugins declare separate PurchaseError enums, so the value is carried
                // across by member name through ToString and Enum.Parse; for example Bazaar
                // UserCancelled becomes Plugin.InAppBilling.PurchaseError.UserCancelled.
                return new PurchaseProductResult { Succeeded = false, PurchaseError = (Plugin.InAppBilling.PurchaseError)Enum.Parse(typeof(Plugin.InAppBilling.PurchaseError), purchaseEx.PurchaseError.ToString()) };
            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(ex);
            }
            finally
            {
                await billing.DisconnectAsync();
            }

            // Reached after a non-store exception, or when the purchase came back in any state
            // other than Purchased; such a purchase is neither consumed nor counted.
            return new PurchaseProductResult { Succeeded = false };
        }

        public async Task<bool> ConsumePurchaseAsync(Purchase purchase)
        {
            var billing = BazaarCrossInAppBilling.Current;
            try
            {
                var connected = await billing.ConnectAsync(ItemType.InAppPurchase);

                if (!connected)
                {
                    //we are offline or can't connect, don't try to purchase
                    return false;
                }

                // Only a null result from the consume call counts as failure; any non-null result
                // returns true.
                if (await billing.ConsumePurchaseAsync(purchase.ProductId, purchase.Token) is null)
                    return false;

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
            return false;

        }
    }
}
