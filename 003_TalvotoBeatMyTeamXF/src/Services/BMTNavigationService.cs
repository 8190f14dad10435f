/*
 * Runs in-app navigation by stacking views as children of one Grid on the main page. The last
 * child is the view on screen, and the views below it stay in the grid. Two MessagingCenter
 * messages drive start-up: they find the main page's grids, play the splash, set up the tabs and
 * run app initialization. Navigate can wrap a view in a CustomPopup, adds and animates it through
 * Show, and then removes any listed views; BackNavigate finds a view through GetView and takes it
 * away through Close. Both report page changes to the page-tracking service, and they share the
 * IsNavigate flag, so only one transition runs at a time.
 */
using Talvoto.BeatMyTeam.XF.Enums;
using Talvoto.BeatMyTeam.XF.Enumerations;
using Talvoto.BeatMyTeam.XF.Events;
using Talvoto.BeatMyTeam.XF.Helpers;
using Talvoto.BeatMyTeam.XF.Interfaces;
using Talvoto.BeatMyTeam.XF.ViewModels;
using Talvoto.BeatMyTeam.XF.Views;
using Prism;
using Prism.Ioc;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Services
{
    public class BMTNavigationService
    {
        private readonly ITelemetryService _telemetryService;
        private readonly IPageTrackingService _pageTrackingService;
        public Grid Tabs { get; set; }
        /// <summary>
        /// Acts as a lock. Navigate and BackNavigate run only while it is true and clear it while
        /// they work, so a call made in the meantime is dropped, not queued.
        /// </summary>
        public bool IsNavigate { get; set; }
        /// <summary>
        /// Stack of shown views, with the top view as the last child. It stays null until SetItems
        /// has run, so navigation needs start-up to be done first.
        /// </summary>
        public Grid Parent { get; private set; }
        public Grid Content { get; private set; }
        /// <summary>
        /// Type name of the view on top. Navigate uses it to ignore a request for the view that is
        /// already shown.
        /// </summary>
        public string _lastView { get; private set; }
        public bool IsWebGame { get; internal set; }
        /// <summary>
        /// View model of the top view, or of the inner view when the top is a popup.
        /// </summary>
        public object CurrentBindingContext { get; private set; }

        private readonly ApplicationInitializationService _appInitialization;

        /// <summary>
        /// Handles SetNavigationService. It unsubscribes, so later messages of that kind are
        /// ignored, and it starts up only while Parent hasn't been found.
        /// </summary>
        private async Task Set()
        {
            MessagingCenter.Unsubscribe<object>(this, MessagingEvents.SetNavigationService);
            if (Parent == null)
            {
                await InitData();
            }
        }

        private async Task SetItems(MainPage mainPage)
        {
            // Content is the page's root Grid; Tabs and Parent are found by the names given in the
            // page's markup.
            Content = mainPage.Content as Grid;
            Tabs = mainPage.FindByName<Grid>("Tabs");
            Parent = mainPage.FindByName<Grid>("Parent");

            var splash = Content.FindByName<Views.Splash>("splash");
            await splash.AnimateProgress();

            await mainPage.SetTabs();

            // Registers Main as the first tracked page. With isMainPage true, the tracker drops
            // its current top page first, so a second start-up replaces it instead of stacking.
            _pageTrackingService.OnNavigate(ViewEnumeration.Main.Name, true);
        }
        /// <summary>
        /// resetCacheData is null on the first start-up and true when InitializeApplication
        /// arrives. The FTUE set-up, the splash animation and the start-up parameters run only when
        /// initialization returns a result, and they run in that order.
        /// </summary>
        private async Task InitData(bool? resetCacheData = null)
        {
            await SetItems(Application.Current.MainPage as MainPage);
            var initResult = await _appInitialization.InitializeAsync(resetCacheData);

            if (initResult != null)
            {
                await (PrismApplicationBase.Current.Container.Resolve(typeof(IFTUEViewService)) as IFTUEViewService).InitializeFTUE();
                var splash = Content.FindByName<Splash>("splash");
                await splash.AnimateSplash();
                if (initResult.InitializationParameters != null)
                {
                    await _appInitialization.InitializeFromParameters(initResult.InitializationParameters);
                }
            }
        }


        /// <summary>
        /// With no name, it picks the top view and makes the one beneath it visible; when only the
        /// root child is left it returns null. With a name, it scans from the bottom and returns
        /// the first child whose full type name contains that name, matching a popup by its second
        /// child. Example: "Inventory" matches a child of type ...Views.Inventory, or a popup whose
        /// second child is of that type.
        /// </summary>
        private View GetView(string name)
        {
            if (String.IsNullOrEmpty(name))
            {
                if (Parent.Children.Count == 1)
                {
                    IsNavigate = true;
                    return null;
                }

                IsNavigate = false;
                // The view beneath is shown before the top view animates away, so no gap appears.
                Parent.Children[Parent.Children.Count - 2].IsVisible = true;
                return Parent.Children.Last();
            }

            for (int i = 0; i < Parent.Children.Count; i++)
            {
                var View = Parent.Children[i];

                if (View.GetType() == typeof(CustomPopup))
                {
                    if ((View as CustomPopup).Children[1].GetType().ToString().Contains(name))
                    {
                        return View;
                    }
                }

                if (View.GetType().ToString().Contains(name))
                {
                    return View;
                }
            }

            return null;
        }

        /// <summary>
        /// Subscribes the view's model, adds the view on top and animates it in. The short delay
        /// lets the layout take in the new child before the animation starts.
        /// </summary>
        private async Task Show(View view, bool isBack = false)
        {
            CurrentBindingContext = view.BindingContext;
            (view.BindingContext as ViewModelBase)?.Subscribe();

            Parent.Children.Add(view);
            await Task.Delay(50);

            // A popup's CurrentBindingContext becomes its inner view's. The popup fades in while
            // the inner view fades and scales, and the view beneath it stays visible.
            if (view.GetType() == typeof(CustomPopup))
            {
                var child = (view as CustomPopup).Children[1];
                var viewModel = child.BindingContext as ViewModelBase;
                CurrentBindingContext = child.BindingContext;
                viewModel?.Subscribe();

                await view?.FadeTo(1, 250, Easing.SpringOut);
                child?.FadeTo(1, 250, Easing.SpringOut);
                child?.ScaleTo(1, 250, Easing.SpringOut);
            }
            else
            {
                view.Scale = 0.8;
                // Fade and scale run together; only the scale is awaited.
                view?.FadeTo(1, 500);

                await view.ScaleTo(1, 500, Easing.SpringOut);

                // Hides the view just below the new top, unless isBack is set, which leaves it
                // shown.
                Parent.Children[Parent.Children.IndexOf(Parent.Children.Last()) - 1].IsVisible = isBack;
            }
        }

        /// <summary>
        /// Shows the view beneath, animates the given view out, removes it from Parent, releases
        /// its view models and pops the tracker. In the popup branch, the inner view slides up by
        /// an offset based on screen width, and then the whole popup fades.
        /// </summary>
        private async Task Close(View view)
        {
            if (view.GetType() == typeof(CustomPopup))
            {
                var content = view as Grid;
                var mainView = content.Children[1];

                mainView?.FadeTo(0.5, 250, Easing.CubicOut);
                Xamarin.Forms.DependencyService.Get<IAudio>().PlaySound(Sounds.Woosh);
                var elementBeforeToGo = Parent.Children[Parent.Children.IndexOf(Parent.Children.Last()) - 1];
                elementBeforeToGo.IsVisible = true;

                await mainView?.TranslateTo(0, Converter.ToScreenWidth(-15), 250, Easing.CubicIn);
                await content.FadeTo(0, 100, Easing.CubicOut);

                if (mainView.BindingContext != null)
                {
                    (mainView.BindingContext as ViewModelBase)?.Unsubscribe();
                    mainView.BindingContext = null;
                }

                if (mainView is IDisposable) { (mainView as IDisposable).Dispose(); }
            }
            else
            {
                // The view beneath becomes current here, before the fade, so _lastView and
                // CurrentBindingContext already point at it.
                var elementBeforeToGo = Parent.Children[Parent.Children.IndexOf(Parent.Children.Last()) - 1];

                elementBeforeToGo.IsVisible = true;
                _lastView = elementBeforeToGo.GetType().Name;
                CurrentBindingContext = elementBeforeToGo.BindingContext;

                await view?.FadeTo(0.5, 250, Easing.CubicIn);
                if (view is IDisposable) { (view as IDisposable).Dispose(); }
            }

            Parent.Children.Remove(view);

            // Waits after the removal before unsubscribing the view model.
            await Task.Delay(150);

            (view.BindingContext as ViewModelBase)?.Unsubscribe();
            view.BindingContext = null;
            // A popup's view model still sees the popup's name when it unsubscribes (the NFT claim
            // is cancelled by it); only then does the view beneath become the last view.
            if (view is CustomPopup) _lastView = Parent.Children.Last().GetType().Name;

            _pageTrackingService.OnBackNavigate();
        }

        /// <summary>
        /// A null or empty name closes the top view; any other name closes the matching view
        /// wherever it sits in the stack. Errors go to telemetry, and the flag is set back
        /// afterwards.
        /// </summary>
        public async Task BackNavigate(string name = null)
        {
            if (IsNavigate)
            {
                IsNavigate = false;
                try
                {
                    var view = GetView(name);

                    if (view != null)
                    {
                        await Close(view);
                    }
                }
                catch (Exception ex)
                {
                    _telemetryService.TrackException(ex);
                }
                IsNavigate = true;
            }
        }

        /// <summary>
        /// views holds the names of views to drop once the new view is on screen. Each one found
        /// pops one tracker entry before the new page is pushed. A view of the same type as
        /// _lastView is not shown again.
        /// </summary>
        public async Task Navigate(View view, PageType pageType = PageType.Page, List<string> views = null, bool isBack = false)
        {
            if (IsNavigate)
            {
                IsNavigate = false;
                try
                {
                    // The view starts transparent and shrunk, and Show animates it to full size.
                    view.Opacity = 0;
                    view.Scale = 0.8;

                    if (views != null)
                    {
                        foreach (var item in views)
                        {
                            var el = GetView(item);

                            if (el != null)
                            {
                                _pageTrackingService.OnBackNavigate();
                            }
                        }
                    }

                    if (_lastView == view.GetType().Name)
                    {
                        await Task.Delay(150);
                        IsNavigate = true;
                        return;
                    }


                    _lastView = view.GetType().Name;
                    _pageTrackingService.OnNavigate(view.GetType().Name, isMainPage: false);

                    if (pageType == PageType.Popup)
                    {
                        CustomPopup popup = new CustomPopup();
                        popup.Children.Add(view);

                        // Show adds the popup again; a layout holds a child only once, so that
                        // second add changes nothing.
                        Parent.Children.Add(popup);

                        await Show(popup);
                    }
                    else
                    {
                        await Show(view, isBack);
                    }

                    // Listed views are removed only after the new view is shown, so the stack is
                    // never empty on screen. For a popup, both the inner and the outer binding
                    // contexts are released.
                    if (views != null)
                    {
                        foreach (var item in views)
                        {
                            var el = GetView(item);

                            if (el != null)
                            {
                                if (el.GetType() == typeof(CustomPopup))
                                {
                                    var child = (el as Grid).Children[1];

                                    (child.BindingContext as ViewModelBase)?.Unsubscribe();
                                    child.BindingContext = null;
                                }

                                (el.BindingContext as ViewModelBase)?.Unsubscribe();
                                el.BindingContext = null;
                                Parent.Children.Remove(el);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    _telemetryService.TrackException(ex);
                }

                IsNavigate = true;
            }
        }

        public BMTNavigationService(ApplicationInitializationService appInitializatio, ITelemetryService telemetryService, IPageTrackingService pageTrackingService)
        {
            // Navigation is allowed from the start, and the two subscriptions start the service up
            // when the app sends its messages.
            IsNavigate = true;
            _telemetryService = telemetryService;
            _appInitialization = appInitializatio;
            _pageTrackingService = pageTrackingService;

            MessagingCenter.Subscribe<object>(this, MessagingEvents.SetNavigationService, async _ => await Set());
            MessagingCenter.Subscribe<object>(this, MessagingEvents.InitializeApplication, async _ => await InitData(true));
        }
    }
}
