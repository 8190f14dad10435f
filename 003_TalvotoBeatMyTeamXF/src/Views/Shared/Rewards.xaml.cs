/*
 * Shows the rewards a player just won, filled in by a message on the SetAdsRewards channel. The
 * constructor registers one handler per payload type: free currency, extra pack cards, or contest
 * prize multipliers. Each SetItems overload switches to the main thread, adds one equal-width grid
 * column per reward, and fades and slides the tiles in one after another. It then calls
 * SetAnimation, which reveals the scroll view and done button and removes all three subscriptions.
 * The card and contest paths also store won items in the inventory caching services, and a tap
 * slides the view away and sends the navigation messages.
 */
using System;
using System.Threading.Tasks;
using System.Linq;
using Talvoto.BeatMyTeam.XF.BindingModels;
using Talvoto.BeatMyTeam.XF.Helpers;
using Xamarin.Forms;
using Talvoto.BeatMyTeam.XF.Services.CachingServices;
using Prism;
using Talvoto.BeatMyTeam.XF.Services;
using Talvoto.BeatMyTeam.XF.Events;
using Talvoto.BeatMyTeam.API.DTOs.Ads;
using Talvoto.BeatMyTeam.API.DTOs.CoreService;
using Talvoto.BeatMyTeam.XF.Interfaces;

namespace Talvoto.BeatMyTeam.XF.Views.Shared
{
    public partial class Rewards : ContentView
    {
        /// <summary>
        /// Resolved from the Prism container when the view is constructed. Every catch block in
        /// this view reports to it instead of letting the exception escape the UI callbacks.
        /// </summary>
        private readonly ITelemetryService telemetryService = PrismApplicationBase.Current.Container.Resolve(typeof(ITelemetryService)) as ITelemetryService;

        public Rewards()
        {
            InitializeComponent();

            // All three subscriptions use the same message name. MessagingCenter also matches on
            // the generic sender type, so a payload sent as FreeCurrencyResponse reaches only this
            // handler, and likewise for the other two.
            MessagingCenter.Subscribe<FreeCurrencyResponse>(this, MessagingEvents.SetAdsRewards, async (o) =>
            {
                await SetItems(o);
            });

            MessagingCenter.Subscribe<PackCardsIncreaseResponse>(this, MessagingEvents.SetAdsRewards, async (o) =>
            {
                await SetItems(o);
            });

            MessagingCenter.Subscribe<ContestRewardMultiplierResponse>(this, MessagingEvents.SetAdsRewards, async (o) =>
            {
                await SetItems(o);
            });
        }


        /// <summary>
        /// Only the translate is awaited; the fade and the button scale start without waiting.
        /// Unsubscribe sits after the try/catch, so the handlers are removed even when an animation
        /// throws, and any later SetAdsRewards message is ignored by this instance.
        /// </summary>
        private async Task SetAnimation()
        {
            try
            {
                scrollView?.FadeTo(1, 350, Easing.CubicOut);

                await scrollView.TranslateTo(0, 0, 350, Easing.CubicOut);

                buttonDone?.ScaleTo(1, 250, Easing.CubicOut);
            }
            catch (Exception e)
            {
                telemetryService.TrackException(e);
            }

            Unsubscribe();
        }

        /// <summary>
        /// BeginInvokeOnMainThread only queues the lambda, so the returned task completes at once,
        /// before any tile is shown. The actual work and its exceptions stay inside the queued
        /// lambda.
        /// </summary>
        private async Task SetItems(FreeCurrencyResponse o)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    labelYouGot?.FadeTo(1, 350, Easing.CubicOut);

                    var prize = new Prize() { Text = $"+{o.Amount}" };
                    prize.VerticalOptions = LayoutOptions.Center;
                    prize.HorizontalOptions = LayoutOptions.Center;

                    #region resolve prize type
                    // A CurrencyTypeId of 1 gives a Dust tile; any other value gives Coins.
                    prize.Type = (o.CurrencyTypeId == 1) ? PrizeType.Dust : PrizeType.Coins;
                    #endregion resolve prize type

                    #region add
                    // Exactly one reward arrives here, so the grid gets one star column and the
                    // tile goes in column 0.
                    grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
                    Grid.SetColumn(prize, 0);

                    grid.Children.Add(prize);
                    #endregion add

                    #region animate
                    // This loop staggers the entrance. Each child starts its 350 ms fade and
                    // slide, then waits 250 ms before the next starts, so three children begin at
                    // 0, 250 and 500 ms with overlapping animations. It walks every child in the
                    // grid, not only the ones just added.
                    foreach (var child in grid.Children)
                    {
                        child?.FadeTo(1, 350, Easing.CubicIn);
                        child?.TranslateTo(0, 0, 350, Easing.CubicOut);

                        await Task.Delay(250);
                    }
                    #endregion animate

                    #region animate
                    await SetAnimation();
                    #endregion animate
                }
                catch (Exception e)
                {
                    telemetryService.TrackException(e);
                }
            });
        }

        private async Task SetItems(PackCardsIncreaseResponse o)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                // Next free column index. Each card takes the current value and then increments
                // it, so three cards land in columns 0, 1 and 2.
                var i = 0;
                try
                {
                    #region labelYouGot
                    labelYouGot?.FadeTo(1, 350, Easing.CubicOut);
                    #endregion labelYouGot

                    #region spanYouGot
                    // Unlike the currency path, this path replaces the heading text with the
                    // translated phrase.
                    spanYouGot.Text = Translations.Get("YOU GOT ANOTHER");
                    #endregion spanYouGot

                    #region add
                    foreach (var cardDto in o.Cards)
                    {
                        #region pack
                        // The Person binding is built only when the card carries a person.
                        // Otherwise it stays null, which keeps the person-specific part of the
                        // card empty.
                        var pack = new OpeningPackCard 
                        {
                            BindingContext = new OpenCardBindingModel
                            {
                                IsList = true,
                                CardType = cardDto.Type,
                                Quantity = cardDto.Quantity,
                                Person = cardDto.Person == null ? null : new InventoryPersonTestBinding(cardDto)
                            }
                        };
                        #endregion pack

                        grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
                        Grid.SetColumn(pack, i++);

                        // The card is disabled and awaited before it joins the grid.
                        await pack.Disable();

                        grid.Children.Add(pack);
                    }

                    foreach (var child in grid.Children)
                    {
                        child?.FadeTo(1, 350, Easing.CubicIn);
                        child?.TranslateTo(0, 0, 350, Easing.CubicOut);

                        await Task.Delay(250);
                    }
                    #endregion add

                    #region animate
                    await SetAnimation();
                    #endregion animate

                    #region set inventory persons
                    // This runs after the reveal animation has finished. Only cards with a person
                    // are passed to the persons cache, and InventoryPersonsLoaded is sent only
                    // when there is at least one such card.
                    var filtered = o.Cards.Where(c => c.Person != null).ToList();

                    if (filtered.Any())
                    {
                        var stored = PrismApplicationBase.Current.Container.Resolve(typeof(IInventoryPersonsCachingService)) as IInventoryPersonsCachingService;
                        stored.AddNewPersonsFromPack(filtered);

                        MessagingCenter.Send<object>(this, MessagingEvents.InventoryPersonsLoaded);
                    }                  
                    #endregion set inventory persons
                }
                catch (Exception e)
                {
                    telemetryService.TrackException(e);
                }
            });
        }

        /// <summary>
        /// Each prize here can be a different type, so the text and the cache update are chosen per
        /// prize before its tile is built.
        /// </summary>
        private async Task SetItems(ContestRewardMultiplierResponse o)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                var i = 0;
                try
                {
                    #region spanYouGot
                    spanYouGot.Text = Translations.Get("YOU GOT ANOTHER");
                    #endregion spanYouGot

                    #region labelYouGot
                    labelYouGot?.FadeTo(1, 350, Easing.CubicOut);
                    #endregion labelYouGot

                    #region add
                    foreach (var child in o.Prizes)
                    {
                        #region quantity
                        var s = string.Empty;
                        // The category decides the label prefix. Currency and match currency show
                        // a plus sign, so a quantity of 3 reads "+3"; every other category reads
                        // "x3".
                        switch (child.PrizeType.PrizeType.GetCategory())
                        {
                            case PrizeTypeCategory.Currency:
                            case PrizeTypeCategory.MatchCurrency:
                                s = $"+{child.Quantity}";
                                break;
                            case PrizeTypeCategory.Pack:
                                // Pack, booster and inventory-person prizes register their PackId
                                // with a cache. Each call is awaited inside the loop, so a failure
                                // jumps to the catch and skips the remaining prizes and the reveal
                                // animation.
                                var boosters = PrismApplicationBase.Current.Container.Resolve(typeof(IInventoryPacksCachingService)) as IInventoryPacksCachingService;
                                await boosters.AddNew(child.PackId);

                                s = $"x{child.Quantity}";
                                break;
                            case PrizeTypeCategory.Booster:
                                var packs = PrismApplicationBase.Current.Container.Resolve(typeof(IInventoryBoostersCachingService)) as IInventoryBoostersCachingService;
                                await packs.AddNew(child.PackId);

                                s = $"x{child.Quantity}";
                                break;
                            case PrizeTypeCategory.InventoryPerson:
                                var persons = PrismApplicationBase.Current.Container.Resolve(typeof(IInventoryPersonsCachingService)) as IInventoryPersonsCachingService;
                                // Inventory-person prizes also pass PackId, here to the persons
                                // cache.
                                await persons.AddNew(child.PackId);

                                s = $"x{child.Quantity}";
                                break;
                            default:
                                s = $"x{child.Quantity}";
                                break;
                        }
                        #endregion quantity

                        #region prize
                        // The tile type is taken straight from the prize, not worked out as in the
                        // currency path.
                        var prize = new Prize() { Text = s, Type = child.PrizeType.PrizeType };
                        prize.VerticalOptions = LayoutOptions.Center;
                        prize.HorizontalOptions = LayoutOptions.Center;
                        #endregion prize

                        #region add
                        grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
                        // Prizes take columns in order, so three prizes fill columns 0 to 2.
                        Grid.SetColumn(prize, i++);

                        grid.Children.Add(prize);
                        #endregion add
                    }

                    foreach (var child in grid.Children)
                    {
                        child?.FadeTo(1, 350, Easing.CubicIn);
                        child?.TranslateTo(0, 0, 350, Easing.CubicOut);

                        await Task.Delay(250);
                    }
                    #endregion add

                    #region animate
                    await SetAnimation();
                    #endregion animate
                }
                catch (Exception e)
                {
                    telemetryService.TrackException(e);
                }
            });
        }

        /// <summary>
        /// Removes all three handlers registered in the constructor. Since they share one message
        /// name, each payload type has to be removed separately.
        /// </summary>
        private void Unsubscribe()
        {
            MessagingCenter.Unsubscribe<FreeCurrencyResponse>(this, MessagingEvents.SetAdsRewards);
            MessagingCenter.Unsubscribe<PackCardsIncreaseResponse>(this, MessagingEvents.SetAdsRewards);
            MessagingCenter.Unsubscribe<ContestRewardMultiplierResponse>(this, MessagingEvents.SetAdsRewards);
        }

        /// <summary>
        /// The sound plays right away on the calling thread, while the slide and the messages are
        /// queued to the main thread.
        /// </summary>
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            DependencyService.Get<IAudio>().PlaySound(Sounds.CardOut);

            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    scrollView?.FadeTo(1, 350, Easing.CubicOut);

                    // TranslateTo takes x and y, so this moves the scroll view up by ten
                    // screen-width-scaled units. It is awaited so the messages below are sent only
                    // after the slide ends.
                    await scrollView.TranslateTo(0, Converter.ToScreenWidth(-10), 350, Easing.CubicOut);

                    // Both messages are sent in this order, back navigation first and then the end
                    // of the claim, once the view has moved away.
                    MessagingCenter.Send<object>(this, MessagingEvents.BackNavigation);
                    MessagingCenter.Send<object>(this, MessagingEvents.ClaimWinningsEnded);
                }
                catch (Exception ex)
                {
                    telemetryService.TrackException(ex);
                }
            });
        }
    }
}
