/*
 * Drives the first-time user flow: InitializeFTUE reads the completion flag and the stored FTUE
 * step, hides the tab bar and pushes the page that fits that step, then sends the matching
 * MessagingCenter event. The step is saved through UserProfileService and read back from its
 * CurrentSettings; ShowFirstJoinGuide and CompleteFTUE move it forward. For new users the
 * limited-edition page is tried first through IntializeNFTFTUE, which calls back into
 * InitializeFTUE when collectibles are off, and the IsNFTFTUE flag keeps that detour from
 * repeating.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Talvoto.BeatMyTeam.API.DTOs.Enums;
using Talvoto.BeatMyTeam.XF.Enums;
using Talvoto.BeatMyTeam.XF.Events;
using Talvoto.BeatMyTeam.XF.Helpers;
using Talvoto.BeatMyTeam.XF.Services.MetricTriggers;
using Talvoto.BeatMyTeam.XF.ViewModels;
using Talvoto.BeatMyTeam.XF.Views;
using Settings = Talvoto.BeatMyTeam.XF.Helpers.Settings;
using Talvoto.BeatMyTeam.XF.Views.Components.NTF;
using Talvoto.BeatMyTeam.XF.Views.FTUE;
using Talvoto.BeatMyTeam.XF.Views.Popups;
using Talvoto.BeatMyTeam.XF.Views.Shared;
using Prism;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Services
{
    public class FTUEViewService : IFTUEViewService
    {
        /// <summary>
        /// Set on the first New or FavoriteCompetition pass, so the limited-edition route is taken
        /// once per service instance and later passes go to FTUEMain.
        /// </summary>
        private bool IsNFTFTUE = false;
        private readonly ITelemetryService _telemetryService;
        private readonly UserProfileService _userProfileService;
        private readonly BMTNavigationService _navigationService;

        private CollectiblesViewModel _collectiblesViewModel
        {
            get
            {
                // Resolved from the Prism container on every read, so the two uses in
                // IntializeNFTFTUE each resolve separately.
                return PrismApplicationBase.Current.Container.Resolve(typeof(CollectiblesViewModel)) as CollectiblesViewModel;
            }
        }


        public async Task FTUEGuideSet()
        {
            // Polls every 50 ms until the navigation service reports it can navigate; there is no
            // timeout, so this waits for as long as IsNavigate stays false.
            while (!_navigationService.IsNavigate)
                await Task.Delay(50);

            await _navigationService.Navigate(new GuideFlow(), PageType.Page, null, true);
        }

        public async Task InitializeFTUE()
        {
            try
            {
                if (!Settings.UserInfo.FtueCompleted)
                {
                    // Tabs stay hidden for every unfinished step; only the default branch shows
                    // them again.
                    _navigationService.Tabs.IsVisible = false;
                    switch (_userProfileService.CurrentSettings.FTUEStep)
                    {
                        case FTUESteps.New:
                        case FTUESteps.FavoriteCompetition:
                            // Trace for a new user with collectibles off: IsNFTFTUE becomes true,
                            // IntializeNFTFTUE calls InitializeFTUE again, which now skips this
                            // block, pushes FTUEMain, backs out of LimitedEdition and sends
                            // FTUESetInit. With collectibles on, only the LimitedEdition page is
                            // pushed.
                            if (!IsNFTFTUE)
                            {
                                IsNFTFTUE = true;
                                await IntializeNFTFTUE();
                                break;
                            }
                            await _navigationService.Navigate(new Views.FTUEMain(), PageType.Page, null, false);
                            await _navigationService.BackNavigate("LimitedEdition");
                            MessagingCenter.Send<object>(this, MessagingEvents.FTUESetInit);
                            break;
                        case FTUESteps.OpenStarterPack:
                            await FTUEGuideSet();
                            break;
                        case FTUESteps.AutoSelect:
                        case FTUESteps.JoinFirstTraining:
                        case FTUESteps.BuyFirstContestPack:
                            // For the three training steps the deck training page goes on first
                            // and the workflow page on top of it, each followed by its own
                            // message.
                            await _navigationService.Navigate(new DeckTraining(), PageType.Page);
                            MessagingCenter.Send<object>(this, MessagingEvents.GetFirstTraining);
                            await _navigationService.Navigate(new FTUEWorkFlow(), PageType.Page, null, true);
                            MessagingCenter.Send<object>(this, MessagingEvents.SetFTUEWorkFlow);
                            break;
                        default:
                            _navigationService.Tabs.IsVisible = true;
                            break;
                    }

                    return;
                }
                else
                {
                    // FTUE is marked done but no favourite competition is stored, so the step is
                    // reset to New and FTUEMain is shown while the tabs stay hidden.
                    if (!Settings.UserInfo.FavoriteCompetitionId.HasValue)
                    {
                        await _userProfileService.SaveSettings(ftueStep: FTUESteps.New);
                        await _navigationService.Navigate(new Views.FTUEMain(), PageType.Page, null, false);
                        MessagingCenter.Send<object>(this, MessagingEvents.FTUESetInit);
                        return;
                    }
                    else
                    {
                        _navigationService.Tabs.IsVisible = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures in any branch are logged and swallowed, and the tab bar may stay hidden
                // if the failure came after it was hidden.
                _telemetryService.TrackException(ex);
            }
        }

        public async Task CompleteFTUE()
        {
            // Clears the status in memory before saving the Completed step; an exception from
            // SaveSettings reaches the caller.
            Settings.UserInfo.FtueStatus = FtueStatus.None;
            await _userProfileService.SaveSettings(ftueStep: FTUESteps.Completed);
        }

        public async Task IntializeNFTFTUE()
        {
            if (_collectiblesViewModel != null && _collectiblesViewModel.IsCollectiblesEnabled)
            {
                // The LimitedEdition page gets the container's MainViewModel as its binding
                // context.
                await _navigationService.Navigate(new LimitedEdition() { BindingContext = PrismApplicationBase.Current.Container.Resolve(typeof(MainViewModel)) as MainViewModel }, PageType.Page, null, false);
            }
            else
            {
                await InitializeFTUE();
            }
        }

        public async Task ShowFirstJoinGuide()
        {
            // Saving JoinFirstTraining first means a later InitializeFTUE sends this user to the
            // training pages.
            await _userProfileService.SaveSettings(ftueStep: FTUESteps.JoinFirstTraining);
            await _navigationService.Navigate(new FTUEWorkFlow(), PageType.Page, new List<string>(new string[] { nameof(GuideFlow) }), true);
            MessagingCenter.Send<object>(this, MessagingEvents.SetFTUEWorkFlow);
        }

        public FTUEViewService(UserProfileService userProfileService,
                BMTNavigationService navigationService, ITelemetryService telemetryService)
        {
            _telemetryService = telemetryService;
            _navigationService = navigationService;
            _userProfileService = userProfileService;
        }
    }
}
