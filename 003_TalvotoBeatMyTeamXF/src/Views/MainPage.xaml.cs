/*
 * Hosts the main tab layout and takes over the hardware back button. The constructor creates three
 * grid rows and subscribes to card battle state messages. SetTabs later fills those rows with a
 * header, carousel and menu. It also adds error and loading views to Main. The recorded card
 * battle state and the first-time-experience flag decide whether a back press closes the battle,
 * is ignored, or pops the navigation service's top page, and the exit popup is offered once the
 * last page is left.
 */
using System;
using System.Threading.Tasks;
using Talvoto.BeatMyTeam.XF.Enums;
using Talvoto.BeatMyTeam.XF.Events;
using Talvoto.BeatMyTeam.XF.Helpers;
using Talvoto.BeatMyTeam.XF.Services;
using Talvoto.BeatMyTeam.XF.ViewModels;
using Talvoto.BeatMyTeam.XF.Views.Popups;
using Prism;
using Prism.Mvvm;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views
{
    public partial class MainPage : ContentPage
    {
        /// <summary>
        /// Set on each handled back press from the parent's child count, taken before the top page
        /// is closed.
        /// </summary>
        bool IsLast = false;
        /// <summary>
        /// Last card battle state, taken from SetCardBattle messages or reset to Closed by the back
        /// button.
        /// </summary>
        PageStateType _CardBattleLoadType;

        public MainPage()
        {
            InitializeComponent();
            // Row 0 and row 2 are sized from screen width, and row 1 takes the rest; SetTabs
            // places the header, carousel and menu by these indices.
            Tabs.RowDefinitions.Add(new RowDefinition() { Height = Converter.ToScreenWidth(9) });
            Tabs.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1.0, GridUnitType.Star) });
            Tabs.RowDefinitions.Add(new RowDefinition() { Height = Converter.ToScreenWidth(12) });

            MessagingCenter.Subscribe<object, PageStateType>(this, MessagingEvents.SetCardBattle, (s, e) => StateChanged(e));
        }

        void StateChanged(PageStateType e)
        {
            _CardBattleLoadType = e;

            // Only Closed and Loaded change visibility; any other state, such as Loading, is
            // recorded but leaves the tabs as they are.
            switch (e)
            {
                case PageStateType.Closed:
                    Tabs.IsVisible = true;
                    break;

                case PageStateType.Loaded:
                    Tabs.IsVisible = false;
                    break;
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Sets app service in popup pages; the service subscribes when it is built, so it is
            // resolved first.
            Prism.PrismApplicationBase.Current.Container.Resolve(typeof(BMTNavigationService));
            MessagingCenter.Send<object>(this, MessagingEvents.SetNavigationService);
        }

        protected override bool OnBackButtonPressed()
        {
            try
            {
                // Back is swallowed until the first-time experience is completed; with no user
                // info it goes on.
                if (Helpers.Settings.UserInfo != null && !Helpers.Settings.UserInfo.FtueCompleted)
                    return true;

                switch (_CardBattleLoadType)
                {
                    // The battle is closed, and the back navigation below still runs afterwards.
                    case PageStateType.Loaded:
                        _CardBattleLoadType = PageStateType.Closed;

                        // Close Card Battle
                        MessagingCenter.Send<object>(this, MessagingEvents.CloseCardBattle);
                        break;

                    case PageStateType.Loading:
                        return true;
                }

                // Queued on the main thread, so this runs after the method has returned; the outer
                // catch covers only the queuing, and failures inside need their own handler.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        // Gets the navigation service
                        var navigationService = Prism.PrismApplicationBase.Current.Container.Resolve(typeof(BMTNavigationService)) as BMTNavigationService;

                        if (navigationService.Parent != null)
                        {
                            // With one child the flag is true, so after that page is closed the
                            // exit popup is shown.
                            IsLast = navigationService.Parent.Children.Count == 1;

                            var currPage = navigationService.Parent.Children[navigationService.Parent.Children.Count - 1];

                            // Deck, DeckTraining and JoinContest pages close through their view
                            // models, and any other page goes back through the service.
                            if (currPage.GetType().Name == "Deck" || currPage.GetType().Name == "DeckTraining")
                            {
                                await (currPage.BindingContext as DeckViewModel).Close();
                            }
                            else if (currPage.GetType().Name == "JoinContest")
                            {
                                await (currPage.BindingContext as JoinContestViewModel).Close();
                            }
                            else
                            {
                                await navigationService.BackNavigate(null);
                            }

                            // Clears the loading indicator after the page is closed or popped.
                            MessagingCenter.Send<object, bool>(this, MessagingEvents.SetLoading, false);

                            if (IsLast)
                                await navigationService.Navigate(new ExitPopup(), PageType.Popup, null, false);
                        }
                    }
                    catch (Exception ex)
                    {
                       (PrismApplicationBase.Current.Container.Resolve(typeof(ITelemetryService)) as ITelemetryService).TrackException(ex, null);
                    }
                });
            }
            catch (Exception ex)
            {
                (PrismApplicationBase.Current.Container.Resolve(typeof(ITelemetryService)) as ITelemetryService).TrackException(ex, null);
            }

            // Returns true on every path, so the platform's default back behaviour never runs.
            return true;
        }

        public async Task SetTabs()
        {
            (BindingContext as MainPageViewModel).Init();

            // Waits a quarter second after Init before building the tab views.
            await Task.Delay(250);

            var header = new Header();
            var menu = new Menu();
            var carousel = new Carousel();

            // Set row alignment
            Grid.SetRow(menu, 2);
            Grid.SetRow(header, 0);
            Grid.SetRow(carousel, 1);

            // Add to Tabs
            Tabs.Children.Add(header);
            Tabs.Children.Add(carousel);
            Tabs.Children.Add(menu);

            // Set carousel
            carousel.SetViews();

            // Set Error and Loading
            Main.Children.Add(new Error());
            Main.Children.Add(new Loading());
        }
    }
}
