/*
 * Claims the winnings of one contest request and turns them into a list of prizes to display. Init
 * calls the combination service, and on failure it tracks an exception and leaves Model untouched.
 * On success it builds one prize entry per prize type and records pack prizes in the matching
 * inventory cache. It then publishes the list on the main thread, offers a rewarded-video
 * multiplier for Training contests and notifies ContestsViewModel. AdsTapped relies on the
 * ContestRequestId that a successful Init stored.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Talvoto.BeatMyTeam.API.DTOs.Ads;
using Talvoto.BeatMyTeam.API.DTOs.CoreService;
using Talvoto.BeatMyTeam.Services.Interfaces;
using Talvoto.BeatMyTeam.XF.BindingModels;
using Talvoto.BeatMyTeam.XF.Events;
using Talvoto.BeatMyTeam.XF.Helpers;
using Talvoto.BeatMyTeam.XF.Services;
using Talvoto.BeatMyTeam.XF.Services.CachingServices;
using Prism;
using Prism.Commands;
using Prism.Ioc;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.ViewModels
{
    public class ClaimWinningsViewModel : ViewModelBase
    {
        private readonly AdsViewModel _adsViewModel;
        private readonly ITelemetryService _telemetryService;
        private readonly ICombinationService _combinationService;
        private readonly IInventoryPacksCachingService _inventoryPacksCachingService;
        private readonly IInventoryPersonsCachingService _inventoryPersonsCachingService;
        private readonly IInventoryBoostersCachingService _inventoryBoostersCachingService;

        public ClaimWinningsBindingModel Model { get; }
        public DelegateCommand AdsTappedCommand { get; set; }
        public DelegateCommand ClaimWinningsCommand { get; set; }

        public ClaimWinningsViewModel(AdsViewModel adsViewModel, ICombinationService combinationService, ITelemetryService telemetryService, IInventoryPacksCachingService inventoryPacksCachingService, IInventoryBoostersCachingService inventoryBoostersCachingService, IInventoryPersonsCachingService inventoryPersonsCachingService)
        {
            Model = new ClaimWinningsBindingModel();
            _telemetryService = telemetryService;
            _adsViewModel = adsViewModel;
            _combinationService = combinationService;
            _inventoryPacksCachingService = inventoryPacksCachingService;
            _inventoryPersonsCachingService = inventoryPersonsCachingService;
            _inventoryBoostersCachingService = inventoryBoostersCachingService;

            AdsTappedCommand = new DelegateCommand(AdsTapped);
        }

        private void AdsTapped()
        {
            try
            {
                // Does nothing when no video ad is available; before a successful Init,
                // Model.ContestRequestId still holds its default.
                var ad = _adsViewModel.GetAdByType(AdType.Video);
                if (ad != null)
                {
                    _adsViewModel.ShowRewardedVideoAd(ad.AdId, Model.ContestRequestId);
                }
            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(ex);
            }
        }

        /// <summary>
        /// Has no try/catch, so exceptions from the claim call or the inventory caches reach the
        /// caller.
        /// </summary>
        public async Task Init(ContestBindingModel model)
        {
            var result = await _combinationService.ClaimWinnigs(Settings.UserInfo.Id, model.ContestRequestId);
            if (result == null || !result.Succeeded)
            {
                _telemetryService.TrackException(new Exception($"Winning could not be claimed for cr {model.ContestRequestId}"));
                return;
            }

            // Stored only after a successful claim, so a failed claim leaves the previous id for
            // AdsTapped.
            Model.ContestRequestId = model.ContestRequestId;

            var prizes = new ObservableCollection<PrizeBindingModel>();
            foreach (var prizeWinningResultDto in result.Prizes)
            {
                // Only the first prize of each PrizeType is kept, and later ones are skipped
                // before any caching. For example, with two prizes of the same card-pack type,
                // only the first PackId is added to the inventory cache and to the list.
                if (prizes.FirstOrDefault(w => w.Type == prizeWinningResultDto.PrizeType.PrizeType) != null)
                {
                    continue;
                }

                // Coins and medals show as "+N", so a Quantity of 50 gives "+50", while every
                // other category shows "xN", so 2 gives "x2". Text keeps the bare number.
                var quantity = string.Empty;
                switch (prizeWinningResultDto.PrizeType.PrizeType.GetCategory())
                {
                    case PrizeTypeCategory.Coins:
                    case PrizeTypeCategory.Medals:
                        quantity = $"+{prizeWinningResultDto.Quantity}";
                        break;
                    // Pack prizes register their PackId with the matching inventory caching
                    // service, awaited one by one, before the entry is added.
                    case PrizeTypeCategory.CardPack:
                        await _inventoryPacksCachingService.AddNew(prizeWinningResultDto.PackId);
                        quantity = $"x{prizeWinningResultDto.Quantity}";
                        break;
                    case PrizeTypeCategory.BoosterPack:
                        await _inventoryBoostersCachingService.AddNew(prizeWinningResultDto.PackId);
                        quantity = $"x{prizeWinningResultDto.Quantity}";
                        break;
                    case PrizeTypeCategory.PersonPack:
                        await _inventoryPersonsCachingService.AddNew(prizeWinningResultDto.PackId);
                        quantity = $"x{prizeWinningResultDto.Quantity}";
                        break;
                    default:
                        quantity = $"x{prizeWinningResultDto.Quantity}";
                        break;
                }

                prizes.Add(new PrizeBindingModel
                {
                    Id = prizeWinningResultDto.PackId,
                    Type = prizeWinningResultDto.PrizeType.PrizeType,
                    Quantity = quantity,
                    Text = prizeWinningResultDto.Quantity.ToString()
                });
            }

            // The UI updates are queued on the main thread, and Init returns without waiting for
            // them.
            Device.BeginInvokeOnMainThread(() =>
            {
                Model.Prizes = prizes;
                // Sent after Prizes is assigned, so listeners see the new list.
                MessagingCenter.Send<object>(this, MessagingEvents.SetClaimWinningItems);

                var ad = _adsViewModel.GetAdByType(AdType.Video);
                // The multiplier and ad availability are set only for Training contests that have
                // a video ad. IsAdsAvailable is the inverse of DailyCapReached.
                if (ad != null && model.SimpleContestType == ContestBindingModel.SimplifiedContestType.Training)
                {
                    Model.Multiplier = ad.Multiplier.Value;
                    Model.IsAdsAvailable = !ad.DailyCapReached;
                }

                // ContestsViewModel is resolved from the Prism container so that it can record
                // that this contest's winnings were claimed.
                var contestVM = PrismApplicationBase.Current.Container.Resolve(typeof(ContestsViewModel)) as ContestsViewModel;
                contestVM.UpdateClaimWinnigs(model);
            });
        }

        public override void Subscribe()
        {

        }


        public override void Unsubscribe()
        {

        }
    }
}
