/*
 * Builds the state behind a contest's deck screen from the contest held in
 * ContestModel.ContestBindingModel and from inventory caching services resolved out of the Prism
 * container. The constructor calls Init, which fills the person slots (slot 0 for the coach, 1 to
 * 8 for players) and, outside training, the booster slots. It then fills the prize list for
 * training contests and, near kick-off, starts a one-second countdown. Non-training contests get a
 * two-page carousel (persons, then boosters), while training contests get only the persons page.
 * Each step reports exceptions to telemetry instead of throwing, so a failure in one step leaves
 * that step's state partly set and lets the later steps still run.
 */
using Talvoto.BeatMyTeam.API.DTOs;
using Talvoto.BeatMyTeam.API.DTOs.ContestService;
using Talvoto.BeatMyTeam.API.DTOs.CoreService;
using Talvoto.BeatMyTeam.API.DTOs.Enums;
using Talvoto.BeatMyTeam.API.DTOs.Shared;
using Talvoto.BeatMyTeam.XF.Helpers;
using Talvoto.BeatMyTeam.XF.Models;
using Talvoto.BeatMyTeam.XF.Services;
using Talvoto.BeatMyTeam.XF.Services.CachingServices;
using Prism;
using Prism.Mvvm;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.BindingModels
{
    public class DeckBindingModel : BindableBase
    {
        #region Properties
        /// <summary>
        /// The countdown timer reads this flag on every tick and ends itself once the flag is
        /// false. It is a plain auto-property, so changing it raises no change notification.
        /// </summary>
        public bool IsStarsIn { get; set; }
        public bool IsPersonAdding { get; set; }
        public DeckPersonCarouselBindingModel PersonCarouselModel { get; set; }
        public bool IsBoosterAdding { get; set; }
        public DeckBoosterCarouselBindingModel BoosterCarouselModel { get; set; }
        public bool IsDeckChanged { get; internal set; }
        private bool _Virtual;
        public bool Virtual 
        {
            get { return _Virtual; }
            set { SetProperty(ref _Virtual, value); }
        }
        public int MissingCoins { get; internal set; }
        public int DiamondCost { get; internal set; }
        public bool IsAutoSelect { get; internal set; }
        public CompetitionDto Competitions { get; internal set; }
        /// <summary>
        /// Holds the PersonRarity names in declaration order. SetPersons sorts contest cards by the
        /// index of their Rarity string in this array, descending, so a later-declared rarity comes
        /// first. A string that matches no name gets index -1 and sorts last.
        /// </summary>
        private string[] _lineupSortOrder = Enum.GetNames(typeof(PersonRarity));
        private string _trainingtype;
        private bool _IsSwipeEnabled;
        private string _startsIn;
        private int _personsCount;
        private int _boostersCount;
        public List<long> _teamIds;
        /// <summary>
        /// Built lazily on the first read: all home team ids followed by all away team ids from
        /// ContestRequestMap.Matches, duplicates kept. The first read therefore needs
        /// ContestBindingModel and its ContestRequestMap to be set. Init clears the cache so that
        /// the next read rebuilds it.
        /// </summary>
        public List<long> TeamIds
        {
            get
            {
                if (_teamIds == null)
                {
                    List<long> matchteams = new List<long>();
                    matchteams.AddRange(ContestBindingModel.ContestRequestMap.Matches.Select(s => s.HomeTeamId));
                    matchteams.AddRange(ContestBindingModel.ContestRequestMap.Matches.Select(s => s.AwayTeamId));
                    _teamIds = matchteams;
                }
                return _teamIds;
            }
        }
        private bool _matchesIsVisible;
        public bool IsClosing { get; internal set; }

        public bool MatchesIsVisible
        {
            get { return _matchesIsVisible; }
            set
            {
                // Assigned before the visibility change is raised: 0 when the matches are shown,
                // 180 when they are hidden.
                IsMatchesCollapse = value ? 0 : 180;
                SetProperty(ref _matchesIsVisible, value);

            }
        }

        /// <summary>
        /// Starts at 180, which matches the initial hidden state of _matchesIsVisible (false).
        /// </summary>
        private int _IsMatchesCollapse = 180;
        public int IsMatchesCollapse
        {
            get { return _IsMatchesCollapse; }
            set { SetProperty(ref _IsMatchesCollapse, value); }
        }

        private bool _RunFlagIsVisible;
        /// <summary>
        /// Resolved from the running Prism application's container while the fields are
        /// initialised, which happens before the constructor calls Init. Every catch block in this
        /// class reports through it.
        /// </summary>
        private readonly ITelemetryService _telemetryService = Prism.PrismApplicationBase.Current.Container.Resolve(typeof(ITelemetryService)) as ITelemetryService;
        public bool RunFlagIsVisible
        {
            get { return _RunFlagIsVisible; }
            set { SetProperty(ref _RunFlagIsVisible, value); }
        }

        private bool _IsBoosterFlashed;
        public int BoostersCount
        {
            get { return _boostersCount; }
            set { SetProperty(ref _boostersCount, value); }
        }

        public bool IsBoosterFlashed
        {
            get { return _IsBoosterFlashed; }
            set { SetProperty(ref _IsBoosterFlashed, value); }
        }
        public string TrainingType
        {
            get { return _trainingtype; }
            set { SetProperty(ref _trainingtype, value); }
        }

        public string StartsIn
        {
            get { return _startsIn; }
            set { SetProperty(ref _startsIn, value); }
        }

        private bool _StartFlagIsVisible;
        private int _carouseViewPosition;
        public int PersonsCount
        {
            get { return _personsCount; }
            set { SetProperty(ref _personsCount, value); }
        }

        public bool StartFlagIsVisible
        {
            get { return _StartFlagIsVisible; }
            set { SetProperty(ref _StartFlagIsVisible, value); }
        }
        public bool IsSwipeEnabled 
        { 
            get => _IsSwipeEnabled;
            set => SetProperty(ref _IsSwipeEnabled, value);
        }
        public int CarouseViewPosition
        {
            get { return _carouseViewPosition; }
            set
            {
                SetProperty(ref _carouseViewPosition, value);
                // The scroll is queued to the UI thread, and it reads CarouselView when it runs
                // rather than when the position is stored.
                Device.BeginInvokeOnMainThread(() => CarouselView.ScrollTo(value, position: ScrollToPosition.MakeVisible));
            }
        }

        private bool _ButtonPeopleIsActive;
        public CarouselView CarouselView { get; set; }
        public bool ButtonPeopleIsActive
        {
            get { return _ButtonPeopleIsActive; }
            set { SetProperty(ref _ButtonPeopleIsActive, value); }
        }

        private bool _startTrainingVisible;
        public bool StartTrainingVisible
        {
            get { return _startTrainingVisible; }
            set { SetProperty(ref _startTrainingVisible, value); }
        }
        private bool _ButtonBoosterIsActive;
        public bool ButtonBoosterIsActive
        {
            get { return _ButtonBoosterIsActive; }
            set { SetProperty(ref _ButtonBoosterIsActive, value); }
        }
        private bool _IsInventoryEmtpty;

        public bool IsInventoryEmtpty
        {
            get { return _IsInventoryEmtpty; }
            set { SetProperty(ref _IsInventoryEmtpty, value); }
        }

        private ContestBindingModel _contestBindingModel;
        public ContestBindingModel ContestBindingModel
        {
            get { return _contestBindingModel; }
            set { SetProperty(ref _contestBindingModel, value); }
        }

        private ObservableCollection<object> _carouselBindingModel;
        public ObservableCollection<object> CarouselBindingModel
        {
            get { return _carouselBindingModel; }
            set { SetProperty(ref _carouselBindingModel, value); }
        }

        private ObservableCollection<MatchBindingModel> _matches;
        public ObservableCollection<MatchBindingModel> Matches
        {
            get { return _matches; }
            set { SetProperty(ref _matches, value); }
        }
        #endregion Properties
        public DeckBindingModel()
        {
            // Running Init here means a new instance always reflects whatever contest ContestModel
            // holds at construction time.
            Init();
        }

        /// <summary>
        /// Public, so a caller can rebuild the whole deck state for the current contest. The cached
        /// team ids and the countdown flag are reset first, and ContestBindingModel is read before
        /// SetDeck because every later step depends on it. PersonCarouselModel is always replaced,
        /// whereas BoosterCarouselModel is replaced only for non-training contests.
        /// </summary>
        public void Init()
        {
            _teamIds = null;
            IsStarsIn = false;
            StartsIn = string.Empty;
            ButtonPeopleIsActive = true;
            ContestBindingModel = ContestModel.ContestBindingModel;
            PersonCarouselModel = new DeckPersonCarouselBindingModel();
            SetDeck();
            SetWinnings();
            SetStartRemaining();
        }
        /// <summary>
        /// Does nothing when there is no contest. Both branches fill the person slots, but only the
        /// non-training branch builds boosters.
        /// </summary>
        private void SetDeck()
        {
            try
            {
                if (ContestBindingModel != null)
                {
                    // The notification setting is copied from the request map only when a map
                    // exists. Otherwise the new carousel model keeps its own default.
                    if (ContestBindingModel.ContestRequestMap != null) PersonCarouselModel.NotificationState = ContestBindingModel.ContestRequestMap.ReceiveNotifications;
                    if (ContestBindingModel.SimpleContestType != ContestBindingModel.SimplifiedContestType.Training)
                    {
                        BoosterCarouselModel = new DeckBoosterCarouselBindingModel();
                        SetPersons();
                        SetBoosters();
                        // Both branches produce the same page order, persons then boosters. Only
                        // the starting page differs: position 1 opens on the boosters when the
                        // contest is a booster contest, and position 0 opens on the persons
                        // otherwise.
                        if (ContestBindingModel.IsBooster)
                        {
                            CarouselBindingModel = new ObservableCollection<object> { BoosterCarouselModel };
                            CarouselBindingModel.Insert(0, PersonCarouselModel);
                            CarouseViewPosition = 1;
                        }
                        else
                        {
                            CarouselBindingModel = new ObservableCollection<object> { PersonCarouselModel, BoosterCarouselModel };
                            CarouseViewPosition = 0;
                        }
                        // Swiping between the two pages is turned off once the combination is
                        // Filled. In training contests this is never set, so the field keeps its
                        // default of false.
                        IsSwipeEnabled = ContestBindingModel.CombinationStatus != CombinationStatus.Filled;
                    }
                    else
                    {
                        Virtual = true;
                        SetPersons();
                        CarouselBindingModel = new ObservableCollection<object> { PersonCarouselModel };
                        // Fast contests get the "Training_Fast" text, and every other training
                        // type gets "Training_Flash".
                        TrainingType = ContestBindingModel.ContestTypeId == (int)ContestType.Fast ? Translations.Get("Training_Fast") : Translations.Get("Training_Flash");
                    }
                }
            }
            catch (Exception x)
            {
                _telemetryService.TrackException(x);
            }
        }

        /// <summary>
        /// Builds nine empty slots: index 0 takes the coach and indexes 1 to 8 take players. The
        /// inventory is loaded only when ContestBindingModel.TeamIds is non-null. The tail of the
        /// method runs either way, so with no team ids the inventory ends up empty.
        /// </summary>
        private void SetPersons()
        {
            try
            {
                PersonCarouselModel.AllList = new ObservableCollection<DeckInventoryPersonBindingModel>();
                ObservableCollection<DeckPersonBindingModel> deckPersonsList = new ObservableCollection<DeckPersonBindingModel>{
                    new DeckPersonBindingModel(0),
                    new DeckPersonBindingModel(1),
                    new DeckPersonBindingModel(2),
                    new DeckPersonBindingModel(3),
                    new DeckPersonBindingModel(4),
                    new DeckPersonBindingModel(5),
                    new DeckPersonBindingModel(6),
                    new DeckPersonBindingModel(7),
                    new DeckPersonBindingModel(8)
                };
                if (ContestBindingModel.ContestRequestMap != null)
                {
                    // Rebuilds the contest's team ids from the current matches, home ids then away
                    // ids, whenever a request map exists. This replaces any earlier list.
                    ContestBindingModel.TeamIds = new List<long>();
                    ContestBindingModel.TeamIds.AddRange(ContestBindingModel.ContestRequestMap.Matches.Select(s => s.HomeTeamId));
                    ContestBindingModel.TeamIds.AddRange(ContestBindingModel.ContestRequestMap.Matches.Select(s => s.AwayTeamId));
                }
                if (ContestBindingModel.TeamIds != null)
                {
                    ICompetitionsCachingService _competitionsCachingService = Prism.PrismApplicationBase.Current.Container.Resolve(typeof(ICompetitionsCachingService)) as ICompetitionsCachingService;
                    CompetitionDto competition = _competitionsCachingService.Get().FirstOrDefault(c => c.Id == ContestBindingModel.CompetitionId);
                    IInventoryPersonsCachingService _inventoryPersonsCachingService = Prism.PrismApplicationBase.Current.Container.Resolve(typeof(IInventoryPersonsCachingService)) as IInventoryPersonsCachingService;
                    List<InventoryPersonDto> coachlist = _inventoryPersonsCachingService.GetCoaches(competition.Id).ToList();
                    List<InventoryPersonDto> personlist = _inventoryPersonsCachingService.GetPlayers(ContestBindingModel.TeamIds.ToArray(), competition.Id, competition.HasDynamicPlayerPool).ToList();
                    if (personlist != null)
                    {
                        // Players with no rarity and legacy cards are dropped, and the rest are
                        // ordered by rarity from highest to lowest.
                        List<InventoryPersonDto> orderedlist = personlist.Where(p => p.Person.Rarity != null && !p.IsLegacy).OrderByDescending(p => p.Person.Rarity).ToList();
                        PersonCarouselModel.AllList = new ObservableCollection<DeckInventoryPersonBindingModel>(orderedlist.Select(c => new DeckInventoryPersonBindingModel(c)));
                        if (ContestBindingModel.ContestRequestMap != null)
                        {
                            // Placed player cards are sorted by _lineupSortOrder and then assigned
                            // by position: the card at list index i-1 goes to slot i. A card that
                            // is not in the filtered inventory leaves its slot empty but still
                            // uses up the index. For example, with cards A, B and C where B is
                            // missing, slots 1 and 3 are filled and slot 2 stays empty.
                            List<ContestCards> personDtos = ContestBindingModel.ContestRequestMap.ContestCards.Where(person => !person.Coach).OrderByDescending(r => Array.IndexOf(_lineupSortOrder, r.Rarity)).ToList();
                            for (int i = 1; i <= personDtos.Count; i++)
                            {
                                DeckInventoryPersonBindingModel icardPerson = PersonCarouselModel.AllList.FirstOrDefault(p => p.Id == personDtos[i - 1].InventoryCardId);
                                if (icardPerson != null)
                                {
                                    deckPersonsList[i].Update(icardPerson);
                                    deckPersonsList[i].Captain = personDtos[i - 1].Captain;
                                    // Marks the inventory entry as already in the deck.
                                    icardPerson.Added = true;
                                }
                            }
                        }
                    }
                    if (coachlist != null)
                    {
                        // Excludes coaches whose rarity is Default or null, and sorts the rest by
                        // rarity from highest to lowest.
                        List<InventoryPersonDto> orderedCoachList = coachlist.Where(p => p.Person.Rarity != PersonRarity.Default && p.Person.Rarity != null).OrderByDescending(p => p.Person.Rarity).ToList();
                        if (orderedCoachList != null)
                        {
                            foreach (var coachDto in orderedCoachList)
                            {
                                // Each coach is inserted at the front, which reverses the sorted
                                // order and places all coaches ahead of the players. For example,
                                // coaches sorted as X, Y, Z give the list Z, Y, X, followed by the
                                // players.
                                PersonCarouselModel.AllList.Insert(0, new DeckInventoryPersonBindingModel(coachDto));
                            }
                            if(ContestBindingModel.ContestRequestMap != null)
                            {
                                ContestCards coach = ContestBindingModel.ContestRequestMap.ContestCards.FirstOrDefault(person => person.Coach);
                                // The coach slot is filled from the contest card itself rather
                                // than from an inventory entry, so no coach entry in AllList is
                                // marked Added.
                                if (coach != null) deckPersonsList[0].Update(coach);
                            }
                        }
                    }
                    if(ContestBindingModel.SimpleContestType != ContestBindingModel.SimplifiedContestType.Training)
                    {
                        PersonCarouselModel.IsLoaded = true;
                    }
                    else
                    {
                        // Training contests show their inventory as loaded only once the user has
                        // completed the first-time experience.
                        PersonCarouselModel.IsLoaded = Settings.UserInfo.FtueCompleted ? true : false;
                    }
                    
                }
                PersonCarouselModel.DeckPersons = deckPersonsList;
                PersonCarouselModel.InventoryIsLoading = false;
                // InventoryPersons is a new collection holding the same entries as AllList. The
                // counts below therefore include coaches.
                PersonCarouselModel.InventoryPersons = new ObservableCollection<DeckInventoryPersonBindingModel>(PersonCarouselModel.AllList);
                PersonsCount = PersonCarouselModel.InventoryPersons.Count();
                // For example, 3 persons shows the buy-pack prompt, 4 hides it, and 0 also hides
                // auto-select.
                PersonCarouselModel.IsBuyPackVisible = PersonsCount <= 3;
                PersonCarouselModel.IsAutoSelectVisible = PersonsCount > 0;
                PersonCarouselModel.UpgradeAllVisible = PersonCarouselModel.InventoryPersons.Where(p => p.Upgradeable).Count() > 0;
                // The && is evaluated before the conditional, so this is true only when the
                // inventory is empty and the first-time experience has been completed.
                IsInventoryEmtpty = PersonCarouselModel.InventoryPersons.Count == 0 && Settings.UserInfo.FtueCompleted ? true : false;
            }
            catch (Exception x)
            {
                _telemetryService.TrackException(x);
            }
        }

        /// <summary>
        /// Acts only on training contests. It always replaces ContestBindingModel.Prizes, with an
        /// empty collection when there is no request map or it holds no winnings. Each amount is
        /// stored as its default string form, and each prize type id is copied unchanged.
        /// </summary>
        public void SetWinnings()
        {
            try
            {
                if (ContestBindingModel != null && ContestBindingModel.SimpleContestType == ContestBindingModel.SimplifiedContestType.Training)
                {
                    ObservableCollection<ContestWinningsBindingModel> prizelist = new ObservableCollection<ContestWinningsBindingModel>();
                    if (ContestBindingModel.ContestRequestMap != null && ContestBindingModel.ContestRequestMap.ContestWinnings.Any())
                    {
                        foreach (var prize in ContestBindingModel.ContestRequestMap.ContestWinnings)
                        {
                            prizelist.Add(new ContestWinningsBindingModel
                            {
                                Amount = $"{prize.Amount}",
                                PrizeTypeId = prize.PrizeTypeId
                            });
                        }
                    }
                    ContestBindingModel.Prizes = new ObservableCollection<ContestWinningsBindingModel>(prizelist);
                }
            }
            catch (Exception x)
            {
                _telemetryService.TrackException(x);
            }
        }
        /// <summary>
        /// Fills the deck booster slots from the contest's saved boosters and builds the booster
        /// inventory, with one entry for each booster type that is not automatic.
        /// </summary>
        private void SetBoosters()
        {
            try
            {
                IInventoryBoostersCachingService _inventoryBoostersCachingService = Prism.PrismApplicationBase.Current.Container.Resolve(typeof(IInventoryBoostersCachingService)) as IInventoryBoostersCachingService;
                List<BoosterDto> boostertypelist = _inventoryBoostersCachingService.GetBoosterTypes().Where(b => !b.IsAutomatic).ToList();
                // OrderBy on a bool puts non-automatic inventory boosters (false) ahead of
                // automatic ones (true).
                List<InventoryBoosterDto> invboosterlist = _inventoryBoostersCachingService.Get().OrderBy(ib => ib.Booster.IsAutomatic).ToList();
                var deckBoosterList = new ObservableCollection<DeckInventoryBoosterBindingModel>();
                if (ContestBindingModel.ContestRequestMap == null)
                {
                    // A contest without a request map starts with four empty slots, indexed 0 to
                    // 3.
                    BoosterCarouselModel.DeckBoosters = new ObservableCollection<DeckBoosterBindingModel>
                    {
                        new DeckBoosterBindingModel(0),
                        new DeckBoosterBindingModel(1),
                        new DeckBoosterBindingModel(2),
                        new DeckBoosterBindingModel(3)
                    };
                }
                else
                {
                    List<ContestBoosters> deckBoosterLoadedList = ContestBindingModel.ContestRequestMap.ContestBoosters.Where(booster => !booster.Automatic).ToList();
                    List<ContestBoosters> deckBoosterAutomaticList = ContestBindingModel.ContestRequestMap.ContestBoosters.Where(booster => booster.Automatic).ToList();
                    ObservableCollection <DeckBoosterBindingModel> deckBoosterListAvailable = new ObservableCollection<DeckBoosterBindingModel>()
                    {
                        new DeckBoosterBindingModel(0),
                        new DeckBoosterBindingModel(1),
                        new DeckBoosterBindingModel(2),
                        new DeckBoosterBindingModel(3)
                    };
                    foreach (ContestBoosters item in deckBoosterLoadedList)
                    {
                        // Non-automatic saved boosters fill slots by their position in the loaded
                        // list, starting at 0. The price shown comes from the inventory entry with
                        // the same InventoryCardId.
                        DeckBoosterBindingModel deckBooster = deckBoosterListAvailable[deckBoosterLoadedList.IndexOf(item)];
                        InventoryBoosterDto boosterPrice = invboosterlist.FirstOrDefault(b => b.Id == item.InventoryCardId);
                        deckBooster.Update(item);
                        deckBooster.PurchasePriceAmount = boosterPrice.Booster.PurchasePrice;
                        deckBooster.PurchasePriceCurrency = boosterPrice.Booster.PurchaseCurrency;
                        BoosterCarouselModel.LoadedBoosterIds.Add(item.InventoryCardId);
                    }
                    foreach(ContestBoosters invbooster in deckBoosterAutomaticList)
                    {
                        // Automatic boosters are appended after the four fixed slots as extra
                        // entries. DeckBoosters can therefore hold more than four items, and each
                        // of their ids is still recorded as loaded.
                        deckBoosterListAvailable.Add(new DeckBoosterBindingModel(invbooster));
                        BoosterCarouselModel.LoadedBoosterIds.Add(invbooster.InventoryCardId);
                    }
                    BoosterCarouselModel.DeckBoosters = deckBoosterListAvailable;
                }
                foreach (var booster in boostertypelist)
                {
                    // An owned booster type is listed from the inventory entry that matches its
                    // type id. An unowned type is listed from the type itself, locked or unlocked
                    // by division.
                    InventoryBoosterDto invbooster = invboosterlist.FirstOrDefault(ib => ib.Booster.Id == booster.Id);
                    if (invbooster != null)
                    {
                        deckBoosterList.Add(new DeckInventoryBoosterBindingModel(invbooster));
                    }
                    else
                    {
                        // The type is unlocked once the user's division reaches its unlock level.
                        // For example, division 3 against an unlock level of 5 is locked, while
                        // division 5 against 5 is unlocked.
                        if (Settings.UserInfo.DivisionLevel >= booster.UnlockDivisionLevel)
                        {
                            deckBoosterList.Add(new DeckInventoryBoosterBindingModel(booster, isLocked: false));
                        }
                        else
                        {
                            deckBoosterList.Add(new DeckInventoryBoosterBindingModel(booster, isLocked: true));
                        }
                    }
                }
                BoosterCarouselModel.InventoryBoosters = deckBoosterList;
                // The count adds up Copies across every inventory entry, owned and unowned alike.
                BoostersCount = deckBoosterList.Sum(b => b.Copies.Value);
            }
            catch (Exception x)
            {
                _telemetryService.TrackException(x);
            }
        }
        /// <summary>
        /// Starts a countdown only when the combination is Filling or Pending and the start time is
        /// at most one day away. A start time already in the past also gives a difference of one
        /// day or less, so it passes this check.
        /// </summary>
        private void SetStartRemaining()
        {
            try
            {
                if (ContestBindingModel != null)
                {
                    if (ContestBindingModel.CombinationStatus == CombinationStatus.Filling || ContestBindingModel.CombinationStatus == CombinationStatus.Pending)
                    {
                        if ((ContestBindingModel.DateStart - DateTime.Now) <= TimeSpan.FromDays(1))
                        {
                            IsStarsIn = true;
                            // Each tick recomputes the remaining time from the clock, so the
                            // countdown does not drift. Returning false ends the timer: this
                            // happens when IsStarsIn has been cleared, when one second or less
                            // remains, or when a tick throws, and the text is cleared in the first
                            // two cases.
                            Device.StartTimer(TimeSpan.FromSeconds(1), () =>
                            {
                                try
                                {
                                    if (!IsStarsIn)
                                    {
                                        StartsIn = string.Empty;
                                        return false;
                                    }
                                    else
                                    {
                                        TimeSpan timestart = ContestBindingModel.DateStart - DateTime.Now;
                                        if(timestart <= TimeSpan.FromSeconds(1))
                                        {
                                            StartsIn = string.Empty;
                                            return false;
                                        }
                                        else
                                        {
                                            // Shows the hours, minutes and seconds components. For
                                            // example, 2 h 5 min 9 s remaining becomes "02:05:09",
                                            // and the one-day limit keeps the value within the
                                            // range of the hh field.
                                            StartsIn = timestart.ToString(@"hh\:mm\:ss", Settings.DateTimeCulture);
                                            return IsStarsIn;
                                        }
                                        
                                    }
                                }
                                catch (Exception x)
                                {
                                    _telemetryService.TrackException(x);
                                    return false;
                                }
                            });
                        }
                    }
                }
            }
            catch (Exception x)
            {
                _telemetryService.TrackException(x);
            }
        }
    }
}
