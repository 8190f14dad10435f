/*
 * Carries a player profile for leaderboard views: counts such as goals, battle wins, medals, cards
 * and joins, a rank, follower and following totals, coin and diamond text and a favourite
 * competition DTO. Each public property's setter goes through SetProperty, and the constructor
 * starts the model with InProgress set to true.
 */
namespace Talvoto.BeatMyTeam.XF.BindingModels
{
    public class LeaderboardProfileBindingModel : BindingModelBase
    {
        private long _id;
        public long Id { get => _id; set => SetProperty(ref _id, value); }
        public string _Name;
        public string Name { get => _Name; set => SetProperty(ref _Name, value); }
        public string _Image;
        public string Image { get => _Image; set => SetProperty(ref _Image, value); }
        public string _Division;
        public string Division { get => _Division; set => SetProperty(ref _Division, value); }
        public int _GPScore;
        public int GPScore { get => _GPScore; set => SetProperty(ref _GPScore, value); }
        public int _Goals;
        public int Goals { get => _Goals; set => SetProperty(ref _Goals, value); }
        public int _BattleWins;
        public int BattleWins { get => _BattleWins; set => SetProperty(ref _BattleWins, value); }
        public int _Medals;
        public int Medals { get => _Medals; set => SetProperty(ref _Medals, value); }
        public int _Rank;
        public int Rank { get => _Rank; set => SetProperty(ref _Rank, value); }
        public int _UserContestWins;
        public int UserContestWins { get => _UserContestWins; set => SetProperty(ref _UserContestWins, value); }
        public int _Cards;
        public int Cards { get => _Cards; set => SetProperty(ref _Cards, value); }
        public int _Joins;
        public int Joins { get => _Joins; set => SetProperty(ref _Joins, value); }
        private int _Following;
        /// <summary>
        /// Followers and Following hold separate counts, and IsFollow is its own flag, not derived
        /// from either of them.
        /// </summary>
        private int _Followers;
        public int Followers { get => _Followers; set { SetProperty(ref _Followers, value); } }
        public int Following { get => _Following; set { SetProperty(ref _Following, value); } }
        private bool _IsFollow;
        public bool IsFollow { get => _IsFollow; set => SetProperty(ref _IsFollow, value); }
        /// <summary>
        /// Coins and Diamonds are strings, so whatever text the setter receives is shown as it is;
        /// no numeric formatting happens here.
        /// </summary>
        private string _Coins;
        private string _Diamonds;
        public string Coins { get => _Coins; set => SetProperty(ref _Coins, value); }
        public string Diamonds { get => _Diamonds; set => SetProperty(ref _Diamonds, value); }
        private bool _InProgress;
        private API.DTOs.Shared.CompetitionDto _FavoriteCompetition;

        public bool InProgress { get => _InProgress; set => SetProperty(ref _InProgress, value); }

        /// <summary>
        /// InProgress begins true for each new instance and stays so until a caller sets it false.
        /// </summary>
        public LeaderboardProfileBindingModel()
        {
            InProgress = true;
        }

        /// <summary>
        /// Notification comes from replacing the whole CompetitionDto; changes made to members of
        /// the DTO itself do not pass through this setter.
        /// </summary>
        public API.DTOs.Shared.CompetitionDto FavoriteCompetition { get => _FavoriteCompetition; set=>SetProperty(ref _FavoriteCompetition,value); }
    }
}
