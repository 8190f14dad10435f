/*
 * Holds the signed-in user's profile as bindable values, each stored in its own backing field. No
 * value is derived from another. UserMedals is not summed from the gold, silver and bronze counts,
 * and Following, Followers, goals and rank are independent numbers. A caller updating the profile
 * must therefore assign every value it wants to change.
 */
namespace Talvoto.BeatMyTeam.XF.BindingModels
{
    /// <summary>
    /// The signed-in user's own profile. Every property notifies through SetProperty.
    /// </summary>
    public class UserProfileBindingModel : BindingModelBase
    {
        /// <summary>
        /// Until a caller fills them, strings start null, counts and ids start at zero, and the two
        /// flags at the end start false.
        /// </summary>
        private string _UserId;
        public string UserId { get => _UserId; set => SetProperty(ref _UserId, value); }
        private string _UserName;
        public string UserName { get => _UserName; set => SetProperty(ref _UserName, value); }
        private string _UserImage;
        public string UserImage { get => _UserImage; set => SetProperty(ref _UserImage, value); }
        private string _UserDivision;
        public string UserDivision { get => _UserDivision; set => SetProperty(ref _UserDivision, value); }
        private long _FavoriteCompetitionId;
        /// <summary>
        /// The favourite competition's id and its picture are set separately; assigning a new id
        /// does not change FavoriteCompetitionImage.
        /// </summary>
        public long FavoriteCompetitionId { get => _FavoriteCompetitionId; set => SetProperty(ref _FavoriteCompetitionId, value); }
        private string _FavoriteCompetitionImage;
        public string FavoriteCompetitionImage { get => _FavoriteCompetitionImage; set => SetProperty(ref _FavoriteCompetitionImage, value); }
        private int _UserCards;
        public int UserCards { get => _UserCards; set => SetProperty(ref _UserCards, value); }
        private int _UserJoins;
        public int UserJoins { get => _UserJoins; set => SetProperty(ref _UserJoins, value); }
        private int _UserContestWins;
        public int UserContestWins { get => _UserContestWins; set => SetProperty(ref _UserContestWins, value); }
        private int _UserBattleWins;
        public int UserBattleWins { get => _UserBattleWins; set => SetProperty(ref _UserBattleWins, value); }
        private int _Following;
        public int Following { get => _Following; set => SetProperty(ref _Following, value); }
        private int _Followers;
        public int Followers { get => _Followers; set => SetProperty(ref _Followers, value); }
        private int _UserGPs;
        public int UserGPs { get => _UserGPs; set => SetProperty(ref _UserGPs, value); }
        private int _UserGoals;
        public int UserGoals { get => _UserGoals; set => SetProperty(ref _UserGoals, value); }
        private int _UserRank;
        public int UserRank { get => _UserRank; set => SetProperty(ref _UserRank, value); }
        private int _UserMedals;
        public int UserMedals { get => _UserMedals; set => SetProperty(ref _UserMedals, value); }
        /// <summary>
        /// These three tallies sit beside UserMedals with no check that they add up to it.
        /// </summary>
        private int _UserGoldMedals;
        public int UserGoldMedals { get => _UserGoldMedals; set => SetProperty(ref _UserGoldMedals, value); }
        private int _UserSilverMedals;
        public int UserSilverMedals { get => _UserSilverMedals; set => SetProperty(ref _UserSilverMedals, value); }
        private int _UserBronzeMedals;
        public int UserBronzeMedals { get => _UserBronzeMedals; set => SetProperty(ref _UserBronzeMedals, value); }
        /// <summary>
        /// These two flags carry no profile data from the server side of the model. The view binds
        /// to them like any other property, and only explicit assignment changes them.
        /// </summary>
        private bool _InfoIsVisible;
        public bool InfoIsVisible { get => _InfoIsVisible; set => SetProperty(ref _InfoIsVisible, value); }
        private bool _IsCopied;
        public bool IsCopied { get => _IsCopied; set => SetProperty(ref _IsCopied, value); }
    }
}
