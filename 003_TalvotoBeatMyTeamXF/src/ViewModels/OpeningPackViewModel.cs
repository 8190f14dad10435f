/*
 * Runs the pack-opening screen. Two MessagingCenter messages feed it: one carries the pack's cards
 * and the other starts the pack animation. The cards become a list, then an intro animation plays
 * and the pack opens, and cards are revealed one at a time on Next until none remain; Skip jumps
 * straight to the full list. SetPackItems and SetPackAnimation run independently and meet through
 * Model.IsReady, which the animation polls before opening the pack. The view model's CanExecute
 * flag locks Next, Skip and Done while a sequence runs, and Unsubscribe sets Model.IsClose to end
 * any wait and resumes the cache paused in Subscribe.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.Generic;
using Xamarin.Forms;
using Prism.Commands;
using System.Collections.ObjectModel;
using Talvoto.BeatMyTeam.XF.Services;
using Talvoto.BeatMyTeam.XF.Helpers;
using Talvoto.BeatMyTeam.XF.Views;
using Settings = Talvoto.BeatMyTeam.XF.Helpers.Settings;
using Talvoto.BeatMyTeam.XF.Events;
using Talvoto.BeatMyTeam.XF.Interfaces;
using Talvoto.BeatMyTeam.XF.Models;
using Talvoto.BeatMyTeam.XF.Extensions;
using Talvoto.BeatMyTeam.XF.Enums;
using Talvoto.BeatMyTeam.XF.BindingModels;
using Talvoto.BeatMyTeam.XF.Services.CachingServices;
using Talvoto.BeatMyTeam.API.DTOs.CoreService;
using Talvoto.BeatMyTeam.API.DTOs.Enums;
using Talvoto.BeatMyTeam.API.DTOs.Ads;

namespace Talvoto.BeatMyTeam.XF.ViewModels
{
    internal class OpeningPackViewModel : ViewModelBase
    {
        private readonly AdsViewModel _adsViewModel;
        private readonly IFTUEViewService _fTUEViewService;
        private readonly ITelemetryService _telemetryService;
        private readonly UserProfileService _userProfileService;
        private readonly BMTNavigationService _navigationService;
        private readonly IContestRequestMapCachingService _contestRequestMapCachingService;
        private readonly IInventoryPersonsCachingService _inventoryPersonsCachingService;

        /// <summary>
        /// Holds both bound state and the view elements (Lottie, GridCounter, LabelQuantity,
        /// AnimateItems, LastCard) that the methods animate directly, so every step reads and
        /// writes this one object.
        /// </summary>
        public OpeningPackBindingModel Model { get; }

        public DelegateCommand AdsTappedCommand { get; }
        public DelegateCommand NextTappedCommand { get; }
        public DelegateCommand DoneTappedCommand { get; }

        public DelegateCommand SkipSummaryTappedCommand { get; }


        /// <summary>
        /// Sends SetSpecialOffers only when SetPackItems flagged a new Rare or Legendary person. It
        /// then navigates back and, only after that, advances the FTUE guide if the user is still
        /// on the OpenStarterPack step.
        /// </summary>
        private async Task Close()
        {
            if (Model.IsSendSpecialOffers)
            {
                MessagingCenter.Send<object>(this, MessagingEvents.SetSpecialOffers);
            }

            await _navigationService.BackNavigate();

            if (_userProfileService.CurrentSettings.FTUEStep == FTUESteps.OpenStarterPack)
            {
                await _fTUEViewService.FTUEGuideSet();
            }
        }

        /// <summary>
        /// Fills the ad fields only when the daily cap is not reached and FTUE is completed;
        /// otherwise the ad fields and Model.IsAds keep their previous values.
        /// </summary>
        private void CheckAds()
        {
            var ad = _adsViewModel.GetAdByType(AdType.Opening_Pack);

            if (!ad.DailyCapReached && Settings.UserInfo.FtueCompleted)
            {
                Model.AdsId = ad.AdId;
                Model.Amount = ad.Amount.Value;
                Model.IsAds = !ad.DailyCapReached;
            }
        }

        /// <summary>
        /// Ends the reveal early with the same exit animation as the last-card branch of
        /// NextTapped, but without the 1000 ms pause or the final fade of the last card, and
        /// without touching LeftQuantity.
        /// </summary>
        private async Task SkipTapped() 
        {
            CanExecute = false;

            Model.ButtonIsVisible = false;

            DependencyService.Get<IAudio>().PlaySound(Sounds.CardPackOut);

            await Model?.GridCounter.FadeTo(0, 400);

            // Not awaited, so the pack slides down while the last card slides up at the same time.
            Model?.Lottie.TranslateTo(0, Converter.ToScreenHeight(100), 250, Easing.CubicIn);
            await Model.LastCard.TranslateTo(0, -Converter.ToScreenHeight(100), 250 , Easing.CubicIn);

            Model.AllListVisible = true;

            await Task.Delay(300);

            Model.DoneButtonIsVisible = true;

            CheckAds();

            CanExecute = true;
        }

        /// <summary>
        /// Reveals one card. Cards are taken from the end of ListItems: with 3 cards, the taps show
        /// index 2, then 1, then 0. The new card is added to AnimateItems, and the child at
        /// Model.Index becomes LastCard before Index is incremented.
        /// </summary>
        private async Task NextTapped(bool isWait = false)
        {

            CanExecute = false;

            try
            {
                Model.AnimateItems.Children.Add(new OpeningPackCard
                {
                    BindingContext = Model.ListItems[Model.LeftQuantity - 1]
                });

                Model.LastCard?.FadeTo(0, 250);

                Model.LastCard = Model.AnimateItems.Children[Model.Index++] as OpeningPackCard;

                Model.LabelQuantity?.TranslateTo(0, -Converter.ToScreenHeight(5), 250);

                Model.LastCard?.Animate();

                // Waits for the 250 ms label slide-out to finish before the decrement changes the
                // counter text.
                await Task.Delay(250);

                Model.LeftQuantity--;

                // While cards remain, the counter label is reset below its place and slides back
                // in. When isWait is true, the button stays hidden because SetPackAnimation shows
                // it after its own delay.
                if (Model.LeftQuantity != 0)
                {
                    Model.LabelQuantity.TranslationY = Converter.ToScreenHeight(5);

                    Model?.LabelQuantity.FadeTo(1, 250);

                    await Model.LabelQuantity.TranslateTo(0, 0, 250);

                    if (!isWait)
                    {
                        Model.ButtonIsVisible = true;
                    }
                }
                else
                {
                    // No cards are left, so the counter fades, the pack and last card leave the
                    // screen, and after a 1000 ms pause the full list and Done button appear.
                    Model.ButtonIsVisible = false;

                    DependencyService.Get<IAudio>().PlaySound(Sounds.CardPackOut);

                    await Model.GridCounter.FadeTo(0, 400);

                    Model?.Lottie.TranslateTo(0, Converter.ToScreenHeight(100), 250 , Easing.CubicIn);

                    await Model.LastCard.TranslateTo(0, -Converter.ToScreenHeight(100), 250 , Easing.CubicIn);

                    await Task.Delay(1000);

                    Model.LastCard?.FadeTo(0, 250);

                    Model.DoneButtonIsVisible = true;

                    Model.AllListVisible = true;

                    CheckAds();
                }

            }
            catch (Exception ex)
            {
                // Failures are only reported, and CanExecute is restored afterwards, so the
                // commands become usable again even after an exception.
                _telemetryService.TrackException(ex);
            }

            CanExecute = true;
        }

        private void ShowOpenPackAds()
        {
            var ad = _adsViewModel.GetAdByType(AdType.Opening_Pack);

            // Uses the PackId stored by SetPackItems, so the ad is tied to the pack currently
            // shown.
            _adsViewModel.ShowRewardedVideoAd(ad.AdId, Model.PackId.Value);
        }

        /// <summary>
        /// Builds the card list from OpenPackResult, or from BuyPackResult when the first is null.
        /// If both are null, the list is empty, LeftQuantity is 0 and IsReady is still set. If an
        /// exception occurs, IsReady stays false, and a waiting SetPackAnimation keeps looping
        /// until the screen closes. The method contains no awaits and runs synchronously.
        /// </summary>
        private async Task SetPackItems(PackResultModel model)
        {
            try
            {
                Model.ListItems = new ObservableCollection<OpenCardBindingModel>();
                Model.AllCardDtos = new List<CardDto>();

                if (model.OpenPackResult != null)
                {
                    // Any new person card of Rare or Legendary rarity marks the pack so that Close
                    // sends the special-offers message.
                    if (model.OpenPackResult.Cards.Any(c => c.Type == CardDto.CardType.Person
                    && (c.Person.Rarity == PersonRarity.Rare || c.Person.Rarity == PersonRarity.Legendary)
                    && c.IsNew))
                    {
                        Model.IsSendSpecialOffers = true;
                    }


                    Model.PackId = model.OpenPackResult.PackId;

                    Model.AllCardDtos = model.OpenPackResult.Cards;
                }
                else if (model.BuyPackResult != null)
                {
                    if (model.BuyPackResult.Cards.Any(c => c.Type == CardDto.CardType.Person
                    && (c.Person.Rarity == PersonRarity.Rare || c.Person.Rarity == PersonRarity.Legendary)
                    && c.IsNew))
                    {
                        Model.IsSendSpecialOffers = true;
                    }

                    Model.PackId = model.BuyPackResult.PackId;

                    Model.AllCardDtos = model.BuyPackResult.Cards;
                }


                foreach (var card in Model.AllCardDtos)
                {
                    var c = new OpenCardBindingModel
                    {
                        IsList = true,
                        CardType = card.Type,
                        Quantity = card.Quantity,
                        Person = card.Person == null ? null : new InventoryPersonTestBinding(card)
                    };

                    Model.ListItems.Add(c);
                }

                // LeftQuantity starts at the card count and is counted down by NextTapped, which
                // also uses it as the index of the next card to show.
                Model.LeftQuantity = Model.AllCardDtos.Count;

                Model.PersonCardDtos = Model.AllCardDtos.Where(s => s.Person != null).ToList();

                Model.IsReady = true;

            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(ex);
            }

        }

        /// <summary>
        /// Places the Lottie to match the page that launched it (PackPage), fades it in, then
        /// animates X to 0, Y to 13 screen-height units and scale to 1, together, over 300 ms at a
        /// 16 ms rate.
        /// </summary>
        private async Task SetPackAnimation(PackAnimationModal modal)
        {
            Model.SetLottieAnimation(modal.TypeId);

            DependencyService.Get<IAudio>().PlaySound(Sounds.PackIn);

            // Any other PackPage value keeps the Lottie's current scale and translation as the
            // starting point.
            switch (modal.PackPage)
            {
                case PackPage.StarterPack:

                    Model.Lottie.Scale = 0.72;
                    Model.Lottie.TranslationY = Converter.ToScreenWidth(-4.5);
                    Model.Lottie.TranslationX = Converter.ToScreenWidth(-1.5);

                    break;
                case PackPage.PackInfo:

                    Model.Lottie.Scale = 0.33;
                    Model.Lottie.TranslationY = Converter.ToScreenWidth(-26);
                    Model.Lottie.TranslationX = Converter.ToScreenWidth(-41);

                    break;
                case PackPage.Default:

                    Model.Lottie.Scale = 0.25;
                    Model.Lottie.TranslationY = Converter.ToScreenWidth(-30);
                    Model.Lottie.TranslationX = Converter.ToScreenWidth(-60);

                    break;
            }

            DependencyService.Get<IAudio>().PlaySound(Sounds.PackIn);

            await Model.Lottie.FadeTo(1, 250);

            var animation = new Animation();

            animation.Add(0, 1, new Animation((v) => Model.Lottie.TranslationX = v, Model.Lottie.TranslationX, 0.0, Easing.CubicOut));
            animation.Add(0, 1, new Animation((v) => Model.Lottie.TranslationY = v, Model.Lottie.TranslationY, Converter.ToScreenHeight(13.0), Easing.CubicIn));
            animation.Add(0, 1, new Animation((v) => Model.Lottie.Scale = v, Model.Lottie.Scale, 1, null));

            animation.Commit(Model.Lottie, "OPL", 16, 300);

            // Commit does not wait for the animation, so this delay matches its 300 ms length
            // before navigating.
            await Task.Delay(300);

            await _navigationService.BackNavigate("PackInfo");

            // If the model is not ready to open, the method waits in an idle loop until
            // SetPackItems sets IsReady. Pack type 20 pulses by scaling to 0.95 and back (1000 ms
            // per pass); other types replay frames 0 to 44 every 440 ms. IsClose, set by
            // Unsubscribe, breaks the loop.
            if (!Model.CanExecute)
            {
                Model.IsWaiting = true;

                while (!Model.IsReady)
                {
                    if (Model.IsClose)
                    {
                        break;
                    }

                    if (Model.PackTypeId != 20)
                    {
                        Model.Lottie.PlayFrameSegment(0, 44);

                        await Task.Delay(440);
                    }

                    if (Model.PackTypeId == 20)
                    {
                        await Model.Lottie.ScaleTo(0.95, 500);
                        await Model.Lottie.ScaleTo(1, 500);
                    }

                }
            }

            if (!Model.IsClose)
            {
                // Type 20 plays its opening from frames 0 to 150; other types continue from frame
                // 44, after the idle segment, up to 198.
                if (Model.PackTypeId == 20)
                {
                    Model.Lottie.PlayFrameSegment(0, 150);
                }
                else
                {
                    Model.Lottie.PlayFrameSegment(44, 198);
                }

                Model.IsStart = true;

                await Task.Delay(200);

                DependencyService.Get<IAudio>().PlaySound(Sounds.PackOpen);

                await Task.Delay(1200);

                // The first card is revealed automatically with isWait true; the Next button and
                // counter are shown 250 ms later.
                await NextTapped(true);

                await Task.Delay(250);

                Model.ButtonIsVisible = true;

                await Model.GridCounter.FadeTo(1, 250);
            }

            // Person cards are added to the inventory cache even when the screen was closed during
            // the wait. PersonCardDtos is still null if SetPackItems never finished.
            if (Model.PersonCardDtos != null)
            {
                await _inventoryPersonsCachingService.AddNewPersonsFromPack(Model.PersonCardDtos);
            }
        }

        /// <summary>
        /// Pauses the contest request cache for as long as this screen is active. The handlers are
        /// async lambdas, so MessagingCenter does not wait for them to finish.
        /// </summary>
        public override void Subscribe()
        {
            _contestRequestMapCachingService.Pause(true);

            MessagingCenter.Subscribe<object, PackResultModel>(this, MessagingEvents.SetOpeningPackItems, async (s, o)
                  => await SetPackItems(o));

            MessagingCenter.Subscribe<object, PackAnimationModal>(this, MessagingEvents.StartPackAnimation, async (s, o)
                => await SetPackAnimation(o));
        }


        public override void Unsubscribe()
        {
            MessagingCenter.Send<object>(this, MessagingEvents.FTUEContestPackOpen);

            // IsClose is set before unsubscribing so a running wait loop in SetPackAnimation exits
            // on its next check.
            Model.IsClose = true;

            MessagingCenter.Unsubscribe<object, PackResultModel>(this, MessagingEvents.SetOpeningPackItems);

            MessagingCenter.Unsubscribe<object, PackAnimationModal>(this, MessagingEvents.StartPackAnimation);

            MessagingCenter.Send<object>(this, MessagingEvents.InventoryPersonsLoaded);

            // The scroll reset is posted to the main thread and so runs after this method returns.
            Device.BeginInvokeOnMainThread(() =>
            {
                MessagingCenter.Send<object>(this, MessagingEvents.InventoryPersonScrollReset);
            });

            _contestRequestMapCachingService.Pause(false);
        }


        public OpeningPackViewModel(
            BMTNavigationService navigationService,
            ITelemetryService telemetryService,
            UserProfileService userProfileService,
            IContestRequestMapCachingService contestRequestMapCachingService,
            IInventoryPersonsCachingService inventoryPersonsCachingService,
            AdsViewModel adsViewModel,
            IFTUEViewService fTUEViewService)
        {
            _adsViewModel = adsViewModel;
            _fTUEViewService = fTUEViewService;
            _telemetryService = telemetryService;
            _userProfileService = userProfileService;
            _contestRequestMapCachingService = contestRequestMapCachingService;
            _inventoryPersonsCachingService = inventoryPersonsCachingService;
            _navigationService = navigationService;
            Model = new OpeningPackBindingModel();

            AdsTappedCommand = new DelegateCommand(() => {
                ShowOpenPackAds();
            });

            // Done, Next and Skip observe the shared CanExecute, so each is disabled while any of
            // these sequences is running. AdsTappedCommand is not gated.
            DoneTappedCommand = new DelegateCommand(async () => {

               await Close();

            }).ObservesCanExecute(() => CanExecute);

            NextTappedCommand = new DelegateCommand(async () => {

                await NextTapped();

            }).ObservesCanExecute(() => CanExecute);

            SkipSummaryTappedCommand = new DelegateCommand(async () => {

                await SkipTapped();

            }).ObservesCanExecute(() => CanExecute);
        }


    }
}
