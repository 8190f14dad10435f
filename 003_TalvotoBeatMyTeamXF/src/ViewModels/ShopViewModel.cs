/*
 * Loads and maintains the shop screen's pack lists and special-offers header in response to
 * MessagingCenter events registered in Subscribe. A SetShopInit message runs Init, which fills the
 * coin, person and diamond packs on Model concurrently and then broadcasts SetSpecialOffers.
 * Ad-backed coin and diamond packs are put ahead of the catalogue packs; tapping an unlocked one
 * plays a rewarded video, while tapping a normal pack opens an info popup. Reward results arriving
 * through SetAdsRewards lock an ad pack once its daily cap is reached. The header counts weekly
 * bundles only after SetWeeklyBundleModel has stored them, so the order of those two messages
 * changes the text shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Talvoto.BeatMyTeam.API.DTOs.Ads;
using Talvoto.BeatMyTeam.API.DTOs.CoreService;
using Talvoto.BeatMyTeam.API.DTOs.ShopService;
using Talvoto.BeatMyTeam.Services.Interfaces;
using Talvoto.BeatMyTeam.XF.BindingModels;
using Talvoto.BeatMyTeam.XF.Events;
using Talvoto.BeatMyTeam.XF.Helpers;
using Talvoto.BeatMyTeam.XF.Services;
using Talvoto.BeatMyTeam.XF.Views;
using Settings = Talvoto.BeatMyTeam.XF.Helpers.Settings;
using Prism.Commands;
using System.Collections.ObjectModel;
using Talvoto.BeatMyTeam.XF.Enums;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.ViewModels
{
    public class ShopViewModel : ViewModelBase
    {
        #region Constructors

        /// <summary>
        /// Only stores the dependencies and creates Model; nothing loads until Subscribe has run
        /// and a SetShopInit message arrives.
        /// </summary>
        public ShopViewModel(IShopService shopService, IPackService packService, AdsViewModel adsViewModel, ITelemetryService telemetryService, BMTNavigationService navigationService)
        {
            Model = new ShopBindingModel();
            _packService = packService;
            _shopService = shopService;
            _navigationService = navigationService;
            _adsViewModel = adsViewModel;
            _telemetryService = telemetryService;
        }

        #endregion

        #region Private methods

        private async Task Init()
        {
            // The three loaders run concurrently and each catches and reports its own exceptions,
            // so one failed list keeps its previous value while the others still fill and WhenAll
            // completes normally.
            await Task.WhenAll(new List<Task>
            {
                SetCoinPacksAsync(),
                SetPersonPacksAsync(),
                SetDiamondPacksAsync()
            });

            // Sent only after all three loaders have finished, whether or not each one succeeded.
            MessagingCenter.Send<object>(this, MessagingEvents.SetSpecialOffers);
        }

        private async Task StartAnimation()
        {
            // After the delay the flag is pulsed true and straight back to false, so it is false
            // again before the next animation request.
            await Task.Delay(250);
            Model.StartAnimation = true;
            Model.StartAnimation = false;
        }

        private async Task SetCoinPacksAsync()
        {
            try
            {
                IEnumerable<ShopCoinPackDto> coinPackDtos = await _shopService.GetCoinPacksAsync((long)App.ConfigurationSettings.BeatMyTeamService.ProviderTypeId);

                ObservableCollection<ShopCoinPackBindingModel> models = new ObservableCollection<ShopCoinPackBindingModel>();

                // An ad entry takes its Id and Type from the catalogue pack whose Quantity equals
                // the ad's Amount; for example, an ad worth 500 coins reuses the 500-coin pack's
                // Id. If no pack matches, no ad entry is added. Its lock state comes from
                // DailyCapReached.
                AdBindingModel adsCoin = _adsViewModel.GetAdByType(AdType.Coins);
                if(adsCoin != null)
                {
                    ShopCoinPackDto dtoData = coinPackDtos.FirstOrDefault(x => x.Quantity == adsCoin.Amount.Value);
                    if (dtoData != null)
                        models.Add(new ShopCoinPackBindingModel { IsAds = true, Id = dtoData.Id, AdsId = adsCoin.AdId, Type = dtoData.Type, Quantity = adsCoin.Amount.Value, IsLocked = adsCoin.DailyCapReached });
                }
                
                // Every catalogue pack is added as well, including the one matched by the ad, so
                // that quantity appears twice: once as the ad entry and once as a normal pack.
                foreach (ShopCoinPackDto dto in coinPackDtos)
                {
                    models.Add(new ShopCoinPackBindingModel(dto));
                }

                // The whole collection is swapped in only after it is built, so a failure part-way
                // leaves the previous list in place.
                Model.CoinPacks = models;

            } catch (Exception e)
            {
                _telemetryService.TrackException(e);
            }
            
        }

        private async Task SetPersonPacksAsync()
        {
            try
            {
                ObservableCollection<InventoryPackBindingModel> models = new ObservableCollection<InventoryPackBindingModel>();

                // Packs are requested for the user's league level; a null result still replaces
                // PersonPacks with an empty list.
                var items = await _packService.GetPurchasable((long)Settings.UserInfo.LeagueLevel);

                if (items != null)
                {

                    // Only Silver, Gold and Legend packs are kept; every other pack type is
                    // dropped.
                    foreach (var packDto in items.Where(pp => pp.Type == PackType.Silver || pp.Type == PackType.Gold || pp.Type == PackType.Legend).ToList())
                    {
                        models.Add(new InventoryPackBindingModel(packDto));
                    }
                }

                Model.PersonPacks = models;
            }
            catch (Exception e)
            {
                _telemetryService.TrackException(e);
            }
        }

        private async Task SetDiamondPacksAsync()
        {
            try
            {
                IEnumerable<ShopDiamondPackDto> diamondPackDtos = await _shopService.GetDiamondPacksAsync(Settings.UserInfo.Id, (long)App.ConfigurationSettings.BeatMyTeamService.ProviderTypeId);

                ObservableCollection<ShopDiamondPackBindingModel> models = new ObservableCollection<ShopDiamondPackBindingModel>();

                // Follows the same ad-first matching rule as the coin packs.
                AdBindingModel adsDiamond = _adsViewModel.GetAdByType(AdType.Diamonds);
                if (adsDiamond != null)
                {
                    ShopDiamondPackDto dtoData = diamondPackDtos.FirstOrDefault(x => x.Quantity == adsDiamond.Amount.Value);
                    if (dtoData != null)
                        models.Add(new ShopDiamondPackBindingModel { IsAds = true, Id = dtoData.Id, Type = dtoData.Type, AdsId = adsDiamond.AdId, Quantity = adsDiamond.Amount.Value, IsLocked = adsDiamond.DailyCapReached });
                }

                if (diamondPackDtos != null)
                {
                    foreach (ShopDiamondPackDto dto in diamondPackDtos)
                    {
                        models.Add(new ShopDiamondPackBindingModel(dto));
                    }
                }

                Model.DiamondPacks = models;
                // Exactly six entries, counting the ad entry, give a height of 93.2 and any other
                // count gives 140, both scaled through ToScreenWidth.
                Model.DiamondPacksHeight = models.Count == 6 ? 93.2.ToScreenWidth() : 140d.ToScreenWidth();
            }
            catch (Exception e)
            {
                _telemetryService.TrackException(e);
            }
        }

        private async Task LockShopItem(FreeCurrencyResponse o)
        {
            try
            {
                // Any currency type other than 1 takes the diamond branch.
                if (o.CurrencyTypeId == 1) //coins
                {
                    // The ad entry is found by matching its Id to the rewarded pack id. It is
                    // locked only once the ad reports DailyCapReached, so rewards given before the
                    // cap leave it playable.
                    var coinPackToLock = Model.CoinPacks.FirstOrDefault(cp => cp.IsAds && cp.Id == o.CurrencyPackId);
                    if (_adsViewModel.GetAdByType(AdType.Coins).DailyCapReached)
                        coinPackToLock.IsLocked = true;
                }
                else //diamonds
                {
                    var diamondPackToLock = Model.DiamondPacks.FirstOrDefault(dp => dp.IsAds && dp.Id == o.CurrencyPackId);
                    if (_adsViewModel.GetAdByType(AdType.Diamonds).DailyCapReached)
                        diamondPackToLock.IsLocked = true;
                }

            }
            catch (Exception e)
            {
                _telemetryService.TrackException(e);
            }
        }

        /// <summary>
        /// Stores the group so that later header calculations include its Bundles count, then
        /// forwards it for the UI.
        /// </summary>
        private async Task SetWeeklyBundle(BundleGroupBindingModel s)
        {
            Model.WeeklyBundles = s;
            MessagingCenter.Send<object, BundleGroupBindingModel>(this, MessagingEvents.SetWeelkyBundleUI, Model.WeeklyBundles);
        }

        /// <summary>
        /// An unlocked ad pack plays a rewarded video with both ids and returns. A locked ad pack
        /// passes neither check and does nothing. A normal pack awaits the popup navigation first
        /// and only then sends the pack to it.
        /// </summary>
        private async Task NavigateCoinInfo(ShopCoinPackBindingModel o)
        {
            if (o.IsAds && !o.IsLocked)
            {
                _adsViewModel.ShowRewardedVideoAd(o.AdsId, o.Id);
                return;
            }

            if (!o.IsAds)
            {
                await _navigationService.Navigate(new CoinInfo(), PageType.Popup, null, false);
                MessagingCenter.Send(o, MessagingEvents.SetCoinInfo);
            }
        }

        /// <summary>
        /// Uses the same three-way rule as the coin packs, with the DiamondInfo popup.
        /// </summary>
        private async Task NavigateDiamondInfo(ShopDiamondPackBindingModel o)
        {
            if (o.IsAds && !o.IsLocked)
            {
                _adsViewModel.ShowRewardedVideoAd(o.AdsId, o.Id);
                return;
            }

            if (!o.IsAds)
            {
                await _navigationService.Navigate(new DiamondInfo(), PageType.Popup, null, false);
                MessagingCenter.Send(o, MessagingEvents.SetDiamondInfo);
            }
        }

        private async Task SetHeaderSpecialOffers(SpecialOffersViewModel obj)
        {
            if (obj == null) return;
            // With no weekly bundle stored, only BundleGroups counts: 0 hides the section, 1 gives
            // the singular header and more gives the plural.
            if (Model.WeeklyBundles == null)
            {
                if (obj.BundleGroups.Count == 0)
                {
                    Model.SpecialOffersVisible = false;
                }
                else if (obj.BundleGroups.Count == 1)
                {
                    Model.SpecialOffersVisible = true;
                    Model.SpecialOffersHeader = Translations.Get("LIMITED TIME OFFER!");
                }
                else if (obj.BundleGroups.Count > 1)
                {
                    Model.SpecialOffersVisible = true;
                    Model.SpecialOffersHeader = Translations.Get("LIMITED TIME OFFERS!");
                }
            }
            else
            {
                // When one list is empty and the other has exactly one item, the header is
                // singular. Two or more offers in total use the plural header.
                if (obj.BundleGroups.Count == 0 && Model.WeeklyBundles.Bundles.Count == 0)
                {
                    // When both lists are empty the section is hidden and SpecialOffersHeader
                    // keeps whatever text it already had.
                    Model.SpecialOffersVisible = false;
                }
                else if (obj.BundleGroups.Count == 0 && Model.WeeklyBundles.Bundles.Count == 1)
                {
                    Model.SpecialOffersVisible = true;
                    Model.SpecialOffersHeader = Translations.Get("LIMITED TIME OFFER!");
                }
                else if (obj.BundleGroups.Count == 1 && Model.WeeklyBundles.Bundles.Count == 0)
                {
                    Model.SpecialOffersVisible = true;
                    Model.SpecialOffersHeader = Translations.Get("LIMITED TIME OFFER!");
                }
                else if (obj.BundleGroups.Count + Model.WeeklyBundles.Bundles.Count > 1)
                {
                    // For example, one bundle group plus one weekly bundle totals 2 and gets the
                    // plural header.
                    Model.SpecialOffersVisible = true;
                    Model.SpecialOffersHeader = Translations.Get("LIMITED TIME OFFERS!");
                }
            }

        }
        #endregion

        #region Public methods

        public override void Subscribe()
        {
            // This guard stops repeated calls from registering every handler a second time on this
            // instance.
            if (IsSubscribed) return;
            IsSubscribed = true;

            MessagingCenter.Subscribe<object>(this, MessagingEvents.SetShopInit, async (o) =>
            {
                await Init();
            });

            MessagingCenter.Subscribe<object>(this, MessagingEvents.SetAnimateShop, async (obj) =>
            {
                await StartAnimation();
            });

            MessagingCenter.Subscribe<FreeCurrencyResponse>(this, MessagingEvents.SetAdsRewards, async o =>
            {
                await LockShopItem(o);
            });

            MessagingCenter.Subscribe<ShopCoinPackBindingModel>(this, MessagingEvents.NavigateCoinInfo, async o =>
            {
                await NavigateCoinInfo(o);
            });

            MessagingCenter.Subscribe<ShopDiamondPackBindingModel>(this, MessagingEvents.NavigateDiamondInfo, async o =>
            {
                await NavigateDiamondInfo(o);
            });

            // The sender is the SpecialOffersViewModel itself, and its BundleGroups count drives
            // the header.
            MessagingCenter.Subscribe<SpecialOffersViewModel>(this, MessagingEvents.SetHeaderSpecialOffers, async s =>
            {
                await SetHeaderSpecialOffers(s);
            });

            // The sender is ignored; only the bundle group argument is used.
            MessagingCenter.Subscribe<object, BundleGroupBindingModel>(this, MessagingEvents.SetWeeklyBundleModel, async (s, o) =>
            {
                await SetWeeklyBundle(o);
            });
        }

        public override void Unsubscribe()
        {
        }
        #endregion

        #region Properties

        private readonly ITelemetryService _telemetryService;
        private readonly IShopService _shopService;
        private readonly IPackService _packService;
        private readonly AdsViewModel _adsViewModel;
        private readonly BMTNavigationService _navigationService;
        /// <summary>
        /// Created once in the constructor and never reassigned; its lists are replaced as whole
        /// collections rather than changed in place.
        /// </summary>
        public ShopBindingModel Model { get; }

        #endregion

    }
}
