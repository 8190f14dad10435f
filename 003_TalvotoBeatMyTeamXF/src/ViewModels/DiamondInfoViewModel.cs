/*
 * Drives a diamond-pack detail screen: a SetDiamondInfo message carries the selected pack to
 * SetItems, which fills the bound Model, and the buy command runs a three-step purchase in which
 * the backend opens a purchase record, the store plugin charges the user, and the backend then
 * completes the record with the store's purchase id. A single CanExecute flag gates both commands
 * while either runs. Subscribe must be active before the message is sent, or the screen shows
 * nothing.
 */
using Talvoto.BeatMyTeam.API.DTOs.ShopService;
using Talvoto.BeatMyTeam.Services.Interfaces;
using Talvoto.BeatMyTeam.XF.BindingModels;
using Talvoto.BeatMyTeam.XF.Events;
using Talvoto.BeatMyTeam.XF.Helpers;
using Talvoto.BeatMyTeam.XF.Models;
using Talvoto.BeatMyTeam.XF.Services;
using Prism.Commands;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.ViewModels
{
    public class DiamondInfoViewModel : ViewModelBase
    {
        #region Private Members

        private readonly IShopService _shopService;

        private readonly ITelemetryService _telemetryService;

        /// <summary>
        /// Picked in the constructor from configuration rather than injected, so the store
        /// implementation depends on the configured provider type.
        /// </summary>
        private readonly IInAppPurchaseService _purchaseService;

        private readonly BMTNavigationService _navigationService;

        private readonly IGuestLoginService _IGuestLoginService;

        #endregion

        #region Public Properties

        public DiamondInfoBindingModel Model { get; }

        public DelegateCommand BuyTappedCommand { get; }

        public DelegateCommand CloseTappedCommand { get; }

        #endregion

        #region Constructor

        public DiamondInfoViewModel(BMTNavigationService navigationService,
                                    IShopService shopService,
                                    IGuestLoginService IGuestLoginService,
                                    ITelemetryService telemetryService)
        {
            Model = new DiamondInfoBindingModel();

            // The MyketBazzar provider gets BazaarInAppPurchaseService from the Prism container;
            // every other provider type gets InAppPurchaseService.
            if (App.ConfigurationSettings.BeatMyTeamService.ProviderTypeId == (long)Enums.ServiceProviderType.MyketBazzar)
                _purchaseService = Prism.PrismApplicationBase.Current.Container.Resolve(typeof(BazaarInAppPurchaseService)) as IInAppPurchaseService;
            else
                _purchaseService = Prism.PrismApplicationBase.Current.Container.Resolve(typeof(InAppPurchaseService)) as IInAppPurchaseService;

            _shopService = shopService;
            _telemetryService = telemetryService;
            _navigationService = navigationService;
            _IGuestLoginService = IGuestLoginService;

            // Both commands observe the same CanExecute property, so turning it off during either
            // action disables both buttons and blocks repeated taps.
            CloseTappedCommand = new DelegateCommand(async () => await Close()).ObservesCanExecute(() => CanExecute);
            BuyTappedCommand = new DelegateCommand(async () => await BuyTapped()).ObservesCanExecute(() => CanExecute);
        }

        #endregion

        /// <summary>
        /// Runs as the SetDiamondInfo handler; Obj keeps the whole pack because BuyTapped later
        /// reads its Id, Name, price, currency and Type.
        /// </summary>
        public void SetItems(ShopDiamondPackBindingModel model)
        {
            Model.Obj = model;
            Model.Image = (ImageSource)Models.DiamondModel.Get(model.Type);
            Model.PurchasePriceAmount = model.PurchasePriceAmount.ToString();
            // Quantity goes through double before formatting, so the displayed text comes from
            // Converter.ToFormattedString, not the raw value.
            Model.Quantity = Converter.ToFormattedString(Convert.ToDouble(model.Quantity));
        }

        #region Private Methods

        private async Task Close()
        {
            // Stays off until back navigation finishes. When called at the end of a successful
            // purchase, this re-enables the commands before BuyTapped does.
            CanExecute = false;
            await _navigationService.BackNavigate(null);
            CanExecute = true;
        }

        private async Task BuyTapped()
        {
            CanExecute = false;

            // A true result stops the purchase; the flag is restored by hand here because no
            // finally block covers this early return.
            if (await _IGuestLoginService.CheckGuestLogin())
            {
                CanExecute = true; return;
            }

            // The loading indicator is turned on before the try and turned off after the catch, so
            // it is cleared on every path that reaches the try.
            MessagingCenter.Send<object, bool>(this, MessagingEvents.SetLoading, true);

            try
            {
                // Step one: the backend registers the intent and returns the PurchaseId needed for
                // completion.
                var purchaseResult = await _shopService.InitiateDiamondPackPurchaseAsync(new InitiateDiamondPackPurchaseDto
                {
                    UserId = Helpers.Settings.UserInfo.Id,
                    DiamondPackId = Model.Obj.Id,
                    ProviderTypeId = (long)App.ConfigurationSettings.BeatMyTeamService.ProviderTypeId,
                });

                if (purchaseResult.Succeeded)
                {
                    // Get purchase information.
                    var userPurchase = await _purchaseService.PurchaseProductAsync(Model.Obj.Name.ToLower(), Model.Obj.PurchasePrice, Model.Obj.PurchasePriceCurrency.ToString());

                    if (userPurchase.Succeeded)
                    {
                        // Step three: links the backend purchase to the store's external id so the
                        // backend can verify it.
                        var purchaseVerificationResult = await _shopService.CompleteDiamondPackPurchaseAsync(new CompleteDiamondPackPurchaseDto
                        {
                            UserId = Helpers.Settings.UserInfo.Id,
                            PurchaseId = purchaseResult.PurchaseId.Value,
                            ProviderTypeId = (long)App.ConfigurationSettings.BeatMyTeamService.ProviderTypeId,
                            PurchaseExternalId = userPurchase.PurchaseId,
                            TestPurchase = App.ConfigurationSettings.BeatMyTeamService.Environment != Environment.Production
                        });

                        if (purchaseVerificationResult.Succeeded)
                        {
                            // The event name ends with the pack's Type.
                            _telemetryService.TrackFacebookEvent(string.Format("bmt_diamond_purchase_{0}", Model.Obj.Type));

                            MessagingCenter.Send<object, MessageModel>(this, MessagingEvents.SetMessageModal, new MessageModel(Translations.Get("Purchase Status"), Translations.Get("Purchase successfully completed.")));

                            // Only a fully verified purchase closes the screen; every failure
                            // branch leaves it open.
                            await Close();
                        }
                        else
                        {
                            MessagingCenter.Send<object, MessageModel>(this, MessagingEvents.SetMessageModal, new MessageModel(Translations.Get("Oops"), Translations.Get("Error_Message")));
                        }
                    }
                    else
                    {
                        // A user cancellation, or a failure with no error value, shows no message.
                        if (userPurchase.PurchaseError.HasValue && userPurchase.PurchaseError.Value != Plugin.InAppBilling.PurchaseError.UserCancelled)
                            MessagingCenter.Send<object, MessageModel>(this, MessagingEvents.SetMessageModal, new MessageModel(Translations.Get("Oops"), Translations.Get("Error_Message")));
                    }
                }
                else
                {
                    MessagingCenter.Send<object, MessageModel>(this, MessagingEvents.SetMessageModal, new MessageModel(Translations.Get("Oops"), Translations.Get("Error_Message")));
                }
            }
            catch (Exception ex)
            {
                // Exceptions are only reported to telemetry; the user sees no error modal, but the
                // loading indicator and commands are still restored below.
                _telemetryService.TrackException(ex, null);
            }

            MessagingCenter.Send<object, bool>(this, MessagingEvents.SetLoading, false);

            CanExecute = true;
        }

        #endregion

        #region Override Methods

        public override void Subscribe()
        {
            // Registers SetItems for pack data; Unsubscribe removes it so a hidden screen stops
            // receiving updates.
            MessagingCenter.Subscribe<ShopDiamondPackBindingModel>(this, MessagingEvents.SetDiamondInfo, SetItems);
        }

        public override void Unsubscribe()
        {
            MessagingCenter.Unsubscribe<ShopDiamondPackBindingModel>(this, MessagingEvents.SetDiamondInfo);
        }

        #endregion
    }
}
