/*
 * Shows another player's profile once a SetUserProfile message delivers a leaderboard row while
 * the view model is subscribed. Set fills the binding model in two stages: the row's id, name and
 * image at once, then server details, follower counts and the follow state taken from the local
 * friends cache. ToggleFollow reads that IsFollow flag to pick follow or unfollow and changes the
 * cache, the follower count and the flag only when the server call returns true. It then
 * broadcasts the profile id so other screens can react. CanExecute gates FollowCommand while a
 * request is running.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Talvoto.BeatMyTeam.Services.Interfaces;
using Talvoto.BeatMyTeam.XF.BindingModels;
using Talvoto.BeatMyTeam.XF.Events;
using Talvoto.BeatMyTeam.XF.Helpers;
using Talvoto.BeatMyTeam.XF.Models;
using Talvoto.BeatMyTeam.XF.Services;
using Talvoto.BeatMyTeam.XF.Services.CachingServices;
using Prism.Commands;
using Xamarin.Forms;
using Settings = Talvoto.BeatMyTeam.XF.Helpers.Settings;

namespace Talvoto.BeatMyTeam.XF.ViewModels
{
    /// <summary>
    /// Another player's profile, opened from a leaderboard row, with follow and unfollow.
    /// </summary>
    public class LeaderboardProfileViewModel : ViewModelBase
    {
        private readonly IUserService _userService;
        private readonly IFriendsService _friendsService;
        private readonly ITelemetryService _telemetryService;
        private readonly BMTNavigationService _navigationService;
        /// <summary>
        /// Supplies the starting IsFollow value and is changed after each follow or unfollow the
        /// server accepts.
        /// </summary>
        private readonly IFriendsCachingService _friendsCachingService;
        private readonly ICompetitionsCachingService _competitionsCachingService;

        /// <summary>
        /// Everything the view binds; Set writes it, and ToggleFollow reads Id and IsFollow from
        /// it.
        /// </summary>
        public LeaderboardProfileBindingModel Model { get; }

        public DelegateCommand CloseTappedCommand { get; }
        public DelegateCommand FollowCommand { get; }

        public LeaderboardProfileViewModel(BMTNavigationService navigationService, IUserService userService, IFriendsService friendsService,
            ITelemetryService telemetryService, IFriendsCachingService friendsCachingService, ICompetitionsCachingService competitionsCachingService)
        {
            Model = new LeaderboardProfileBindingModel();
            _userService = userService;
            _friendsService = friendsService;
            _telemetryService = telemetryService;
            _navigationService = navigationService;
            _friendsCachingService = friendsCachingService;
            _competitionsCachingService = competitionsCachingService;

            // Not tied to CanExecute, so the profile can be closed while a follow request is still
            // running.
            CloseTappedCommand = new DelegateCommand(async () => await _navigationService.BackNavigate());
            // ObservesCanExecute enables the button from CanExecute, which ToggleFollow clears for
            // the whole request, so a double tap cannot send two requests.
            FollowCommand = new DelegateCommand(async () => await ToggleFollow()).ObservesCanExecute(() => CanExecute);
        }

        /// <summary>
        /// The row gives the id, name and image at once; the rest comes from the server, and
        /// InProgress stays true until it has.
        /// </summary>
        private async Task Set(DivisionLeaderboardItemBindingModel user)
        {
            Model.Id = user.UserId;
            Model.Name = user.UserName;
            // A row without an image falls back to the "nophoto" image name.
            Model.Image = user.UserImage ?? "nophoto";

            try
            {
                var details = await _userService.GetUserProfileDetailsAsync(user.UserId);

                // The division name comes from the league and division levels together, both
                // passed to DivisionConverter.
                Model.Division = new DivisionConverter().Get(details.LeagueLevel, details.DivisionLevel).Name;
                Model.GPScore = details.GPs;
                Model.Goals = details.Goals;
                Model.Medals = details.Medals;
                Model.Rank = details.Rank;
                Model.UserContestWins = details.ContestWins;
                Model.BattleWins = details.CardBattleWins;
                Model.Cards = details.PersonCards;
                Model.Joins = details.ContestJoins;
                // Coins and diamonds are turned into formatted strings, unlike the other counts,
                // which are assigned as they come.
                Model.Coins = Converter.ToFormattedString(details.Coins);
                Model.Diamonds = Converter.ToFormattedString(details.Diamonds);
                // Stays null when the player has no favourite competition id.
                Model.FavoriteCompetition = details.FavoriteCompetitionId.HasValue ? _competitionsCachingService.Get(details.FavoriteCompetitionId.Value) : null;

                // Two further server calls; only the sizes of the returned lists are kept.
                Model.Followers = (await _friendsService.GetFollowersAsync(user.UserId)).Count;
                Model.Following = (await _friendsService.GetFollowingAsync(user.UserId)).Count;
                // Follow state comes from the cache, not the server; a null cache gives false, so
                // the button offers to follow.
                Model.IsFollow = _friendsCachingService.CachedFollowingList?.Any(f => f.FollowedUserId == user.UserId) ?? false;

                // Set only after every call above has succeeded; on an exception the fields
                // already assigned keep their values.
                Model.InProgress = false;
            }
            catch (Exception e)
            {
                // Failures go to telemetry only; nothing is shown to the user.
                _telemetryService.TrackException(e);
            }
        }

        /// <summary>
        /// The cache of followed users is updated only when the server accepts the change; the
        /// friends boards (division leaderboard, contest) then reload.
        /// </summary>
        private async Task ToggleFollow()
        {
            CanExecute = false;

            try
            {
                if (Model.IsFollow)
                {
                    // Sends the current user's id and this profile's id; a false result leaves the
                    // cache, flag and count unchanged.
                    if (await _friendsService.UnFollow(Settings.UserInfo.Id, Model.Id))
                    {
                        await _friendsCachingService.RemoveFollowingCache(Model.Id);
                        Model.IsFollow = false;
                        // Adjusted locally instead of fetched again: 12 followers become 11 after
                        // a successful unfollow.
                        Model.Followers--;
                        // The id in the message lets other screens update for this user.
                        MessagingCenter.Send<object, long>(this, MessagingEvents.UnfollowedUser, Model.Id);
                    }
                }
                else if (await _friendsService.Follow(Settings.UserInfo.Id, Model.Id))
                {
                    await _friendsCachingService.AddToFollowingCache(Model.Id);
                    Model.IsFollow = true;
                    Model.Followers++;
                    MessagingCenter.Send<object, long>(this, MessagingEvents.FollowedUser, Model.Id);
                }
            }
            catch (Exception e)
            {
                _telemetryService.TrackException(e);
            }

            // Runs after success, refusal and exception alike, because the catch does not rethrow.
            CanExecute = true;
        }

        public override void Subscribe()
        {
            // Each message starts a new load; a later message overwrites the model fields set by
            // an earlier one.
            MessagingCenter.Subscribe<object, DivisionLeaderboardItemBindingModel>(this, MessagingEvents.SetUserProfile, async (s, o) => await Set(o));
        }

        public override void Unsubscribe()
        {
            MessagingCenter.Unsubscribe<object, DivisionLeaderboardItemBindingModel>(this, MessagingEvents.SetUserProfile);
        }
    }
}
