/*
 * Fills in and keeps up the current user's profile screen. A SetUserProfile message makes Set
 * gather data into Model from several sources: the stored user info, the current profile, profile
 * details from the user service, the favourite competition from the competitions cache, follow
 * counts from the friends cache and GPS leaderboard figures. Later messages patch single fields:
 * the follower count up or down, the avatar, the name and the favourite competition image.
 * Commands navigate back, toggle the info panel, copy the shortened user id and open the avatar,
 * name and favourite-competition popups; only the copy and favourite-competition commands observe
 * CanExecute.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Talvoto.BeatMyTeam.API.DTOs.LeaderboardService;
using Talvoto.BeatMyTeam.API.DTOs.LeaderboardService.Enums;
using Talvoto.BeatMyTeam.XF.BindingModels;
using Talvoto.BeatMyTeam.XF.Events;
using Talvoto.BeatMyTeam.XF.Helpers;
using Talvoto.BeatMyTeam.XF.Models;
using Talvoto.BeatMyTeam.XF.Services;
using Talvoto.BeatMyTeam.XF.Services.CachingServices;
using Talvoto.BeatMyTeam.XF.Views;
using Settings = Talvoto.BeatMyTeam.XF.Helpers.Settings;
using Prism.Commands;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.ViewModels
{
    public class UserProfileViewModel : ViewModelBase
    {
        #region Forwards

        private readonly Talvoto.BeatMyTeam.Services.Interfaces.IUserService _userService;
        private readonly UserProfileService _userProfileService;
        private readonly ITelemetryService _telemetryService;
        private readonly BMTNavigationService _navigationService;
        private readonly Talvoto.BeatMyTeam.Services.Interfaces.ILeaderboardService _leaderboardService;
        /// <summary>
        /// Its cached following and followers lists supply the starting counts, which the follow
        /// messages then adjust.
        /// </summary>
        private readonly IFriendsCachingService _friendsCachingService;
        private readonly ICompetitionsCachingService _competitionsCachingService;

        #endregion

        #region Properties

        public UserProfileBindingModel Model { get; }

        #endregion

        #region Commands

        public DelegateCommand ShowInfoCommand { get; }
        public DelegateCommand ChangeNameCommand { get; }
        public DelegateCommand AvatarViewCommand { get; }
        public DelegateCommand CloseTappedCommand { get; }
        public DelegateCommand UserIdTappedCommand { get; }
        public DelegateCommand ChangeFavCompetitionCommand { get; }
        public DelegateCommand NavigateChangeFavCompetitionCommand { get; }

        #endregion

        #region Events

        public override void Subscribe()
        {
            MessagingCenter.Subscribe<object>(this, MessagingEvents.SetUserProfile, async o => await Set());
            // The payload is ignored; each message moves the follower count by exactly one, with
            // no lower bound on the decrement.
            MessagingCenter.Subscribe<object, long>(this, MessagingEvents.FollowedByAUser, (s, o) =>
            {
                Model.Followers++;
            });
            MessagingCenter.Subscribe<object, long>(this, MessagingEvents.UnFollowedByAUser, (s, o) =>
            {
                Model.Followers--;
            });
            MessagingCenter.Subscribe<object, string>(this, MessagingEvents.UpdateAvatar, (sender, obj) =>
            {
                Model.UserImage = obj;
            });
            MessagingCenter.Subscribe<object, string>(this, MessagingEvents.UpdateUserName, (sender, obj) =>
            {
                Model.UserName = obj;
            });
            MessagingCenter.Subscribe<object, string>(this, MessagingEvents.ChangeFavoriteCompetitionImage, (s, o) =>
            {
                Model.FavoriteCompetitionImage = o;
            });
        }
        /// <summary>
        /// Each call repeats the type arguments of its matching subscription, since MessagingCenter
        /// removes a subscription only when the sender and argument types match.
        /// </summary>
        public override void Unsubscribe()
        {
            MessagingCenter.Unsubscribe<object>(this, MessagingEvents.SetUserProfile);
            MessagingCenter.Unsubscribe<object, string>(this, MessagingEvents.UpdateAvatar);
            MessagingCenter.Unsubscribe<object, long>(this, MessagingEvents.FollowedByAUser);
            MessagingCenter.Unsubscribe<object, string>(this, MessagingEvents.UpdateUserName);
            MessagingCenter.Unsubscribe<object, long>(this, MessagingEvents.UnFollowedByAUser);
            MessagingCenter.Unsubscribe<object, string>(this, MessagingEvents.ChangeFavoriteCompetitionImage);
        }
        /// <summary>
        /// Gathers every profile field in one pass. An exception anywhere is only tracked, so
        /// fields set before it keep their new values and the rest keep their old ones.
        /// </summary>
        private async Task Set()
        {
            try
            {
                var user = UserInfoModel.Get(Settings.UserInfo);
                var profile = _userProfileService.CurrentProfile;
                var profileDetails = await _userService.GetUserProfileDetailsAsync(Settings.UserInfo.Id);
                // competition is null when the favourite id is missing from the cache; the
                // favourite fields then keep their values.
                var competition = _competitionsCachingService.Get().FirstOrDefault(c => c.Id == Settings.UserInfo.FavoriteCompetitionId);

                Model.UserName = user.Name;
                Model.UserDivision = user.DivisionName;
                // A missing image falls back to the "nophoto" image name.
                Model.UserImage = user.Image ?? "nophoto";
                Model.FavoriteCompetitionId = competition?.Id ?? Model.FavoriteCompetitionId;
                Model.UserCards = profileDetails.PersonCards;
                Model.UserJoins = profileDetails.ContestJoins;
                Model.UserContestWins = profileDetails.ContestWins;
                Model.UserBattleWins = profileDetails.CardBattleWins;
                // The competition's area name, upper-cased, is the image value; with no cached
                // competition the previous image stays.
                Model.FavoriteCompetitionImage = competition?.Area.Name.ToUpper() ?? Model.FavoriteCompetitionImage;
                Model.Following = _friendsCachingService.CachedFollowingList.Count();
                Model.Followers = _friendsCachingService.CachedFollowersList.Count();
                // The shown id is the first 8 plus the last 8 characters of the application user
                // id, so a 36-character id becomes 16 characters. An id shorter than 8 characters
                // makes Substring throw, and the catch tracks it.
                Model.UserId = profile.ApplicationUserId.Substring(0, 8) + profile.ApplicationUserId.Substring(profile.ApplicationUserId.Length - 8);

                var leaderboard = await _leaderboardService.GetUserRankAsync(LeaderboardUpdateType.Gps, 0, Settings.UserInfo.Id);

                // A null leaderboard leaves all rank, point and medal fields unchanged; an empty
                // entry list sets each of them to 0, and otherwise each comes from the first
                // entry.
                if (leaderboard != null)
                {
                    Model.UserGPs = leaderboard.LeaderboardEntry.Any() ? leaderboard.LeaderboardEntry.FirstOrDefault().Value : 0;
                    Model.UserGoals = leaderboard.LeaderboardEntry.Any() ? leaderboard.LeaderboardEntry.FirstOrDefault().Goals : 0;
                    Model.UserRank = leaderboard.LeaderboardEntry.Any() ? (int)leaderboard.LeaderboardEntry.FirstOrDefault().Rank : 0;
                    Model.UserMedals = leaderboard.LeaderboardEntry.Any() ? leaderboard.LeaderboardEntry.FirstOrDefault().SumMedals : 0;
                    Model.UserGoldMedals = leaderboard.LeaderboardEntry.Any() ? leaderboard.LeaderboardEntry.FirstOrDefault().GoldMedals : 0;
                    Model.UserSilverMedals = leaderboard.LeaderboardEntry.Any() ? leaderboard.LeaderboardEntry.FirstOrDefault().SilverMedals : 0;
                    Model.UserBronzeMedals = leaderboard.LeaderboardEntry.Any() ? leaderboard.LeaderboardEntry.FirstOrDefault().BronzeMedals : 0;
                }
            }
            catch (Exception e)
            {
                _telemetryService.TrackException(e);
            }
        }
        private async Task Close()
        {
            await _navigationService.BackNavigate();
        }
        /// <summary>
        /// Each tap flips the info panel's visibility.
        /// </summary>
        private async Task ShowInfo()
        {
            Model.InfoIsVisible = !Model.InfoIsVisible;
        }
        /// <summary>
        /// Copies the shortened id and shows the copied state for 3 seconds. CanExecute is false
        /// for that whole time, which blocks both commands that observe it: the copy command and
        /// the favourite-competition command.
        /// </summary>
        private async Task CopyUserId()
        {
            CanExecute = false;
            Model.IsCopied = true;
            await Clipboard.SetTextAsync(Model.UserId);

            await Task.Delay(3000);
            Model.IsCopied = false;
            CanExecute = true;
        }
        /// <summary>
        /// The avatar tabs message is sent after the popup opens, in the same order the
        /// favourite-competition popup uses.
        /// </summary>
        private async Task NavigateAvatarPage()
        {
            await _navigationService.Navigate(new AvatarTabs(), Enums.PageType.Popup);
            MessagingCenter.Send<object>(this, MessagingEvents.SetAvatarTabs);
        }
        private async Task NavigateChangeFavCompetition()
        {
            await _navigationService.Navigate(new ChangeFavoriteCompetition(), Enums.PageType.Popup);
            // The current favourite id, which a change in the popup stores in UserInfo, is sent
            // after navigation so the opened popup can receive it.
            MessagingCenter.Send<object, long>(this, MessagingEvents.SetChangeFavoriteCompetition, Settings.UserInfo.FavoriteCompetitionId ?? Model.FavoriteCompetitionId);
        }

        #endregion

        #region Ctor 

        public UserProfileViewModel(BMTNavigationService navigationService, Talvoto.BeatMyTeam.Services.Interfaces.IUserService userService, ITelemetryService telemetryService, Talvoto.BeatMyTeam.Services.Interfaces.ILeaderboardService leaderboardService, IFriendsCachingService friendsCachingService, UserProfileService userProfileService, ICompetitionsCachingService competitionsCachingService)
        {
            Model = new UserProfileBindingModel();

            _navigationService = navigationService;
            _userService = userService;
            _userProfileService = userProfileService;
            _telemetryService = telemetryService;
            _friendsCachingService = friendsCachingService;
            _leaderboardService = leaderboardService;
            _competitionsCachingService = competitionsCachingService;

            ShowInfoCommand = new DelegateCommand(async () => await ShowInfo());
            CloseTappedCommand = new DelegateCommand(async () => await Close());
            AvatarViewCommand = new DelegateCommand(async () => await NavigateAvatarPage());
            // Uses the navigationService parameter directly; it is the same object stored in the
            // field.
            ChangeNameCommand = new DelegateCommand(async () => await navigationService.Navigate(new ChangeName(), Enums.PageType.Popup));
            // Only these two commands observe CanExecute; the others stay enabled while CopyUserId
            // runs.
            UserIdTappedCommand = new DelegateCommand(async () => await CopyUserId()).ObservesCanExecute(() => CanExecute);
            NavigateChangeFavCompetitionCommand = new DelegateCommand(async () => await NavigateChangeFavCompetition()).ObservesCanExecute(() => CanExecute);
        }

        #endregion
    }
}
