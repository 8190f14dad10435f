/*
 * Shows a coin pack and buys it with the user's diamonds. SetItems is triggered by a SetCoinInfo
 * message while the view model is subscribed, and it copies the pack into Model with its image and
 * formatted quantity. BuyTapped checks the diamond balance locally, sends a purchase request and
 * reports the outcome through modal messages, closing the page on success. Both commands watch
 * CanExecute, so neither can start again while one is running.
 */
using System;
using System.Threading.Tasks;
using Talvoto.BeatMyTeam.API.DTOs.ShopService;
using Talvoto.BeatMyTeam.Services.Interfaces;
using Talvoto.BeatMyTeam.XF.BindingModels;
using Talvoto.BeatMyTeam.XF.Events;
using Talvoto.BeatMyTeam.XF.Helpers;
using Talvoto.BeatMyTeam.XF.Models;
using Talvoto.BeatMyTeam.XF.Services;
using Prism.Commands;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.ViewModels
{
    public class CoinInfoViewModel : ViewModelBase
    {
        private readonly IShopService _shopService;
        private readonly ITelemetryService _telemetryService;
        private readonly BMTNavigationService _navigationService;

        public CoinInfoBindingModel Model { get; }
        public DelegateCommand CloseTappedCommand { get; }
        public DelegateCommand BuyTappedCommand { get; }
        public CoinInfoViewModel(BMTNavigationService bMTNavigationService, IShopService shopService, ITelemetryService telemetryService)
        {
            Model = new CoinInfoBindingModel();
            _shopService = shopService;
            _telemetryService = telemetryService;
            _navigationService = bMTNavigationService;

            // ObservesCanExecute ties both commands to the inherited CanExecute, so setting it to
            // false disables both until it is true again.
            CloseTappedCommand = new DelegateCommand(async () => { await Close(); })
                .ObservesCanExecute(() => CanExecute);
            BuyTappedCommand = new DelegateCommand(async () => { await BuyTapped(); })
                .ObservesCanExecute(() => CanExecute);
        }

        /// <summary>
        /// The pack's Type picks the image. Quantity is converted to double and then formatted by
        /// Converter.
        /// </summary>
        public void SetItems(ShopCoinPackBindingModel model)
        {
            Model.Obj = model;
            Model.Image = CoinModel.Get(Model.Obj.Type);
            Model.PurchasePriceAmount = Model.Obj.PurchasePriceAmount;
            Model.Quantity = Converter.ToFormattedString(Convert.ToDouble(Model.Obj.Quantity));
        }

        private async Task Close()
        {
            // Both commands stay disabled while the navigation runs.
            CanExecute = false;
            await _navigationService.BackNavigate();
            CanExecute = true;
        }

        private async Task BuyTapped()
        {
            CanExecute = false;
            try
            {
                // The balance is compared with the price before any request is made. For example,
                // 120 diamonds against a price of 150 shows the not-enough-diamonds modal, never
                // calls the shop service and never turns loading on; an equal balance is allowed.
                if (Convert.ToDouble(Settings.UserInfo.Diamonds) >= Model.Obj.PurchasePriceAmount)
                {
                    var transaction = new BuyCoinPackDto
                    {
                        UserId = Settings.UserInfo.Id,
                        CoinPackId = Model.Obj.Id,
                        ProviderTypeId = (long)App.ConfigurationSettings.BeatMyTeamService.ProviderTypeId
                    };
                    // The loading indicator is turned on only once a purchase request is actually
                    // sent.
                    MessagingCenter.Send<object, bool>(this, MessagingEvents.SetLoading, true);
                    var result = await _shopService.BuyCoinPackAsync(transaction);
                    if (result.Status == BuyCoinPackStatus.Success)
                    {
                        // The tracked event name is built from the pack type.
                        _telemetryService.TrackFacebookEvent($"bmt_coin_purchase_{Model.Obj.Type}");
                        MessagingCenter.Send<object, MessageModel>(this, MessagingEvents.SetMessageModal, new MessageModel(Translations.Get("Purchase Status"), Translations.Get("Purchase successfully completed.")));
                        // Close re-enables both commands when its navigation finishes, which
                        // happens before the loading indicator is turned off below.
                        await Close();
                    }
                    else
                        MessagingCenter.Send<object, MessageModel>(this, MessagingEvents.SetMessageModal, new MessageModel(Translations.Get("Oops"), Translations.Get("Error_Message")));

                    MessagingCenter.Send<object, bool>(this, MessagingEvents.SetLoading, false);
                }
                else
                    MessagingCenter.Send<object, MessageModel>(this, MessagingEvents.SetMessageModal, new MessageModel(Translations.Get("Oops"), Translations.Get("No_Enough_Dimond"), true));
            }
            catch (Exception ex)
            {
                // Loading may already be on at this point, so it is turned off here before the
                // generic error is shown.
                _telemetryService.TrackException(ex);
                MessagingCenter.Send<object, bool>(this, MessagingEvents.SetLoading, false);
                MessagingCenter.Send<object, MessageModel>(this, MessagingEvents.SetMessageModal, new MessageModel(Translations.Get("Oops"), Translations.Get("Error_Message")));
            }

            // Reached on every path, because the catch does not rethrow.
            CanExecute = true;
        }

        public override void Subscribe()
        {
            // The message's sender is itself the pack model, so SetItems can be the handler
            // directly.
            MessagingCenter.Subscribe<ShopCoinPackBindingModel>(this, MessagingEvents.SetCoinInfo, SetItems);
        }

        public override void Unsubscribe()
        {
            MessagingCenter.Unsubscribe<ShopCoinPackBindingModel>(this, MessagingEvents.SetCoinInfo);

        }
    }
}
