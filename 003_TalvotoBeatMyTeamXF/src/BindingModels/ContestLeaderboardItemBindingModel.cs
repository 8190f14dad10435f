/*
 * Bindable data for one leaderboard row: size requests for the row, a current-user flag, and the
 * user's name, image, goals, GPs and rank.
 */
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.BindingModels
{
    public class ContestLeaderboardItemBindingModel : BindingModelBase
    {
        private double _heightRequest;
        public double HeightRequest
        {
            get => _heightRequest;
            set => SetProperty(ref _heightRequest, value);
        }

        private double _widthRequest;
        public double WidthRequest
        {
            get => _widthRequest;
            set => SetProperty(ref _widthRequest, value);
        }

        /// <summary>
        /// Lets the view mark the signed-in user's row; nothing in this class sets it.
        /// </summary>
        private bool _isCurrentUser;
        public bool IsCurrentUser
        {
            get => _isCurrentUser;
            set => SetProperty(ref _isCurrentUser, value);
        }

        private string _userName;
        public string UserName
        {
            get => _userName;
            set => SetProperty(ref _userName, value);
        }

        /// <summary>
        /// Held as an ImageSource, not a URL string, so it can be bound directly to an image.
        /// </summary>
        private ImageSource _userImage;
        public ImageSource UserImage
        {
            get => _userImage;
            set => SetProperty(ref _userImage, value);
        }

        private int _userGoals;
        public int UserGoals
        {
            get => _userGoals;
            set => SetProperty(ref _userGoals, value);
        }

        private int _userGPs;
        public int UserGPs
        {
            get => _userGPs;
            set => SetProperty(ref _userGPs, value);
        }

        private int _userRank;
        public int UserRank
        {
            get => _userRank;
            set => SetProperty(ref _userRank, value);
        }

        public ContestLeaderboardItemBindingModel()
        {

        }


    }
}
