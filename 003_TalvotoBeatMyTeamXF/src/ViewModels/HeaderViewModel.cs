/*
 * Keeps the app header's coin, diamond, division and rank display in step with the user and
 * leaderboard services. Init runs SetUserInfo, which loads the current profile's user info and
 * rank, stores them in Settings, fills the header model and broadcasts DivisionInfoUpdated. Once
 * Subscribe has run, a SetDivisionChanged message reruns that load. UpdateUserInfo refreshes only
 * rank and wallet, reusing the profile captured by SetUserInfo, so SetUserInfo must have completed
 * first. The buy and leaderboard commands only send MessagingCenter messages for other subscribers
 * to act on.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Talvoto.BeatMyTeam.Services.Interfaces;
using Talvoto.BeatMyTeam.Services.Services;
using Talvoto.BeatMyTeam.XF.BindingModels;
using Talvoto.BeatMyTeam.XF.Enumerations;
using Talvoto.BeatMyTeam.XF.Events;
using Talvoto.BeatMyTeam.XF.Helpers;
using Talvoto.BeatMyTeam.XF.Models;
using Talvoto.BeatMyTeam.XF.Services;
using Prism.Commands;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.ViewModels
{
    public class HeaderViewModel : ViewModelBase
    {
        #region Private Fields

        private readonly IUserService _userService;
        private readonly ITelemetryService _telemetryService;
        private readonly UserProfileService _userProfileService;
        private readonly LeaderboardService _leaderboardService;
        /// <summary>
        /// Re-entrancy guard: a call that arrives while a load is in flight returns at once instead
        /// of waiting or queuing.
        /// </summary>
        public bool IsBusySetUserInfo;
        public bool IsBusyUpdateUserInfo;
        /// <summary>
        /// Profile captured by the last SetUserInfo call; UpdateUserInfo reads its UserId, so it is
        /// null until that call has run.
        /// </summary>
        public UserInfoModel LoadedUserProfile;

        #endregion Private Fields

        #region Public Properties

        public HeaderBindingModel Model { get; }

        public DelegateCommand BuyCoinsTappedCommand { get; }
        public DelegateCommand BuyDiamondsTappedCommand { get; }
        public DelegateCommand NavigateLeaderboardCommand { get; }

        public async Task Init()
        {
            await SetUserInfo();
        }

        #endregion Public Properties

        #region Command Implementations

        private void BuyCoinsTapped()
        {
            // Because all three commands observe CanExecute, clearing it disables every header
            // command while the synchronous send and its handlers run.
            CanExecute = false;

            MessagingCenter.Send<object, ViewEnumeration>(this, MessagingEvents.ChangeMenuSelectedItem, ViewEnumeration.Shop);

            CanExecute = true;
        }

        private void BuyDiamondsTapped()
        {
            CanExecute = false;

            MessagingCenter.Send<object, ViewEnumeration>(this, MessagingEvents.ChangeMenuSelectedItem, ViewEnumeration.Shop);

            CanExecute = true;
        }

        /// <summary>
        /// Only called from UpdateUserInfo with a non-null DTO; it updates the header's wallet,
        /// then tells other listeners the wallet changed.
        /// </summary>
        private void UpdateWallet(API.DTOs.CoreService.UserInfoDto obj)
        {
            CanExecute = false;

            Model.Coin = obj.Coins;
            Model.Diamond = obj.Diamonds;
            MessagingCenter.Send<object>(this, MessagingEvents.UpateWallet);

            CanExecute = true;
        }

        #endregion Command Implementations

        public HeaderViewModel(
            IUserService userService,
            ITelemetryService telemetryService,
            LeaderboardService leaderboardService,
            UserProfileService userProfileService)
        {
            Model = new HeaderBindingModel();
            _userService = userService;
            _telemetryService = telemetryService;
            _userProfileService = userProfileService;
            _leaderboardService = leaderboardService;

            // ObservesCanExecute re-evaluates each command whenever CanExecute changes, so one
            // shared flag enables or disables all three together.
            BuyDiamondsTappedCommand = new DelegateCommand(
                BuyDiamondsTapped).ObservesCanExecute(() => CanExecute);

            BuyCoinsTappedCommand = new DelegateCommand(
                () => { BuyCoinsTapped(); }).ObservesCanExecute(() => CanExecute);

            NavigateLeaderboardCommand = new DelegateCommand(async () => {
                await NavigateLeaderboard();
            }).ObservesCanExecute(() => CanExecute);
        }

        #region Custom Events

        public override void Subscribe()
        {
            // Prevents a second registration, which would make one division change trigger two
            // reloads.
            if (IsSubscribed) return;

            MessagingCenter.Subscribe<object>(this, MessagingEvents.SetDivisionChanged, async (o) =>
            {
                await SetUserInfo();
            });

            IsSubscribed = true;
        }

        public override void Unsubscribe()
        {
        }

        #endregion Custom Events

        #region Helper Methods

        private async Task SetUserInfo()
        {
            try
            {
                if (IsBusySetUserInfo) return;
                IsBusySetUserInfo = true;

                LoadedUserProfile = _userProfileService.CurrentProfile;

                var userFromService = await _userService.GetInfo(LoadedUserProfile.UserId);
                var rankDto = await _leaderboardService.GetUserRankAsync(
                    API.DTOs.LeaderboardService.Enums.LeaderboardUpdateType.All, 0, LoadedUserProfile.UserId);
                // When no rank result comes back, the previously stored Settings.UserRank is kept.
                if (rankDto != null)
                {
                    // Takes the first leaderboard entry as the user's rank; a user with no entry
                    // has rank 0.
                    Settings.UserRank = rankDto.LeaderboardEntry.FirstOrDefault()?.Rank ?? 0;
                }

                // On a null user the method stops before touching Settings.UserInfo or the model,
                // and no DivisionInfoUpdated is sent, though the rank may already have been
                // updated.
                if (userFromService == null) { IsBusySetUserInfo = false; return; }
                Settings.UserInfo = userFromService;

                Model.Coin = Settings.UserInfo.Coins;
                Model.Diamond = Settings.UserInfo.Diamonds;

                // Division name and shadowed image come from the user info just stored in
                // Settings, not from the profile.
                var divisionDetailModel = UserInfoModel.Get(Settings.UserInfo);
                Model.UserDivision = divisionDetailModel.DivisionName;
                Model.UserDivisionImage = divisionDetailModel.UserDivisionImageShadow;

                MessagingCenter.Send<object>(this, MessagingEvents.DivisionInfoUpdated);
            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(ex);
            }
            // Cleared after the catch as well, so a failed load does not block later calls.
            IsBusySetUserInfo = false;
        }

        public async Task UpdateUserInfo()
        {
            // The flag is set before the try, and the catch cannot rethrow, so the reset below is
            // always reached.
            if (IsBusyUpdateUserInfo) return;
            IsBusyUpdateUserInfo = true;
            try
            {
                var userFromService = await _userService.GetInfo(LoadedUserProfile.UserId);
                var rankDto = await _leaderboardService.GetUserRankAsync(
                    API.DTOs.LeaderboardService.Enums.LeaderboardUpdateType.All, 0, LoadedUserProfile.UserId);
                if (rankDto != null)
                {
                    Settings.UserRank = rankDto.LeaderboardEntry.FirstOrDefault()?.Rank ?? 0;
                }

                if (userFromService != null)
                {
                    UpdateWallet(userFromService);
                }
                else
                {
                    // A missing user is reported to telemetry as an exception; the header keeps
                    // its previous coin and diamond values.
                    _telemetryService.TrackException(new Exception("userFromService is null for UpdateUserInfo()"));
                }
            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(ex);
            }

            IsBusyUpdateUserInfo = false;
        }

        private async Task NavigateLeaderboard()
        {
            // Only broadcasts the request; the actual navigation is done by whichever subscriber
            // handles this message.
            MessagingCenter.Send<object>(this, MessagingEvents.NavigateDivisonLeaderboard);
        }

        #endregion Helper Methods
    }
}
