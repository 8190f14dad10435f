/*
 * Holds one row of a leaderboard: a player's name, image, rank, points, goals and medal counts,
 * plus a Movement value that RankMovement turns into an icon file name. Every stored property goes
 * through SetProperty. Tapping the row runs TappedCommand, which opens a profile popup through
 * BMTNavigationService and then sends SetUserProfile through MessagingCenter. That is UserProfile
 * when UserId matches the signed-in user, and otherwise LeaderboardProfile, with this row as the
 * message payload.
 */
using Talvoto.BeatMyTeam.API.DTOs.LeaderboardService.Enums;
using Talvoto.BeatMyTeam.XF.Models;
using Talvoto.BeatMyTeam.XF.Services;
using Talvoto.BeatMyTeam.XF.Views;
using Prism.Commands;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.BindingModels
{
    public class DivisionLeaderboardItemBindingModel : BindingModelBase
    {
        bool _isLoading;
        public bool IsLoading
        {
            get
            {
                return _isLoading;
            }
            set
            {
                SetProperty(ref _isLoading, value);
            }
        }
        /// <summary>
        /// A stored flag set from outside and not computed from UserId; NavigateUserInfo compares
        /// ids itself rather than reading it.
        /// </summary>
        bool _isCurrentUser;

        public bool IsCurrentUser
        {
            get
            {
                return _isCurrentUser;
            }
            set
            {
                SetProperty(ref _isCurrentUser, value);
            }
        }
        string _reward;

        public string Reward
        {
            get
            {
                return _reward;
            }
            set
            {
                SetProperty(ref _reward, value);
            }
        }
        string _cupIcon;

        public string CupIcon
        {
            get
            {
                return _cupIcon;
            }
            set
            {
                SetProperty(ref _cupIcon, value);
            }
        }

        string _userName;

        public string UserName
        {
            get
            {
                return _userName;
            }
            set
            {
                SetProperty(ref _userName, value);
            }
        }
        string _userImage;

        public string UserImage
        {
            get
            {
                return _userImage;
            }
            set
            {
                SetProperty(ref _userImage, value);
            }
        }
        int _userGPs;

        public int UserGPs
        {
            get
            {
                return _userGPs;
            }
            set
            {
                SetProperty(ref _userGPs, value);
            }
        }
        int _userRank;

        public int UserRank
        {
            get
            {
                return _userRank;
            }
            set
            {
                SetProperty(ref _userRank, value);
            }
        }

        long _userId;
        public long UserId
        {
            get
            {
                return _userId;
            }
            set
            {
                SetProperty(ref _userId, value);
            }
        }

        int _goals;
        public int Goals
        {
            get
            {
                return _goals;
            }
            set
            {
                SetProperty(ref _goals, value);
            }
        }

        int _virtualGoals;
        public int VirtualGoals {
            get
            {
                return _virtualGoals;
            }
            set
            {
                SetProperty(ref _virtualGoals, value);
            }
        }

        int _goldMedals;
        public int GoldMedals {
            get
            {
                return _goldMedals;
            }
            set
            {
                SetProperty(ref _goldMedals, value);
            }
        }

        int _silverMedals;
        public int SilverMedals {
            get
            {
                return _silverMedals;
            }
            set
            {
                SetProperty(ref _silverMedals, value);
            }
        }

        int _bronzeMedals;
        public int BronzeMedals {
            get
            {
                return _bronzeMedals;
            }
            set
            {
                SetProperty(ref _bronzeMedals, value);
            }
        }

        /// <summary>
        /// Nothing in this class raises a change for the RankMovement icon name that is derived
        /// from this value.
        /// </summary>
        RankMovement _movement;
        public RankMovement Movement
        {
            get
            {
                return _movement;
            }
            set
            {
                SetProperty(ref _movement, value);
            }
        }

        /// <summary>
        /// Maps Movement to an icon. DOWN gives "icon_down.svg" and UP gives "icon_up.svg"; NONE
        /// and UNKNOWN share "icon_nochange.svg"; any other value gives "", so no image. The cases
        /// spell out the full namespace because inside this class the bare name RankMovement refers
        /// to this string property.
        /// </summary>
        public string RankMovement
        {
            get
            {
                switch (Movement)
                {
                    case Talvoto.BeatMyTeam.API.DTOs.LeaderboardService.Enums.RankMovement.DOWN:
                        return "icon_down.svg";
                    case Talvoto.BeatMyTeam.API.DTOs.LeaderboardService.Enums.RankMovement.UP:
                        return "icon_up.svg";
                    case Talvoto.BeatMyTeam.API.DTOs.LeaderboardService.Enums.RankMovement.NONE:
                        return "icon_nochange.svg";
                    case Talvoto.BeatMyTeam.API.DTOs.LeaderboardService.Enums.RankMovement.UNKNOWN:
                        return "icon_nochange.svg";
                    default:
                        return "";
                }
            }
        }
      
        private DelegateCommand _tappedCommand;
        /// <summary>
        /// Created on the first read and reused after that, so every binding gets the same command
        /// instance.
        /// </summary>
        public DelegateCommand TappedCommand =>
            _tappedCommand ?? (_tappedCommand = new DelegateCommand(async () =>
            {
                await NavigateUserInfo();
            }));

        private async Task NavigateUserInfo()
        {
            // Resolved from the Prism container on each tap; if the resolved object is not a
            // BMTNavigationService, the cast gives null.
            var navigationService = Prism.PrismApplicationBase.Current.Container.Resolve(typeof(BMTNavigationService)) as BMTNavigationService;
            // The own-row test uses Settings.UserInfo.Id, not IsCurrentUser.
            if (UserId == Helpers.Settings.UserInfo.Id)
            {
                // Own row: the UserProfile popup is awaited first, and only then is SetUserProfile
                // sent, with no payload.
                await navigationService.Navigate(new UserProfile(), Enums.PageType.Popup);
                MessagingCenter.Send<object>(this, Events.MessagingEvents.SetUserProfile);
            }
            else
            {
                await navigationService.Navigate(new LeaderboardProfile(), Enums.PageType.Popup);
                // Another player's row sends the same event name but with a
                // DivisionLeaderboardItemBindingModel argument. MessagingCenter matches on the
                // argument type, so only subscribers registered with that type receive this row.
                MessagingCenter.Send<object, DivisionLeaderboardItemBindingModel>(this, Events.MessagingEvents.SetUserProfile,this);
            }
        }
    }
}
