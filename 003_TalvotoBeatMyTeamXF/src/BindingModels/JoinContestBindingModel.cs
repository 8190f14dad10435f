/*
 * Builds the view state for the screen where a user joins or reviews a contest. It takes the
 * contest from the shared ContestModel.ContestBindingModel and turns its request map into bindable
 * lists of player slots, matches, boosters and leaderboard rows, plus visibility flags and button
 * labels. The constructor runs the setup steps once, in a fixed order, and each step reads
 * CombinationStatus and SimpleContestType to decide what to fill or hide. Every step catches its
 * own exceptions and reports them to telemetry, so a failing step leaves its own properties unset
 * while the rest still run. A one-second timer keeps StartsIn counting down until the contest
 * starts or IsStarsIn is cleared.
 */
using Talvoto.BeatMyTeam.API.DTOs.ContestService;
using Talvoto.BeatMyTeam.API.DTOs.Enums;
using Talvoto.BeatMyTeam.XF.Helpers;
using Talvoto.BeatMyTeam.XF.Models;
using Talvoto.BeatMyTeam.XF.Services;
using Prism;
using Prism.Mvvm;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Talvoto.BeatMyTeam.XF.BindingModels
{
    public class JoinContestBindingModel : BindableBase
    {
        #region Fields

        double _Goal;
        int _editCost;
        int _Position;
        bool? _isVConWon;
        string _cupImage;
        double _GoalPoint;
        double? _progress;
        bool _isRealWinnings;
        bool _virtualStarted;
        double _VConProgress;
        bool _winnigIsVisible;
        uint _virtualTimeSpan;
        bool _winningsVisible;
        bool _boostersVisible;
        bool _winningIsVisible;
        bool _isTrainigWinnings;
        string _personButtonText;
        string _boosterButtonText;
        bool _isLeaderboardRefreshing;
        bool _FriendsLeaderboardIsVisble ;
        int _boosterPoints;
        /// <summary>
        /// Resolved from the Prism application's container as soon as an instance is created, so
        /// the container must already be set up; every setup step reports caught exceptions through
        /// it.
        /// </summary>
        private readonly ITelemetryService _telemetryService = PrismApplicationBase.Current.Container.Resolve(typeof(ITelemetryService)) as ITelemetryService;

        ContestBindingModel _contestBindingModel;
        ObservableCollection<MatchBindingModel> _MatchesList;
        ObservableCollection<ContestPersonBindingModel> _PersonList;
        ObservableCollection<ContestBoosterBindingModel> _BoosterList;
        ObservableCollection<ContestLeaderboardBindingModel> _LeaderBoardList;
        ObservableCollection<ContestLeaderboardBindingModel> _FriendLeaderBoardList;
        string _StartsIn;
        bool _winningsAnimationVisible;

        /// <summary>
        /// Rarity names in the enum's declaration order. SetPersons sorts players by their index
        /// here, highest first, so a rarity string matching no name (the match is exact and
        /// case-sensitive) gets -1 and lands last.
        /// </summary>
        private readonly string[] _lineupSortOrder = Enum.GetNames(typeof(PersonRarity));
        bool _CloseIsVisible;
        string _YouWin;

        /// <summary>
        /// Set true when the start countdown begins; setting it false from outside makes the timer
        /// clear StartsIn and stop on its next tick.
        /// </summary>
        public bool IsStarsIn;
        #endregion

        #region Properties
        public double Goal { get => _Goal; set => SetProperty(ref _Goal, value); }
        public int EditCost { get => _editCost; set => SetProperty(ref _editCost, value); }
        public int BoosterPoints { get => _boosterPoints; set => SetProperty(ref _boosterPoints, value); }
        public int Position { get => _Position; set => SetProperty(ref _Position, value); }
        public string StartsIn { get => _StartsIn; set => SetProperty(ref _StartsIn, value); }
        public bool? IsVconWon { get => _isVConWon; set => SetProperty(ref _isVConWon, value); }
        public string CupImage { get => _cupImage; set => SetProperty(ref _cupImage, value); }
        public double? Progress { get => _progress; set => SetProperty(ref _progress, value); }
        public double GoalPoint { get => _GoalPoint; set => SetProperty(ref _GoalPoint, value); }
        public bool IsRealWinnings { get => _isRealWinnings; set => SetProperty(ref _isRealWinnings, value); }
        public bool VirtualStarted { get => _virtualStarted; set => SetProperty(ref _virtualStarted, value); }
        public double VConProgress { get => _VConProgress; set => SetProperty(ref _VConProgress, value); }
        public bool WinningsVisible { get => _winningsVisible; set => SetProperty(ref _winningsVisible, value); }
        public bool WinningsAnimationVisible { get => _winningsAnimationVisible; set => SetProperty(ref _winningsAnimationVisible, value); }
        public string YouWin { get => _YouWin; set => SetProperty(ref _YouWin, value); }
        public bool BoostersVisible { get => _boostersVisible; set => SetProperty(ref _boostersVisible, value); }
        public bool WinnigIsVisible { get => _winnigIsVisible; set => SetProperty(ref _winnigIsVisible, value); }
        public uint VirtualTimeSpan { get => _virtualTimeSpan; set => SetProperty(ref _virtualTimeSpan, value); }
        public bool WinningIsVisible { get => _winningIsVisible; set => SetProperty(ref _winningIsVisible, value); }
        public bool IsTrainigWinnings { get => _isTrainigWinnings; set => SetProperty(ref _isTrainigWinnings, value); }
        public string PersonButtonText { get => _personButtonText; set => SetProperty(ref _personButtonText, value); }
        public string BoosterButtonText { get => _boosterButtonText; set => SetProperty(ref _boosterButtonText, value); }
        public bool CloseIsVisible { get => _CloseIsVisible; set => SetProperty(ref _CloseIsVisible, value); }
        public bool IsLeaderboardRefreshing { get => _isLeaderboardRefreshing; set => SetProperty(ref _isLeaderboardRefreshing, value); }
        public ContestBindingModel ContestBindingModel { get => _contestBindingModel; set => SetProperty(ref _contestBindingModel, value); }
        public ObservableCollection<MatchBindingModel> MatchesList { get => _MatchesList; set => SetProperty(ref _MatchesList, value); }
        public ObservableCollection<ContestPersonBindingModel> PersonList { get => _PersonList; set => SetProperty(ref _PersonList, value); }
        public ObservableCollection<ContestBoosterBindingModel> BoosterList { get => _BoosterList; set => SetProperty(ref _BoosterList, value); }
        public ObservableCollection<ContestLeaderboardBindingModel> LeaderBoardList { get => _LeaderBoardList; set => SetProperty(ref _LeaderBoardList, value); }
        public ObservableCollection<ContestLeaderboardBindingModel> FriendLeaderBoardList { get => _FriendLeaderBoardList; set => SetProperty(ref _FriendLeaderBoardList, value); }
        public bool FriendsLeaderboardIsVisble { get => _FriendsLeaderboardIsVisble; set => SetProperty(ref _FriendsLeaderboardIsVisble, value); }
        public bool IsFTUE { get; internal set; }
        #endregion

        #region Constructors
        public JoinContestBindingModel()
        {

            // Takes the contest currently held in the shared ContestModel, so that must be set
            // before this model is constructed; every Set step below reads it.
            ContestBindingModel = ContestModel.ContestBindingModel;
            // The close control is offered only once the user has completed the first-time flow.
            CloseIsVisible = Settings.UserInfo.FtueCompleted;

            // The order matters only where steps share state. SetWinnings reads Position, which
            // nothing here assigns, so at construction Position is 0 and the closed-contest win
            // animation stays off until SetWinnings is called again.
            SetPersons();
            SetMatches();
            SetBoosters();
            SetLeaderboard();
            SetStartRemaining();
            SetWinnings();
            SetTrainingTimer();
        }

        private void SetTrainingTimer()
        {
            try
            {
                // Only a submitted training entry shows running progress; otherwise VirtualStarted
                // stays false and Progress stays null.
                if (ContestBindingModel.SimpleContestType == ContestBindingModel.SimplifiedContestType.Training && ContestBindingModel.CombinationStatus == CombinationStatus.Submitted)
                {
                    VirtualStarted = true;
                    // Fraction of the contest window already elapsed: start 10:00, end 12:00, now
                    // 10:30 gives 1800 / 7200 = 0.25. It falls below 0 before DateStart and
                    // exceeds 1 after DateEnd, and equal start and end give a non-finite double
                    // rather than an exception.
                    Progress = (System.DateTime.Now - ContestBindingModel.DateStart).TotalSeconds / (ContestBindingModel.DateEnd - ContestBindingModel.DateStart).TotalSeconds;
                }
            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(ex);
            }
        }

        private void SetMatches()
        {
            try
            {
                ObservableCollection<MatchBindingModel> collection = new ObservableCollection<MatchBindingModel>();
                foreach (var item in ContestBindingModel.ContestRequestMap.Matches)
                {
                    var match = new MatchBindingModel(item);
                    collection.Add(match);
                }

                // The list is built locally and assigned once, so a failure while wrapping a match
                // leaves MatchesList as it was instead of half-filled.
                MatchesList = collection;
            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(ex);
            }
        }

        private void SetPersons()
        {
            try
            {
                var persons = ContestBindingModel.ContestRequestMap.ContestCards;
                // Only the first coach card is used; any further coach cards get no slot.
                var coach = persons.FirstOrDefault(person => person.Coach);
                // Descending index means rarities declared later in PersonRarity come first.
                var players = persons.Where(person => !person.Coach).OrderByDescending(r => Array.IndexOf(_lineupSortOrder, r.Rarity)).ToList();
                // Nine placeholder slots: slot 0 is reserved for the coach and slots 1 to 8 for
                // players, so empty positions still render.
                ObservableCollection<ContestPersonBindingModel> pmBindingModels = new ObservableCollection<ContestPersonBindingModel>()
            {
                new ContestPersonBindingModel(0),new ContestPersonBindingModel(1),new ContestPersonBindingModel(2),new ContestPersonBindingModel(3),new ContestPersonBindingModel(4),
                new ContestPersonBindingModel(5),new ContestPersonBindingModel(6),new ContestPersonBindingModel(7),new ContestPersonBindingModel(8)
            };
                // Player i-1 fills slot i, and once i reaches 9 the extra players are appended.
                // For example, with 10 players slots 1-8 are updated and players 9 and 10 become
                // new items at indexes 9 and 10.
                for (int i = 1; i <= players.Count(); i++)
                {
                    if (i < pmBindingModels.Count)
                        pmBindingModels[i].Update(players[i - 1]);
                    else
                        pmBindingModels.Add(new ContestPersonBindingModel(players[i - 1]));
                }
                // Without a coach card, slot 0 keeps its placeholder.
                if (coach != null)
                {
                    pmBindingModels[0].Update(coach);
                }

                PersonList = pmBindingModels;
                // A submitted line-up leaves PersonButtonText untouched and a closed one clears
                // it. Any other status shows ADD when the contest has no cards at all (coach
                // included) and EDIT otherwise.
                switch (ContestBindingModel.CombinationStatus)
                {
                    case CombinationStatus.Submitted:
                        break;
                    case CombinationStatus.Closed:
                        PersonButtonText = string.Empty;
                        break;
                    default:
                        {
                            PersonButtonText = persons.Count() == 0 ? Helpers.Translations.Get("ADD") : Helpers.Translations.Get("EDIT");
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(ex);
            }
        }

        private void SetBoosters()
        {
            try
            {
                // Training contests have no boosters: returning here leaves BoostersVisible false
                // and BoosterList unset, and CalculateBoosterPoints is not reached.
                if (ContestBindingModel.SimpleContestType == ContestBindingModel.SimplifiedContestType.Training)
                {
                    return;
                }

                // Manual and automatic boosters are split so they can be placed in separate slot
                // ranges.
                var boosters = ContestBindingModel.ContestRequestMap.ContestBoosters.Where(booster => booster.Automatic == false).ToList();
                var autoBooster = ContestBindingModel.ContestRequestMap.ContestBoosters.Where(booster => booster.Automatic == true).ToList();

                // Activation runs before the slots are filled, so each Update receives the booster
                // with its final Active flag.
                ActivateBoosters(boosters);
                ActivateAutomaticBoosters(autoBooster);

                // Seven slots: manual boosters go into slots 0-3 by their position in the manual
                // list and automatic ones into slots 4-6. An index past 6 throws, and the catch
                // then leaves BoosterList unset.
                ObservableCollection<ContestBoosterBindingModel> booters = new ObservableCollection<ContestBoosterBindingModel>()
                {
                    new ContestBoosterBindingModel(0),new ContestBoosterBindingModel(1),new ContestBoosterBindingModel(2),new ContestBoosterBindingModel(3),
                    new ContestBoosterBindingModel(3),new ContestBoosterBindingModel(3),new ContestBoosterBindingModel(3)
                };

                foreach (var item in boosters)
                {
                    booters[boosters.IndexOf(item)].Update(item);
                }

                foreach (var item in autoBooster)
                {
                    int index = autoBooster.IndexOf(item);
                    // Automatic boosters are offset by 4, so the second one, index 1, lands in
                    // slot 5.
                    booters[4 + index].Update(item);
                }

                // Submitted and closed contests clear the booster button text, and a closed one
                // also hides every slot's automatic marker. Otherwise the label depends on the
                // manual boosters alone.
                switch (ContestBindingModel.CombinationStatus)
                {
                    case CombinationStatus.Submitted:
                        BoosterButtonText = string.Empty;
                        break;
                    case CombinationStatus.Closed:
                        booters.ForEach(b => { b.IsAutoVisible = false; });
                        BoosterButtonText = string.Empty;
                        break;
                    default:
                        {
                            BoosterButtonText = boosters.Count() == 0 ? Helpers.Translations.Get("ADD") : Helpers.Translations.Get("EDIT");
                            break;
                        }
                }

                BoostersVisible = true;
                BoosterList = booters;
                // Points are summed only after BoosterList is assigned, since
                // CalculateBoosterPoints reads that property.
                CalculateBoosterPoints();
            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(ex);
            }
        }
        /// <summary>
        /// Recomputes BoosterPoints from zero over BoosterList, which must already be set. Slots
        /// with no Points add nothing, so points 10, none and 5 total 15, and each change of the
        /// running sum raises a property notification.
        /// </summary>
        public void CalculateBoosterPoints()
        {
            BoosterPoints = 0;
            BoosterList.ForEach(b =>
            {
                if (b.Points.HasValue)
                {
                    BoosterPoints += (int)b.Points;
                }
            });
        }

        /// <summary>
        /// Public and rerunnable: it reads Position and the contest status and replaces
        /// ContestBindingModel.Prizes on every call.
        /// </summary>
        public void SetWinnings()
        {
            try
            {
                if (ContestBindingModel.SimpleContestType == ContestBindingModel.SimplifiedContestType.Training)
                {
                    ObservableCollection<ContestWinningsBindingModel> wb = new ObservableCollection<ContestWinningsBindingModel>();
                    // Training contests list their actual prizes, each amount turned into text.
                    foreach (Talvoto.BeatMyTeam.API.DTOs.ContestService.ContestWinningsInfo item in ContestBindingModel.ContestRequestMap.ContestWinnings)
                    {
                        wb.Add(new ContestWinningsBindingModel() { Amount = $"{item.Amount}", PrizeTypeId = item.PrizeTypeId });
                    }

                    ContestBindingModel.Prizes = new ObservableCollection<ContestWinningsBindingModel>(wb);
                    // After a training contest closes, the prize list is hidden, and the win
                    // animation and training-winnings flag are on only for first place.
                    if (ContestBindingModel.CombinationStatus == CombinationStatus.Closed)
                    {
                        WinningsVisible = false;
                        WinningsAnimationVisible = Position == 1;
                        IsTrainigWinnings = WinningsAnimationVisible;
                        YouWin = Helpers.Translations.Get("You won:");
                    }
                    else
                    {
                        IsTrainigWinnings = WinningsVisible = true;
                        YouWin = Helpers.Translations.Get("You can win:");
                    }
                    return;
                }

                // Real contests follow the same first-place rule for the animation. However, the
                // caption stays "You can win:" and the prize list is replaced by a single
                // translated text entry.
                if (ContestBindingModel.CombinationStatus == CombinationStatus.Closed)
                {
                    WinningsVisible = false;
                    IsRealWinnings = Position == 1;
                    WinningsAnimationVisible = IsRealWinnings;
                }
                else
                {
                    IsRealWinnings = WinningsVisible = true;
                }
                YouWin = Helpers.Translations.Get("You can win:");
                ContestBindingModel.Prizes = new ObservableCollection<ContestWinningsBindingModel>()
                {
                    new ContestWinningsBindingModel(){Amount =  Helpers.Translations.Get("Packs and Bonus GPs")}
                };
            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(ex);
            }
        }

        private void SetLeaderboard()
        {
            try
            {
                // NotExist, Opened and Started return with LeaderBoardList left unset, while
                // Submitted, Closed and any other status build it.
                switch (ContestBindingModel.CombinationStatus)
                {
                    case CombinationStatus.NotExist:
                    case CombinationStatus.Opened:
                    case CombinationStatus.Started:
                        return;
                }

                var leaderboard = ContestBindingModel.ContestRequestMap.ContestLeaderboard;
                ObservableCollection<ContestLeaderboardBindingModel> leader = new ObservableCollection<ContestLeaderboardBindingModel>();
                foreach (var item in leaderboard)
                {
                    leader.Add(new ContestLeaderboardBindingModel(item));
                }

                LeaderBoardList = leader;
            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(ex);
            }
        }

        private void SetStartRemaining()
        {
            try
            {
                // Only Opened and NotExist contests get a countdown.
                if (ContestBindingModel.CombinationStatus != CombinationStatus.Opened && ContestBindingModel.CombinationStatus != CombinationStatus.NotExist)
                {
                    return;
                }
                // Starts the timer only when the start is at most one day away, which includes a
                // start already in the past; in that case the first tick clears StartsIn and
                // stops.
                if (ContestBindingModel.DateStart - DateTime.Now <= TimeSpan.FromDays(1))
                {
                    IsStarsIn = true;

                    // Xamarin.Forms calls this every second on the UI thread and stops repeating
                    // once it returns false.
                    Device.StartTimer(TimeSpan.FromSeconds(1), () =>
                    {
                        try
                        {
                            if (!IsStarsIn)
                            {
                                StartsIn = string.Empty;
                                return false;
                            }

                            var timeLeft = ContestBindingModel.DateStart - DateTime.Now;
                            // Stops with one second or less remaining, clearing the text rather
                            // than showing a final zero.
                            if (timeLeft <= TimeSpan.FromSeconds(1))
                            {
                                StartsIn = string.Empty;
                                return false;
                            }

                            // Shows hours, minutes and seconds only, so 2 h 5 min 3 s left gives
                            // 02:05:03. Days are not shown, and the one-day gate keeps that from
                            // mattering.
                            StartsIn = timeLeft.ToString(@"hh\:mm\:ss", Helpers.Settings.DateTimeCulture);
                            return IsStarsIn;
                        }
                        catch (Exception ex)
                        {
                            // A failing tick is reported and the timer stops; the outer catch only
                            // covers scheduling it.
                            _telemetryService.TrackException(ex);
                            return false;
                        }
                    });
                }
            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(ex);
            }
        }

        #endregion
        #region Helpers
        /// <summary>
        /// Every manual booster is marked active on the booster object itself.
        /// </summary>
        private void ActivateBoosters(System.Collections.Generic.List<Talvoto.BeatMyTeam.API.DTOs.ContestService.ContestBoosters> boosters)
        {
            foreach (var booster in boosters)
            {
                booster.Active = true;
            }
        }

        private void ActivateAutomaticBoosters(System.Collections.Generic.List<Talvoto.BeatMyTeam.API.DTOs.ContestService.ContestBoosters> automaticBoosters)
        {
            foreach (var booster in automaticBoosters)
            {
                // BoosterId is cast straight to the enum; types without a case below keep the
                // Active value they arrived with.
                BoosterType boosterType = (BoosterType)booster.BoosterId;
                switch (boosterType)
                {
                    case BoosterType.AllNonLegendaryPlayers:
                        // No cards, or only a coach, means there are no players to qualify, so the
                        // booster is off.
                        if (ContestBindingModel.ContestRequestMap.ContestCards.Count == 0 || ContestBindingModel.ContestRequestMap.ContestCards.All(cc => cc.Coach))
                        {
                            booster.Active = false;
                            break;
                        }
                        // Active only when no non-coach card's Rarity equals "Legendary",
                        // ignoring case.
                        booster.Active = ContestBindingModel.ContestRequestMap.ContestCards.Where(cc => !cc.Coach).All(cc => !string.Equals(cc.Rarity, PersonRarity.Legendary.ToString(), StringComparison.OrdinalIgnoreCase));
                        break;
                    case BoosterType.Alliance:
                        if (ContestBindingModel.ContestRequestMap.ContestCards.Count == 0 || ContestBindingModel.ContestRequestMap.ContestCards.All(cc => cc.Coach))
                        {
                            booster.Active = false;
                            break;
                        }
                        // Counts distinct team names among players, ignoring case under the
                        // current culture. Active only when every player comes from a different
                        // team: teams A, a and B give 2 distinct names for 3 players, so it stays
                        // inactive.
                        var distinctNumberOfTeams = ContestBindingModel.ContestRequestMap.ContestCards.Where(cc => !cc.Coach).Select(cc => cc.PlayerTeamName).Distinct(System.StringComparer.CurrentCultureIgnoreCase).Count();
                        booster.Active = ContestBindingModel.ContestRequestMap.ContestCards.Where(cc => !cc.Coach).Count() == distinctNumberOfTeams;
                        break;
                    case BoosterType.PlayerInCompetingSport:
                        // Always inactive here, whatever the line-up.
                        booster.Active = false;
                        break;
                }
            }
        }
        #endregion
    }
}
