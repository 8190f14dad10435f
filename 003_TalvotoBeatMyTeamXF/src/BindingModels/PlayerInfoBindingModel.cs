/*
 * Carries one player's profile and season statistics for a bound view: identity, team and
 * competition, physical details, rarity and type, counters such as goals, assists, cards and
 * appearances, and the player's list of matches. Every value except Id goes through the base
 * class's SetProperty on write. Several numbers are kept as strings (Level, TeamMultyplier,
 * AverageGoals, Height, Weight), so they are shown exactly as the caller formats them, while
 * counts are ints. Matches is the only member that is never null when read.
 */
using Talvoto.BeatMyTeam.API.DTOs.Enums;
using System.Collections.ObjectModel;

namespace Talvoto.BeatMyTeam.XF.BindingModels
{
    public class PlayerInfoBindingModel : BindingModelBase
    {
        #region Members

        private ObservableCollection<MatchBindingModel> _matches;
        /// <summary>
        /// Callers can add matches to Matches without creating the collection first. Swapping in a
        /// whole new collection goes through the setter instead.
        /// </summary>
        public ObservableCollection<MatchBindingModel> Matches
        {
            set => SetProperty(ref _matches, value);
            // On the first read an empty collection is stored directly in the field, so that
            // creation makes no SetProperty call. Later reads return the same instance until the
            // setter replaces it.
            get => _matches ?? (_matches = new ObservableCollection<MatchBindingModel>());
        }

        private string _playerImg;
        public string PlayerImg
        {
            set => SetProperty(ref _playerImg, value);
            get => _playerImg;
        }

        private bool _upgradeIsVisible;
        public bool UpgradeIsVisible
        {
            set => SetProperty(ref _upgradeIsVisible, value);
            get => _upgradeIsVisible;
        }

        /// <summary>
        /// Name is stored on its own and is not built from FirstName and LastName, so setting the
        /// parts leaves it unchanged.
        /// </summary>
        private string _name;
        public string Name
        {
            set => SetProperty(ref _name, value);
            get => _name;
        }

        private string _firtstName;
        public string FirstName
        {
            set => SetProperty(ref _firtstName, value);
            get => _firtstName;
        }

        private string _lastName;
        public string LastName
        {
            set => SetProperty(ref _lastName, value);
            get => _lastName;
        }

        private string _team;
        public string Team
        {
            set => SetProperty(ref _team, value);
            get => _team;
        }

        private string _competition;
        public string Competition
        {
            set => SetProperty(ref _competition, value);
            get => _competition;
        }

        private string _rarity;
        public string Rarity
        {
            set => SetProperty(ref _rarity, value);
            get => _rarity;
        }

        private PersonType _Type;
        public PersonType Type
        {
            set => SetProperty(ref _Type, value);
            get => _Type;
        }

        private string _level;
        public string Level
        {
            set => SetProperty(ref _level, value);
            get => _level;
        }

        /// <summary>
        /// A string, so any formatting of the multiplier is done by whoever sets it.
        /// </summary>
        private string _teamMultyplier;
        public string TeamMultyplier
        {
            set => SetProperty(ref _teamMultyplier, value);
            get => _teamMultyplier;
        }

        private string _nationality;
        public string Nationality
        {
            set => SetProperty(ref _nationality, value);
            get => _nationality;
        }

        private string _dateOfBirth;
        public string DateOfBirth
        {
            set => SetProperty(ref _dateOfBirth, value);
            get => _dateOfBirth;
        }

        private string _height;
        public string Height
        {
            set => SetProperty(ref _height, value);
            get => _height;
        }

        private string _weight;
        public string Weight
        {
            set => SetProperty(ref _weight, value);
            get => _weight;
        }

        private string _foot;
        public string Foot
        {
            set => SetProperty(ref _foot, value);
            get => _foot;
        }

        private string _position;
        public string Position
        {
            set => SetProperty(ref _position, value);
            get => _position;
        }

        private int _goals;
        public int Goals
        {
            set => SetProperty(ref _goals, value);
            get => _goals;
        }

        /// <summary>
        /// A double with no range kept here, so any scale the bound progress control expects must
        /// be applied by the caller.
        /// </summary>
        private double _ProgressBar;
        public double ProgressBar
        {
            set => SetProperty(ref _ProgressBar, value);
            get => _ProgressBar;
        }

        private int _previousSeasonGoals;
        public int PreviousSeasonGoals
        {
            set => SetProperty(ref _previousSeasonGoals, value);
            get => _previousSeasonGoals;
        }

        /// <summary>
        /// Not computed from Goals and Appearances; it holds whatever text the caller supplies.
        /// </summary>
        private string _averageGoals;
        public string AverageGoals
        {
            set => SetProperty(ref _averageGoals, value);
            get => _averageGoals;
        }

        private int _assists;
        public int Assists
        {
            set => SetProperty(ref _assists, value);
            get => _assists;
        }

        private int _yellowCards;
        public int YellowCards
        {
            set => SetProperty(ref _yellowCards, value);
            get => _yellowCards;
        }

        private int _secondYellowCards;
        public int SecondYellowCards
        {
            set => SetProperty(ref _secondYellowCards, value);
            get => _secondYellowCards;
        }

        private int _redCards;
        public int RedCards
        {
            set => SetProperty(ref _redCards, value);
            get => _redCards;
        }

        /// <summary>
        /// Substitute is text while SubsOnBench is a count, and each is set independently.
        /// </summary>
        private string _substitute;
        public string Substitute
        {
            set => SetProperty(ref _substitute, value);
            get => _substitute;
        }

        private int _subsOnBench;
        public int SubsOnBench
        {
            set => SetProperty(ref _subsOnBench, value);
            get => _subsOnBench;
        }

        private int _appearances;
        public int Appearances
        {
            set => SetProperty(ref _appearances, value);
            get => _appearances;
        }

        private int _minutesPlayed;
        public int MinutesPlayed
        {
            set => SetProperty(ref _minutesPlayed, value);
            get => _minutesPlayed;
        }

        private string _flag;
        public string Flag
        {
            set => SetProperty(ref _flag, value);
            get => _flag;
        }
        public long Id { get; internal set; }
        /// <summary>
        /// Public field behind IsLegacy, so writing it directly bypasses the SetProperty call in
        /// the setter.
        /// </summary>
        public bool _IsLegacy;

        public bool IsLegacy
        {
            set => SetProperty(ref _IsLegacy, value);
            get => _IsLegacy;
        }
        /// <summary>
        /// Kept separate from Appearances, so the current and last season counts are set
        /// independently.
        /// </summary>
        private int _LastSeasonAppearances;
        public int LastSeasonAppearances
        {
            set => SetProperty(ref _LastSeasonAppearances, value);
            get => _LastSeasonAppearances;
        }
        #endregion
    }

}
