/*
 * A row in a contest leaderboard, built from either a contest leaderboard entry or a general
 * leaderboard entry. Both DTO constructors copy rank, score value, goals and user details, and set
 * IsCurrentUser when the row's UserId matches the signed-in user's id. The user command opens the
 * matching profile popup and sends the row's user data over MessagingCenter, except in training
 * contests. CompareTo orders rows by Value, so a sort of these rows ranks them by score.
 */
using Talvoto.BeatMyTeam.API.DTOs.ContestService;
using Talvoto.BeatMyTeam.API.DTOs.LeaderboardService;
using Talvoto.BeatMyTeam.XF.Enums;
using Talvoto.BeatMyTeam.XF.Events;
using Talvoto.BeatMyTeam.XF.Models;
using Talvoto.BeatMyTeam.XF.Services;
using Talvoto.BeatMyTeam.XF.Views;
using Prism;
using Prism.Commands;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.BindingModels
{
    public class ContestLeaderboardBindingModel : BindingModelBase, IComparable
    {
        private int _value;
        private int _goals;
        private long _rank;
        private long _userId;
        private string _userName;
        private string _imageUrl;
        private int? _medalTypeId;
        private bool _boosterUsed;
        private bool _loading;
        private bool _IsCurrentUser = false;
        public int Value
        {
            get => _value;
            set => SetProperty(ref _value, value);
        }
        public int Goals
        {
            get => _goals;
            set => SetProperty(ref _goals, value);
        }
        public long UserId
        {
            get => _userId;
            set => SetProperty(ref _userId, value);
        }
        public string UserName
        {
            get => _userName;
            set => SetProperty(ref _userName, value);
        }
        public string ImageUrl
        {
            get => _imageUrl;
            set => SetProperty(ref _imageUrl, value);
        }
        public long Rank
        {
            get => _rank;
            set => SetProperty(ref _rank, value);
        }

        public bool IsCurrentUser
        {
            get => _IsCurrentUser;
            set => SetProperty(ref _IsCurrentUser, value);
        }

        public bool Loading
        {
            get => _loading;
            set => SetProperty(ref _loading, value);
        }
        public bool BoosterUsed
        {
            get => _boosterUsed;
            set => SetProperty(ref _boosterUsed, value);
        }

        /// <summary>
        /// The parameterless form starts with Loading true, while the DTO constructors leave it
        /// false. A row built this way is marked as loading until it is filled.
        /// </summary>
        public ContestLeaderboardBindingModel()
        {
            Loading = true;

        }
        public DelegateCommand _userCommand;
        public DelegateCommand UserCommand
        {
            get
            {
                return _userCommand ?? (_userCommand = new DelegateCommand(async () =>
                {
                    await NavigateUserProfile();
                }));
            }
        }

        /// <summary>
        /// A missing image URL falls back to the image name "nophoto". Only the row whose UserId
        /// equals the signed-in user's Id gets IsCurrentUser.
        /// </summary>
        public ContestLeaderboardBindingModel(ContestLeaderboardEntry item)
        {
            Rank = item.Rank;
            Value = item.Value;
            Goals = item.Goals;
            UserId = item.UserId;
            UserName = item.UserName;
            BoosterUsed = item.BoosterUsed;
            ImageUrl = item.ImageUrl ?? "nophoto";
            if (item.UserId == Helpers.Settings.UserInfo.Id)
            {
                IsCurrentUser = true;
            }

        }
        /// <summary>
        /// Same mapping as the contest entry constructor, for a general leaderboard entry.
        /// </summary>
        public ContestLeaderboardBindingModel(LeaderboardEntryDto uleaderboard)
        {
            BoosterUsed = uleaderboard.BoosterUsed;
            Value = uleaderboard.Value;
            UserId = uleaderboard.UserId;
            Goals = uleaderboard.Goals;
            ImageUrl = uleaderboard.ImageUrl ?? "nophoto";

            if (uleaderboard.UserId == Helpers.Settings.UserInfo.Id)
            {
                IsCurrentUser = true;
            }

            Rank = uleaderboard.Rank;
            UserName = uleaderboard.UserName;
        }

        /// <summary>
        /// Opens a profile popup for this row's user.
        /// </summary>
        async Task NavigateUserProfile()
        {

            var navigationService = PrismApplicationBase.Current.Container.Resolve(typeof(BMTNavigationService)) as BMTNavigationService;
            // In training contests the tap is ignored and no popup opens.
            // ContestModel.ContestBindingModel is checked for null before its type is read.
            if (ContestModel.ContestBindingModel != null && ContestModel.ContestBindingModel.SimpleContestType == ContestBindingModel.SimplifiedContestType.Training)
            {
                return;
            }

            // Tapping your own row opens UserProfile, and SetUserProfile is sent with no payload.
            // Any other row opens LeaderboardProfile, and SetUserProfile is sent with a
            // DivisionLeaderboardItemBindingModel carrying the user's id, image and name. In both
            // cases the message goes out after navigation is awaited.
            if (UserId == Helpers.Settings.UserInfo.Id)
            {

                await navigationService.Navigate(new UserProfile(), PageType.Popup);


                MessagingCenter.Send<object>(this, MessagingEvents.SetUserProfile);
            }
            else
            {
                await navigationService.Navigate(new LeaderboardProfile(),PageType.Popup);
                
                var user = new DivisionLeaderboardItemBindingModel() { UserId = UserId, UserImage = ImageUrl,
                UserName=UserName
                };
                MessagingCenter.Send<object,DivisionLeaderboardItemBindingModel>(this, MessagingEvents.SetUserProfile,user);
            }
        }

        /// <summary>
        /// Rows compare by Value only, so rank, goals and name play no part. For example, a row
        /// with Value 10 against one with Value 20 returns a negative number and sorts first. A
        /// null argument returns 1, placing this row after null. An object of any other type throws
        /// ArgumentException.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj == null)
            {
                return 1;
            }

            ContestLeaderboardBindingModel otherLeaderboard = obj as ContestLeaderboardBindingModel;
            if (otherLeaderboard != null)
                return Value.CompareTo(otherLeaderboard.Value);
            else
                throw new ArgumentException("Object is not a ContestLeaderboardBindingModel");
        }
    }
}
