/*
 * Loads and shows several leaderboards for the signed-in user: division, friends, campaign, top
 * leaders by month, top scorers and hall of fame. It fetches entries from the leaderboard,
 * campaign and user services and maps each entry to a row binding model stored on Model. Init runs
 * the initial loaders at the same time, and it runs again whenever a SetFriendsLeaderboard or
 * SetDivisionLeaderboard message arrives while subscribed. The current user's row is found by
 * comparing each entry's UserId with the current profile's, and its position feeds index values on
 * Model. The IsLoading, IsHOF and IsTSOW flags on Model are shared between the popup navigation
 * methods and the Subscribe/Unsubscribe pair, and the loaders send caught exceptions to telemetry
 * instead of rethrowing them.
 */
using Talvoto.BeatMyTeam.API.DTOs.LeaderboardService.Enums;
using Talvoto.BeatMyTeam.Services.Interfaces;
using Talvoto.BeatMyTeam.Services.Services;
using Talvoto.BeatMyTeam.XF.BindingModels;
using Talvoto.BeatMyTeam.XF.Enums;
using Talvoto.BeatMyTeam.XF.Events;
using Talvoto.BeatMyTeam.XF.Helpers;
using Talvoto.BeatMyTeam.XF.Models;
using Talvoto.BeatMyTeam.XF.Services;
using Talvoto.BeatMyTeam.XF.Views.Components.DivisionLeaderboard;
using Prism;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.ViewModels
{
    /// <summary>
    /// Every view created here, including the popups, gets this instance as its BindingContext, so
    /// they all bind to the same Model and commands.
    /// </summary>
    public class DivisionLeaderboardViewModel : ViewModelBase
    {
        #region Fields

        private readonly IUserService _userService;
        /// <summary>
        /// Supplies CurrentProfile, whose UserId is passed to the leaderboard service requests and
        /// decides which row gets IsCurrentUser.
        /// </summary>
        private readonly UserProfileService _userProfileService;
        /// <summary>
        /// Receives the exceptions caught by the load and navigation methods, plus the explicit
        /// diagnostics that SetTopLeaderboard raises when a result is missing.
        /// </summary>
        private readonly ITelemetryService _telemetryService;
        private readonly ILeaderboardService _leaderboardService;
        private readonly ICampaignsService _campaignsService;
        /// <summary>
        /// Pushes the Top Scorer and Hall of Fame popups; the close command uses the same object
        /// through the constructor parameter.
        /// </summary>
        private readonly BMTNavigationService _navigationService;

        #endregion


        #region Properties

        /// <summary>
        /// Holds the state for every view bound to this view model; the loaders replace its
        /// collections wholesale, while the rename and avatar handlers edit existing rows in place.
        /// </summary>
        public DivisionLeaderboardBindingModel Model { get; }

        public DelegateCommand ShowLeaderboardInfoCommand { get; }

        public DelegateCommand ShowProgressionInfoCommand { get; }

        public DelegateCommand TopScorerCommand { get; }

        public DelegateCommand TiersCommand { get; set; }

        public DelegateCommand ProgressionCommand { get; }

        public DelegateCommand HallOfFameCommand { get; set; }

        public DelegateCommand NavigateNFTationalCommand { get; }

        public DelegateCommand CloseTappedCommand { get; set; }

        public DelegateCommand<object> UserCommand { get; set; }

        #endregion

        #region WebService

        /// <summary>
        /// Starts the confetti and then runs six loaders at once with Task.WhenAll. Every loader
        /// except SetView wraps its body in try/catch, so one failed request does not stop the
        /// others from filling their lists. Once all have finished, SetTopLeaderBoard is called on
        /// whichever leaderboard object Model holds.
        /// </summary>
        private async Task Init()
        {
            try
            {
                Model.ConfettiAnimation.Play();
                await Task.WhenAll(new List<Task>
                {
                    SetView(),
                    SetRank(),
                    SetDivisionLeaderboard(),
                    SetFriendsLeaderboard(),
                    SetCampaignLeaderboard(),
                    SetTopLeaderboard()
                });
                // With LeaderBoard null, the campaign leaderboard is used; if that is also null,
                // the call throws and the outer catch reports it.
                if (Model.LeaderBoard == null)
                    Model.LeaderboardCampaigns.SetTopLeaderBoard();
                else
                    Model.LeaderBoard?.SetTopLeaderBoard();

            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(ex);
            }
        }

        /// <summary>
        /// Does anything only when the IsCampaigns setting is on; otherwise the NFTational fields
        /// keep their previous values. The campaign request takes no user id, so the current user
        /// is found only by matching UserId in the returned entries.
        /// </summary>
        private async Task SetCampaignLeaderboard()
        {
            try
            {
                if (Helpers.Settings.IsCampaigns)
                {
                    var userProfile = _userProfileService.CurrentProfile;
                    var leaderboard = await _campaignsService.GetCampaignsLeaderboard();

                    var allLeaderboardItems = new List<DivisionLeaderboardItemBindingModel>();

                    // A null leaderboard or an empty entry list leaves the row list empty, so
                    // NFTationalLeaderboardItems is still replaced, with an empty collection. An
                    // entry without an image URL gets the "nophoto" image name.
                    if (leaderboard != null && leaderboard.LeaderboardEntry.Any())
                        foreach (var item in leaderboard.LeaderboardEntry)
                            allLeaderboardItems.Add(new DivisionLeaderboardItemBindingModel
                            {
                                UserName = item.UserName,
                                UserImage = string.IsNullOrEmpty(item.ImageUrl) ? "nophoto" : item.ImageUrl,
                                UserGPs = item.Value,
                                UserRank = (int)item.Rank,
                                IsCurrentUser = userProfile.UserId == item.UserId,
                                UserId = item.UserId,

                                BronzeMedals = item.BronzeMedals,
                                SilverMedals = item.SilverMedals,
                                GoldMedals = item.GoldMedals,
                                Goals = item.Goals,
                                VirtualGoals = item.VirtualGoals,
                                IsLoading = false,
                                Movement = item.Movement
                            });

                    var currentUser = allLeaderboardItems.Where(l => l.IsCurrentUser).FirstOrDefault();

                    // This method only ever sets IsEligible to true; when the user is missing from
                    // the list, the flag keeps whatever value it had.
                    if (currentUser != null)
                    {
                        Model.IsEligible = true;
                        Model.NFTationalCurrentUser = currentUser;
                    }

                    var user = allLeaderboardItems.FirstOrDefault(u => u.IsCurrentUser);

                    // The stored index is the user's position minus 7. At position 10 it is 3, and
                    // at position 2 it is -5, so negative values occur for users near the top.
                    if (user != null)
                        Model.CurrentNFTationalIndex = allLeaderboardItems.IndexOf(user) - 7;

                    Model.NFTationalLeaderboardItems = new ObservableCollection<DivisionLeaderboardItemBindingModel>(allLeaderboardItems);
                }

            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(ex);
            }
        }

        /// <summary>
        /// Shows the rank cached in settings straight away, waits 150 ms and makes it visible. It
        /// then asks the service for the user's division rank and overwrites the text with the
        /// first returned entry's rank. SetDivisionLeaderboard also writes CurrentRank during the
        /// same Init, so whichever finishes last decides the shown value.
        /// </summary>
        private async Task SetRank()
        {
            try
            {
                Model.CurrentRank = $"{Helpers.Settings.UserRank}";

                await Task.Delay(150);

                Model.IsRankVisible = true;

                var userProfile = _userProfileService.CurrentProfile;

                var currentUser = await _leaderboardService.GetUserRankAsync(LeaderboardUpdateType.Division, 0, userProfile.UserId);

                if (currentUser.LeaderboardEntry != null)
                {
                    Model.IsRankVisible = true;
                    Model.CurrentRank = $"{currentUser.LeaderboardEntry.FirstOrDefault().Rank}";
                }
            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(ex);
            }
        }

        /// <summary>
        /// Builds the page's two content views on the UI thread through BeginInvokeOnMainThread.
        /// The method contains no await, so its task completes as soon as the work is queued,
        /// before Views is actually assigned.
        /// </summary>
        private async Task SetView()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                var parentView = Model;


                // This reads IsCampaignsActive, whereas SetCampaignLeaderboard reads IsCampaigns;
                // the two settings are checked independently.
                if (Helpers.Settings.IsCampaignsActive)
                {

                    var campaignViews = new ObservableCollection<ContentView>();

                   
                    // Both branches pair a leaderboard view with Tiers; only the first view
                    // differs.
                    campaignViews.Add(new LeaderboardCampaigns { BindingContext = this });
                    campaignViews.Add(new Tiers { BindingContext = this });

                    parentView.Views = campaignViews;
                }
                else
                {
                    var views = new ObservableCollection<ContentView>();

                    views.Add(new Leaderboard { BindingContext = this });
                    views.Add(new Tiers { BindingContext = this });

                    parentView.Views = views;
                }

            });

        }

        /// <summary>
        /// Maps a zero-based position in one month's top list to a cup image name. With four
        /// entries, the counter gives 0, 1, 2 and 3, so the fourth row gets an empty icon name.
        /// </summary>
        private string GetCupIcon(int index)
        {
            switch (index)
            {
                case 0:
                    return "gold_cup";

                case 1:
                    return "silver_cup";

                case 2:
                    return "bronze_cup";

                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Sets IsTSOW before loading so the lifetime events raised by the popup leave the message
        /// subscriptions alone. If a load is already running, GetTopScorerLeaderboard returns at
        /// once and the popup still opens with the rows already on Model. On failure IsLoading is
        /// reset here as well, because the failed load leaves it true.
        /// </summary>
        private async Task NavigateTopScorer()
        {
            Model.IsTSOW = true;
            try
            {
                await GetTopScorerLeaderboard();
                await _navigationService.Navigate(new TopScorer { BindingContext = this }, PageType.Popup);
            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(ex);
                Model.IsLoading = false;
                Model.IsTSOW = false;
            }
        }

        /// <summary>
        /// Ignores taps while IsLoading is set. IsHOF is raised before the fetch, and the fetch
        /// also opens the popup. IsLoading is cleared after the try/catch, so it resets on success
        /// and failure alike, while IsHOF is cleared here only on failure and otherwise waits for
        /// Unsubscribe.
        /// </summary>
        private async Task NavigateHallOfFame()
        {

            if (Model.IsLoading)
                return;

            Model.IsLoading = true;
            Model.IsHOF = true;

            try
            {
                await GetHallofFameLeaderboard();
            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(ex);
                Model.IsHOF = false;
            }

            Model.IsLoading = false;

        }

        /// <summary>
        /// Fetches the Friends leaderboard for the DivisionId stored in settings, records the
        /// current user's row and index, and replaces FriendsLeaderboardItems with new row objects.
        /// During Init it runs alongside SetDivisionLeaderboard, which replaces Settings.UserInfo,
        /// so it uses whichever UserInfo is stored when it reads it.
        /// </summary>
        private async Task SetFriendsLeaderboard()
        {
            try
            {
                var userProfile = _userProfileService.CurrentProfile;

                var leaderboard = await _leaderboardService.Get(LeaderboardUpdateType.Friends, Helpers.Settings.UserInfo.DivisionId, userProfile.UserId, 30);

                var allLeaderboardItems = new List<DivisionLeaderboardItemBindingModel>();

                if (leaderboard != null && leaderboard.LeaderboardEntry.Any())
                    foreach (var item in leaderboard.LeaderboardEntry)
                        allLeaderboardItems.Add(new DivisionLeaderboardItemBindingModel
                        {
                            UserName = item.UserName,
                            UserImage = string.IsNullOrEmpty(item.ImageUrl) ? "nophoto" : item.ImageUrl,
                            UserGPs = item.Value,
                            UserRank = (int)item.Rank,
                            IsCurrentUser = userProfile.UserId == item.UserId,
                            UserId = item.UserId,

                            BronzeMedals = item.BronzeMedals,
                            SilverMedals = item.SilverMedals,
                            GoldMedals = item.GoldMedals,
                            Goals = item.Goals,
                            VirtualGoals = item.VirtualGoals,
                            IsLoading = false,
                            Movement = item.Movement,

                        });

                var currentUser = allLeaderboardItems.Where(l => l.IsCurrentUser).FirstOrDefault();

                // When the user is not in the list, FriendsCurrentUser keeps its previous row.
                if (currentUser != null)
                    Model.FriendsCurrentUser = currentUser;

                var user = allLeaderboardItems.FirstOrDefault(u => u.IsCurrentUser);

                // Same minus-7 offset as the other lists: position 7 gives 0.
                if (user != null)
                    Model.CurrentFriendIndex = allLeaderboardItems.IndexOf(user) - 7;

                Model.FriendsLeaderboardItems = new ObservableCollection<DivisionLeaderboardItemBindingModel>(allLeaderboardItems);


            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(ex);
            }
        }

        /// <summary>
        /// Renames the current user's row in the division and friends lists in place. Rows are
        /// matched on Settings.UserInfo.Id rather than on the profile's UserId, and only the first
        /// match in each list changes. The method contains no await and finishes synchronously.
        /// </summary>
        private async Task UpdateUserName(string name)
        {
            var div = Model.DivisionLeaderboardItems.FirstOrDefault(lp => lp.UserId == Helpers.Settings.UserInfo.Id);
            if (div != null)
                div.UserName = name;

            var friend = Model.FriendsLeaderboardItems.FirstOrDefault(lp => lp.UserId == Helpers.Settings.UserInfo.Id);
            if (friend != null)
                friend.UserName = name;
        }

        /// <summary>
        /// Refreshes Settings.UserInfo from the user service first, because its DivisionId selects
        /// the division to load. A null response or entry list throws inside the try and goes to
        /// telemetry, leaving the previous rows and rank in place.
        /// </summary>
        private async Task SetDivisionLeaderboard()
        {
            try
            {
                var userProfile = _userProfileService.CurrentProfile;

                Helpers.Settings.UserInfo = await _userService.GetInfo(userProfile.UserId);

                var leaderboard = await _leaderboardService.Get(LeaderboardUpdateType.Division, Helpers.Settings.UserInfo.DivisionId, userProfile.UserId, 30);

                var allLeaderboardItems = new List<DivisionLeaderboardItemBindingModel>();


                foreach (var item in leaderboard.LeaderboardEntry)
                    allLeaderboardItems.Add(new DivisionLeaderboardItemBindingModel
                    {
                        UserName = item.UserName,
                        UserImage = string.IsNullOrEmpty(item.ImageUrl) ? "nophoto" : item.ImageUrl,
                        UserGPs = item.Value,
                        UserRank = (int)item.Rank,
                        IsCurrentUser = userProfile.UserId == item.UserId,
                        UserId = item.UserId,

                        BronzeMedals = item.BronzeMedals,
                        SilverMedals = item.SilverMedals,
                        GoldMedals = item.GoldMedals,
                        Goals = item.Goals,
                        VirtualGoals = item.VirtualGoals,
                        IsLoading = false,
                        Movement = item.Movement,

                    });

                var currentUser = allLeaderboardItems.Where(l => l.IsCurrentUser).FirstOrDefault();

                if (currentUser != null)
                    Model.CurrentUser = currentUser;

                // The rows are published before the lookup below, so the index and scroll target
                // refer to objects in the bound collection.
                Model.DivisionLeaderboardItems = new ObservableCollection<DivisionLeaderboardItemBindingModel>(allLeaderboardItems);


                var user = Model.DivisionLeaderboardItems.FirstOrDefault(u => u.IsCurrentUser);

                if (user != null)
                {
                    // Besides the rank text, this takes the arrow from the row's RankMovement and
                    // scrolls LeaderBoardScroll to centre the user with animation. A user at
                    // position 12 gives CurrentDivisionIndex 5.
                    Model.CurrentRank = $"{user.UserRank}";
                    Model.CurrentArrow = user.RankMovement;
                    Model.CurrentDivisionIndex = Model.DivisionLeaderboardItems.IndexOf(user) - 7;
                    Model.LeaderBoardScroll.ScrollTo(user, null, ScrollToPosition.Center, true);
                }


            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(ex);
            }
        }

        /// <summary>
        /// Requests the TopLeaders list and splits its entries by their Month field into the
        /// current UTC month and the month before. The previous month comes from
        /// AddMonths(-1).Month, so in January it matches entries with month 12; only the month
        /// number is compared, not the year. Each split numbers its cups with its own counter
        /// starting at 0.
        /// </summary>
        private async Task SetTopLeaderboard()
        {
            try
            {
                var userProfile = _userProfileService.CurrentProfile;

                var leaderboard = await _leaderboardService.Get(LeaderboardUpdateType.TopLeaders, Helpers.Settings.UserInfo.DivisionId, userProfile.UserId, 3);
                if (leaderboard != null)
                {
                    var allPrevMonthItems = new List<DivisionLeaderboardItemBindingModel>();
                    var allLeaderboardItems = new List<DivisionLeaderboardItemBindingModel>();

                    // Entries whose Month is neither of the two months appear in neither list.
                    var currentMonth = leaderboard.LeaderboardEntry.Where(l => l.Month == DateTime.UtcNow.Month);
                    if (currentMonth != null)
                    {
                        int i = 0;
                        foreach (var item in currentMonth)
                            allLeaderboardItems.Add(new DivisionLeaderboardItemBindingModel
                            {
                                UserName = item.UserName,
                                UserImage = string.IsNullOrEmpty(item.ImageUrl) ? "nophoto" : item.ImageUrl,
                                UserGPs = item.Value,
                                UserRank = (int)item.Rank,
                                IsCurrentUser = userProfile.UserId == item.UserId,
                                UserId = item.UserId,

                                BronzeMedals = item.BronzeMedals,
                                SilverMedals = item.SilverMedals,
                                GoldMedals = item.GoldMedals,
                                Goals = item.Goals,
                                VirtualGoals = item.VirtualGoals,
                                IsLoading = false,
                                Movement = item.Movement,
                                Reward = item.PrizeDescription,
                                CupIcon = GetCupIcon(i++)

                            });

                        Model.TopCurrentMonthLeaderboardItems = new ObservableCollection<DivisionLeaderboardItemBindingModel>(allLeaderboardItems);
                    }
                    else
                    {
                        _telemetryService.TrackException(new Exception($"currentMonth is null for SetTopLeaderboard userId : {Helpers.Settings.UserInfo.Id}"));
                    }

                    var prevMonth = leaderboard.LeaderboardEntry.Where(l => l.Month == DateTime.UtcNow.AddMonths(-1).Month);
                    if (prevMonth != null)
                    {
                        int i = 0;
                        foreach (var item in prevMonth)
                            allPrevMonthItems.Add(new DivisionLeaderboardItemBindingModel
                            {
                                UserName = item.UserName,
                                UserImage = string.IsNullOrEmpty(item.ImageUrl) ? "nophoto" : item.ImageUrl,
                                UserGPs = item.Value,
                                UserRank = (int)item.Rank,
                                IsCurrentUser = userProfile.UserId == item.UserId,
                                UserId = item.UserId,

                                BronzeMedals = item.BronzeMedals,
                                SilverMedals = item.SilverMedals,
                                GoldMedals = item.GoldMedals,
                                Goals = item.Goals,
                                VirtualGoals = item.VirtualGoals,
                                IsLoading = false,
                                Movement = item.Movement,
                                Reward = item.PrizeDescription,
                                CupIcon = GetCupIcon(i++)
                            });

                        Model.TopPrevMonthLeaderboardItems = new ObservableCollection<DivisionLeaderboardItemBindingModel>(allPrevMonthItems);

                    }
                    else
                    {
                        _telemetryService.TrackException(new Exception($"prevMonth is null for SetTopLeaderboard userId : {Helpers.Settings.UserInfo.Id}"));
                    }

                    Model.TopCurrentMonthLeaderboardItems = new ObservableCollection<DivisionLeaderboardItemBindingModel>(allLeaderboardItems);
                    // Only the current month's entries are checked: the flag is true when any of
                    // them has a PrizeId.
                    Model.IsAnyPrize = currentMonth.Where(p => p.PrizeId.HasValue).Any();
                }
                else
                {
                    _telemetryService.TrackException(new Exception($"leaderboard is null for SetTopLeaderboard() userId : {Helpers.Settings.UserInfo.Id}"));
                }
            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(ex);
            }
        }

        /// <summary>
        /// Resolves ServiceConfiguration from the Prism container at call time and opens its
        /// NFTational URL with the Xamarin.Essentials Browser. A failed resolve or open is reported
        /// to telemetry.
        /// </summary>
        private async Task NavigateNFTational()
        {
            try
            {
                var serviceConfiguration = (Prism.PrismApplicationBase.Current.Container.Resolve(typeof(ServiceConfiguration)) as ServiceConfiguration);

                await Browser.OpenAsync(serviceConfiguration.NFTationalUrl);

            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(ex);
            }
        }

        /// <summary>
        /// Uses the same lookup as UpdateUserName but changes the avatar in four lists: division,
        /// friends, and both top-month lists. It runs synchronously, as it contains no await.
        /// </summary>
        private async Task UpdateUserImage(string image)
        {
            var div = Model.DivisionLeaderboardItems.FirstOrDefault(lp => lp.UserId == Helpers.Settings.UserInfo.Id);
            if (div != null)
                div.UserImage = image;

            var friend = Model.FriendsLeaderboardItems.FirstOrDefault(lp => lp.UserId == Helpers.Settings.UserInfo.Id);
            if (friend != null)
                friend.UserImage = image;

            var curr = Model.TopCurrentMonthLeaderboardItems.FirstOrDefault(lp => lp.UserId == Helpers.Settings.UserInfo.Id);
            if (curr != null)
                curr.UserImage = image;

            var prev = Model.TopPrevMonthLeaderboardItems.FirstOrDefault(lp => lp.UserId == Helpers.Settings.UserInfo.Id);
            if (prev != null)
                prev.UserImage = image;
        }

        /// <summary>
        /// The followed user's id is not used; the whole friends leaderboard is reloaded instead.
        /// </summary>
        private async Task FollowedUser(long userId)
        {
            await SetFriendsLeaderboard();
        }
        /// <summary>
        /// Loads the TopScorers list for the stored DivisionId and replaces
        /// TopScorerLeaderboardItems. It has no try/catch, so request failures reach
        /// NavigateTopScorer.
        /// </summary>
        private async Task GetTopScorerLeaderboard()
        {

            // IsLoading works as a guard against running this twice at once. A second tap while a
            // load is in progress returns without doing anything. The flag is cleared at the end
            // of a run that completes, or by the caller when the run fails.
            if (Model.IsLoading)
                return;

            Model.IsLoading = true;

            var userProfile = _userProfileService.CurrentProfile;

            var leaderboard = await _leaderboardService.Get(LeaderboardUpdateType.TopScorers, Helpers.Settings.UserInfo.DivisionId, userProfile.UserId, 30);

            var allLeaderboardItems = new List<DivisionLeaderboardItemBindingModel>();

            if (leaderboard != null && leaderboard.LeaderboardEntry.Any())
                foreach (var item in leaderboard.LeaderboardEntry)
                    allLeaderboardItems.Add(new DivisionLeaderboardItemBindingModel
                    {
                        UserName = item.UserName,
                        UserImage = string.IsNullOrEmpty(item.ImageUrl) ? "nophoto" : item.ImageUrl,
                        UserGPs = item.Value,
                        UserRank = (int)item.Rank,
                        IsCurrentUser = userProfile.UserId == item.UserId,
                        UserId = item.UserId,

                        BronzeMedals = item.BronzeMedals,
                        SilverMedals = item.SilverMedals,
                        GoldMedals = item.GoldMedals,
                        Goals = item.Goals,
                        VirtualGoals = item.VirtualGoals,
                        IsLoading = false,
                        Movement = item.Movement,

                    });

            Model.TopScorerLeaderboardItems = new ObservableCollection<DivisionLeaderboardItemBindingModel>(allLeaderboardItems);
            Model.IsLoading = false;
        }

        /// <summary>
        /// Loads the HallOfFame list, replaces HallofameLeaderboardItems and then opens the
        /// HallofFame popup itself, so the popup appears only after its rows are set. It relies on
        /// NavigateHallOfFame for the IsLoading guard and for catching failures.
        /// </summary>
        private async Task GetHallofFameLeaderboard()
        {
            var userProfile = _userProfileService.CurrentProfile;

            var leaderboard = await _leaderboardService.Get(LeaderboardUpdateType.HallOfFame, Helpers.Settings.UserInfo.DivisionId, userProfile.UserId, 30);

            var allLeaderboardItems = new List<DivisionLeaderboardItemBindingModel>();

            if (leaderboard != null && leaderboard.LeaderboardEntry.Any())
                foreach (var item in leaderboard.LeaderboardEntry)
                    allLeaderboardItems.Add(new DivisionLeaderboardItemBindingModel
                    {
                        UserName = item.UserName,
                        UserImage = string.IsNullOrEmpty(item.ImageUrl) ? "nophoto" : item.ImageUrl,
                        UserGPs = item.Value,
                        UserRank = (int)item.Rank,
                        IsCurrentUser = userProfile.UserId == item.UserId,
                        UserId = item.UserId,

                        BronzeMedals = item.BronzeMedals,
                        SilverMedals = item.SilverMedals,
                        GoldMedals = item.GoldMedals,
                        Goals = item.Goals,
                        VirtualGoals = item.VirtualGoals,
                        IsLoading = false,
                        Movement = item.Movement,

                    });

            Model.HallofameLeaderboardItems = new ObservableCollection<DivisionLeaderboardItemBindingModel>(allLeaderboardItems);
            await _navigationService.Navigate(new HallofFame { BindingContext = this }, PageType.Popup);
        }
        /// <summary>
        /// As with a follow, the id is ignored and the friends leaderboard is rebuilt from a fresh
        /// request.
        /// </summary>
        private async Task UnfollowedUser(long userId)
        {
            await SetFriendsLeaderboard();
        }
        #endregion

        #region Lifetime

        public override void Subscribe()
        {


            // Opening the Top Scorer or Hall of Fame popup raises the page's lifetime events.
            // While either flag is set, this call returns at once, so the handlers already
            // registered are neither added again nor removed. The flags stay set for the
            // Unsubscribe raised when the popup closes, which clears them.
            if (Model.IsHOF || Model.IsTSOW)
            {
                return;
            }

            // Either of these two messages reruns the whole of Init, including the confetti and
            // all six loaders.
            MessagingCenter.Subscribe<object>(this, MessagingEvents.SetFriendsLeaderboard, async (s) =>
            {
                await Init();

            });

            MessagingCenter.Subscribe<object>(this, MessagingEvents.SetDivisionLeaderboard, async (s) =>
            {
                await Init();
            });

            // Follow and unfollow messages carry a long payload; Unsubscribe has to name the same
            // sender and payload types to remove these handlers.
            MessagingCenter.Subscribe<object, long>(this, MessagingEvents.FollowedUser, async (s, o) =>
            {
                await FollowedUser(o);
            });


            MessagingCenter.Subscribe<object, long>(this, MessagingEvents.UnfollowedUser, async (s, o) =>
            {
                await UnfollowedUser(o);
            });


            MessagingCenter.Subscribe<object, string>(this, MessagingEvents.UpdateAvatar, async (s, o) =>
            {
                await UpdateUserImage(o);
            });

            MessagingCenter.Subscribe<object, string>(this, MessagingEvents.UpdateUserName, async (s, o) =>
            {
                await UpdateUserName(o);
            });

        }

        /// <summary>
        /// With a popup flag set, this only clears the flags and keeps the handlers, so the popup's
        /// lifetime events do not detach the page. A later call with both flags clear removes all
        /// six subscriptions, each with the same type arguments used when it was registered.
        /// </summary>
        public override void Unsubscribe()
        {
            if (Model.IsHOF || Model.IsTSOW)
            {
                Model.IsHOF = false;
                Model.IsTSOW = false;
                return;
            }

            MessagingCenter.Unsubscribe<object, string>(this, MessagingEvents.UpdateAvatar);
            MessagingCenter.Unsubscribe<object, string>(this, MessagingEvents.UpdateUserName);
            MessagingCenter.Unsubscribe<object>(this, MessagingEvents.SetDivisionLeaderboard);
            MessagingCenter.Unsubscribe<object>(this, MessagingEvents.SetFriendsLeaderboard);

            MessagingCenter.Unsubscribe<object, long>(this, MessagingEvents.FollowedUser);


            MessagingCenter.Unsubscribe<object, long>(this, MessagingEvents.UnfollowedUser);

        }
        #endregion

        /// <summary>
        /// Creates Model and wires the commands; it starts no loading, which begins when a
        /// subscribed message triggers Init.
        /// </summary>
        public DivisionLeaderboardViewModel(
            BMTNavigationService navigationService,
            ILeaderboardService leaderboardService,
            IUserService userService,
            UserProfileService userProfileService,
            ITelemetryService telemetryService,
            ICampaignsService campaignsService)
        {
            Model = new DivisionLeaderboardBindingModel();

            _userService = userService;
            _navigationService = navigationService;
            _userProfileService = userProfileService;
            _telemetryService = telemetryService;
            _leaderboardService = leaderboardService;
            _campaignsService = campaignsService;


            ProgressionCommand = new DelegateCommand(() =>
            {
                // Only moves the indicator to position 1; nothing is loaded.
                Model.IndicatorPosition = 1;
            });

            TopScorerCommand = new DelegateCommand(async () =>
            {
                await NavigateTopScorer();
            });

            HallOfFameCommand = new DelegateCommand(async () =>
            {
                await NavigateHallOfFame();
            });

            NavigateNFTationalCommand = new DelegateCommand(async () =>
            {
                await NavigateNFTational();
            });

            // Uses the constructor parameter, the same object stored in _navigationService.
            CloseTappedCommand = new DelegateCommand(async () =>
            {
                await navigationService.BackNavigate();
            });

            ShowLeaderboardInfoCommand = new DelegateCommand(() =>
            {
                // Each tap flips the info panel's visibility, so a second tap hides it again.
                Model.IsInfoVisible = !Model.IsInfoVisible;
            });

            ShowProgressionInfoCommand = new DelegateCommand(() =>
            {
                // Works like the leaderboard info toggle but for the progression panel; the two
                // flags are independent.
                Model.IsProgressionInfoVisible = !Model.IsProgressionInfoVisible;
            });

        }
    }
}
