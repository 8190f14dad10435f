using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Talvoto.BeatMyTeam.API.DTOs.ContestService;
using Talvoto.BeatMyTeam.API.DTOs.CoreService;
using Talvoto.BeatMyTeam.API.DTOs.Enums;
using Talvoto.BeatMyTeam.API.DTOs.Shared;
using FFImageLoading.Forms;
using Talvoto.BeatMyTeam.XF.Events;
using Talvoto.BeatMyTeam.XF.Helpers;
using Talvoto.BeatMyTeam.XF.Views;
using Settings = Talvoto.BeatMyTeam.XF.Helpers.Settings;
using Prism;
using Prism.Commands;
using Prism.Navigation;
using Xamarin.Forms;
using ImageSource = Xamarin.Forms.ImageSource;
using Talvoto.BeatMyTeam.XF.Enums;
using Talvoto.BeatMyTeam.XF.Services.CachingServices;
using Talvoto.BeatMyTeam.XF.Services;

namespace Talvoto.BeatMyTeam.XF.BindingModels
{
    public class ContestBindingModel : BindingModelBase, IComparable
    {
        private double _progress;
        private bool _IsClicked;
        private bool _IsClaimed;
        private Medal? _medalType;
        private string _startDate;
        private string _startTime;
        private ImageSource _image;
        private string _competition;
        private int? _availablePlayers;
        private string _competitionArea;
        private int _matchCount;
        private string _contestTypeText;
        private string _buttonDynamicText;
        private object _dynamicTappedCommand;
        private CombinationStatus _combinationStatus;
        private long _contestTypeId;
        private DateTime _dateStart;
        private string _remainingTime;
        private long? _leaderboardPosition;
        private string _SimpleContestTypeText;
        public ObservableCollection<ContestWinningsBindingModel> _prizes;
        private DelegateCommand _MatchesTappedCommand;
        private string _SimpleContestTypeTextColor;
        private string _LeaderboardPositionText;
        private bool _IsProgress;
        private string _MatchCountText;
        private ImageSource _ButtonDynamicImage;
        private double _ButtonDynamicTextFontSize;
        private ImageSource _MedalTypeImage;
        private string _ContestTypeDurationText;
        public long _contestId;

        #region BindableProperties  

        /// <summary>
        /// ContestTypeText
        /// </summary>
        public string ContestTypeText
        {
            get { return _contestTypeText; }
            set { SetProperty(ref _contestTypeText, value); }
        }

        /// <summary>
        /// LeaderboardPosition
        /// </summary>
        public long? LeaderboardPosition
        {
            get { return _leaderboardPosition; }
            set
            {
                SetProperty(ref _leaderboardPosition, value);

                if (value != null)
                {
                    switch (value)
                    {
                        case 1:
                            LeaderboardPositionText = Translations.Get("ST");
                            break;
                        case 2:
                            LeaderboardPositionText = Translations.Get("ND");
                            break;
                        case 3:
                            LeaderboardPositionText = Translations.Get("RD");
                            break;
                        case 0:
                            LeaderboardPositionText = string.Empty;
                            break;
                        default:
                            LeaderboardPositionText = Translations.Get("TH");
                            break;
                    }
                }
                else
                {
                    LeaderboardPositionText = Translations.Get("TH");
                }

                if ((MedalTypeImage != null)) LeaderboardPositionText = string.Empty;
            }
        }

        /// <summary>
        /// RemainingTime
        /// </summary>
        public string RemainingTime
        {
            get { return _remainingTime; }
            set { SetProperty(ref _remainingTime, value); }
        }

        /// <summary>
        /// Start date
        /// </summary>
        public string StartDate
        {
            get { return _startDate; }
            set { SetProperty(ref _startDate, value); }
        }

        /// <summary>
        /// Start time
        /// </summary>
        public string StartTime
        {
            get { return _startTime; }
            set { SetProperty(ref _startTime, value); }
        }

        /// <summary>
        /// Image
        /// </summary>
        public ImageSource Image
        {
            get { return _image; }
            set { SetProperty(ref _image, value); }
        }

        /// <summary>
        /// Progress
        /// </summary>
        public double Progress
        {
            get { return _progress; }
            set
            {
                SetProperty(ref _progress, value);
                IsProgress = value >= 0;
            }
        }

        /// <summary>
        /// Competition
        /// </summary>
        public string Competition
        {
            get { return _competition; }
            set { SetProperty(ref _competition, value); }
        }

        /// <summary>
        /// Available players
        /// </summary>
        public int? AvailablePlayers
        {
            get { return _availablePlayers; }
            set { SetProperty(ref _availablePlayers, value); }
        }

        /// <summary>
        /// Competition area
        /// </summary>
        public string CompetitionArea
        {
            get { return _competitionArea; }
            set { SetProperty(ref _competitionArea, value); }
        }

        /// <summary>
        /// Competition id
        /// </summary>
        public long CompetitionId { get; set; }

        /// <summary>
        /// Match Count
        /// </summary>
        public int MatchCount
        {
            get { return _matchCount; }
            set
            {
                SetProperty(ref _matchCount, value);
                var matchText = value > 1 ? Translations.Get("Matches") : Translations.Get("Match");
                MatchCountText = $"{matchText}" + " " + $"({value})";

            }
        }

        /// <summary>
        /// ButtonDynamicText
        /// </summary>
        public string ButtonDynamicText
        {
            get { return _buttonDynamicText; }
            set
            {
                SetProperty(ref _buttonDynamicText, value);

                if (value.Contains(Translations.Get("JOIN")))
                {
                    ButtonDynamicImage = ImageSource.FromFile("contest_button_blue_bg");
                    ButtonDynamicTextFontSize = 13;
                    return;
                }
                else if (value.Contains(Translations.Get("CLAIM WINNINGS")))
                {
                    ButtonDynamicImage = ImageSource.FromFile("contest_button_blue_bg");
                    ButtonDynamicTextFontSize = 13;
                    return;
                }

                ButtonDynamicImage = (SimpleContestType == SimplifiedContestType.Training) ? ImageSource.FromFile("contest_button_purple_bg") : ButtonDynamicImage = ImageSource.FromFile("contest_button_green_bg");
                ButtonDynamicTextFontSize = 13;
                return;
            }
        }

        /// <summary>
        /// IsClicked
        /// </summary>
        public bool IsClicked
        {
            get { return _IsClicked; }
            set { SetProperty(ref _IsClicked, value); }
        }

        /// <summary>
        /// IsClaimed
        /// </summary>
        public bool IsClaimed
        {
            get { return _IsClaimed; }
            set { SetProperty(ref _IsClaimed, value); }
        }

        /// <summary>
        /// MedalType
        /// </summary>
        public Medal? MedalType
        {
            get { return _medalType; }
            set
            {
                SetProperty(ref _medalType, value);

                if (value != null)
                {
                    switch (value)
                    {
                        case Medal.Bronze: MedalTypeImage = ImageSource.FromFile("medal_bronze"); break;
                        case Medal.Silver: MedalTypeImage = ImageSource.FromFile("medal_silver"); break;
                        case Medal.Gold: MedalTypeImage = ImageSource.FromFile("medal_gold"); break;
                    }
                }
            }
        }

        /// <summary>
        /// This get set for contest status
        /// </summary>
        public CombinationStatus CombinationStatus
        {
            get { return _combinationStatus; }
            set { SetProperty(ref _combinationStatus, value); }
        }

        public object DynamicTappedCommand
        {
            get { return _dynamicTappedCommand; }
            set { SetProperty(ref _dynamicTappedCommand, value); }
        }

        public long ContestTypeId
        {
            get { return _contestTypeId; }
            set
            {
                SetProperty(ref _contestTypeId, value);

                switch (SimpleContestType)
                {
                    case ContestBindingModel.SimplifiedContestType.Real:

                        SimpleContestTypeTextColor = "#00c6ff";
                        SimpleContestTypeText = Translations.Get("REAL");
                        break;

                    case ContestBindingModel.SimplifiedContestType.Virtual:

                        SimpleContestTypeTextColor = "#98ff00";
                        SimpleContestTypeText = Translations.Get("VIRTUAL");
                        break;

                    case ContestBindingModel.SimplifiedContestType.Training:
                    default:

                        if (value == (long)ContestType.Flash)
                        {
                            ContestTypeDurationText = Translations.Get("FLASH");
                            break;
                        }
                        if (value == (long)ContestType.Rush)
                        {
                            ContestTypeDurationText = Translations.Get("FAST");
                            break;
                        }
                        break;

                }
            }
        }

        /// <summary>
        /// IsProgress
        /// </summary>
        public bool IsProgress
        {
            get { return _IsProgress; }
            set { SetProperty(ref _IsProgress, value); }
        }

        /// <summary>
        /// SimpleContestTypeTextColor
        /// </summary>
        public string SimpleContestTypeTextColor
        {
            get { return _SimpleContestTypeTextColor; }
            set { SetProperty(ref _SimpleContestTypeTextColor, value); }
        }

        /// <summary>
        /// SimpleContestTypeText
        /// </summary>
        public string SimpleContestTypeText
        {
            get { return _SimpleContestTypeText; }
            set { SetProperty(ref _SimpleContestTypeText, value); }
        }

        public DateTime DateStart
        {
            get { return _dateStart; }
            set
            {
                StartTime = value.ToString("HH:mm", Settings.DateTimeCulture);

                StartDate = value.Date.ToString("MMM dd", Settings.DateTimeCulture).ToUpper();

                SetProperty(ref _dateStart, value);

                RaisePropertyChanged(nameof(StartDate));
                RaisePropertyChanged(nameof(StartTime));
            }
        }

        public ObservableCollection<ContestWinningsBindingModel> Prizes
        {
            get { return _prizes; }
            set { SetProperty(ref _prizes, value); }
        }

        public ContestTypeRulesDto ContestTypeRules => GetRules(_contestTypeId);

        public SimplifiedContestType SimpleContestType => Convert(_contestTypeId);

        #endregion
        #region UnusedProperties  

        public bool IsHeader { get; set; }

        public long CombinationId { get; set; }

        public List<long> TeamIds { get; set; }

        public long ContestRequestId { get; set; }

        public CombinationDto Combination { get; set; }

        /// <summary>
        /// MatchesTappedCommand
        /// </summary>
        public DelegateCommand MatchesTappedCommand
        {
            get
            {
                return _MatchesTappedCommand ?? (_MatchesTappedCommand = new DelegateCommand(async () => { await DisplayMatchesTapped(); }));
            }
        }

        /// <summary>
        /// IsTimer
        /// </summary>		
        public bool IsTimer { get; set; }

        /// <summary>
        /// DateEnd
        /// </summary>		
        public DateTime DateEnd { get; set; }

        public CombinationType CombinationType { get; set; }

        public List<MedalPrizeDto> MedalPrizes { get; set; }

        public ContestRequestExtendedMap ContestRequestMap { get; set; }
        public bool IsBooster { get; internal set; }

        /// <summary>
        /// LeaderboardPositionText
        /// </summary>
        public string LeaderboardPositionText
        {
            get { return _LeaderboardPositionText; }
            set { SetProperty(ref _LeaderboardPositionText, value); }
        }

        /// <summary>
        /// MatchCountText
        /// </summary>
        public string MatchCountText
        {
            get { return _MatchCountText; }
            set { SetProperty(ref _MatchCountText, value); }
        }

        /// <summary>
        /// ButtonDynamicImage
        /// </summary>
        public ImageSource ButtonDynamicImage
        {
            get { return _ButtonDynamicImage; }
            set { SetProperty<ImageSource>(ref _ButtonDynamicImage, value); }
        }

        /// <summary>
        /// ContestId
        /// </summary>
        public long ContestId
        {
            get { return _contestId; }
            set { SetProperty(ref _contestId, value); }
        }

        /// <summary>
        /// ButtonDynamicTextFontSize
        /// </summary>
        public double ButtonDynamicTextFontSize
        {
            get { return _ButtonDynamicTextFontSize; }
            set { SetProperty(ref _ButtonDynamicTextFontSize, value); }
        }


        /// <summary>
        /// MedalTypeImage
        /// </summary>
        public ImageSource MedalTypeImage
        {
            get { return _MedalTypeImage; }
            set
            {
                //this is to support medal image rendering.
                LeaderboardPositionText = string.Empty;

                SetProperty(ref _MedalTypeImage, value);

            }
        }

        /// <summary>
        /// ContestTypeDurationText
        /// </summary>
        public string ContestTypeDurationText
        {
            get { return _ContestTypeDurationText; }
            set { SetProperty(ref _ContestTypeDurationText, value); }
        }

        public bool IsAnimation { get; internal set; }
        #endregion
        #region Constructor

        public ContestBindingModel()
        {
        }

        public ContestBindingModel(List<ContestBindingModel> combinations, int i)
        {
            var dateStart = combinations[i].DateStart;
            var dateStarString = combinations[i].StartDate;

            DateStart = dateStart;

            if (i == 0)
            {
                if (dateStart.Date == DateTime.Now.Date)
                {
                    IsHeader = true;
                    StartDate = Translations.Get("TODAY");
                }
                else
                {
                    IsHeader = true;
                    StartDate = dateStarString;
                }
            }
            else
            {
                var dateStartPrevious = combinations[i - 1].DateStart;

                if (dateStart.Date != dateStartPrevious.Date)
                {
                    if (dateStart.Date == DateTime.Now.Date)
                    {
                        IsHeader = true;
                        StartDate = Translations.Get("TODAY");
                    }
                    else
                    {
                        IsHeader = true;
                        StartDate = dateStarString;
                    }
                }
            }
        }

        public ContestBindingModel(List<JoinedCombinationDto> combinations, int i)
        {
            var dateStart = combinations[i].Combination.StartDate.ToLocalTime();
            var dateStarString = dateStart.ToString("MMM dd", Settings.DateTimeCulture).ToUpper();

            DateStart = dateStart;

            if (i == 0)
            {
                if (dateStart.Date == DateTime.Now.Date)
                {
                    IsHeader = true;
                    StartDate = Translations.Get("TODAY");
                }
                else
                {
                    IsHeader = true;
                    StartDate = dateStarString;
                }
            }
            else
            {
                var dateStartPrevious = combinations[i - 1].Combination.StartDate.ToLocalTime();

                if (dateStart.Date != dateStartPrevious.Date)
                {
                    if (dateStart.Date == DateTime.Now.Date)
                    {
                        IsHeader = true;
                        StartDate = Translations.Get("TODAY");
                    }
                    else
                    {
                        IsHeader = true;
                        StartDate = dateStarString;
                    }
                }
            }
        }

        public ContestBindingModel(ContestBindingModel combination)
        {
            Image = combination.Image;
            DateEnd = combination.DateEnd;
            MedalType = combination.MedalType;
            DateStart = combination.DateStart;
            MatchCount = combination.MatchCount;
            Combination = combination.Combination;
            Competition = combination.Competition;
            MedalPrizes = combination.MedalPrizes;
            CombinationId = combination.CombinationId;
            ContestTypeId = combination.ContestTypeId;
            CompetitionId = combination.CompetitionId;
            CompetitionArea = combination.CompetitionArea;
            CombinationType = combination.CombinationType;
            ContestRequestId = combination.ContestRequestId;
            CombinationStatus = combination.CombinationStatus;
            ContestRequestMap = combination.ContestRequestMap;

            ButtonDynamicText = Translations.Get("ADD PLAYERS");
            DynamicTappedCommand = new DelegateCommand(EditContest);


            if (combination.CombinationStatus == CombinationStatus.Published || combination.CombinationStatus == CombinationStatus.Creating)
            {
                ButtonDynamicText = Translations.Get("ADD PLAYERS");
            }
            else if (combination.CombinationStatus == CombinationStatus.Ongoing)
            {
                ButtonDynamicText = (combination.SimpleContestType == SimplifiedContestType.Training) ?
                Translations.Get("VIEW") : Translations.Get("EDIT");

                var lastMatchDate = combination.ContestRequestMap.Matches.Select(x => x.UtcStartDate.Value).ToList().Max();

                DateEnd = (lastMatchDate.ToLocalTime()) + TimeSpan.FromMinutes(105);
                LeaderboardPosition = combination.ContestRequestMap.ContestLeaderboard.FirstOrDefault(l => l.UserId == Settings.UserInfo.Id)?.Rank;
                SetContestTimer();
            }
        }

        /// <summary>
        /// This constructor is for AddedContest
        /// </summary>
        public ContestBindingModel(JoinedCombinationDto combination)
        {
            SetCombination(combination);

            if (combination.Combination.Status == CombinationStatus.Closed)
            {
                MedalPrizes = combination.MedalPrizes;
                IsClaimed = !combination.MedalPrizesClaimed ?? true;
                ButtonDynamicText = (combination.MedalPrizesClaimed ?? true) ? Translations.Get("SUMMARY") : Translations.Get("CLAIM WINNINGS");
                DynamicTappedCommand = (combination.MedalPrizesClaimed ?? true) ? new DelegateCommand(EditContest) : new DelegateCommand(ClaimWinnings);
            }
            else
            {
                ButtonDynamicText = Translations.Get("EDIT");
                DynamicTappedCommand = new DelegateCommand(EditContest);
            }
        }

        public ContestBindingModel(JoinedCombinationDto combination, ContestRequestExtendedMap contestMapFromService, int playerCount)
        {
            SetCombination(combination);
            ContestRequestMap = contestMapFromService;
            ButtonDynamicText = (playerCount == 0) ? Translations.Get("ADD PLAYERS") : Translations.Get("EDIT");
            DynamicTappedCommand = new DelegateCommand(EditContest);
        }

        public ContestBindingModel(JoinedCombinationDto combination, ContestRequestExtendedMap contestMapFromService, bool dummy)
        {
            SetCombination(combination);
            MedalPrizes = combination.MedalPrizes;
            ContestRequestMap = contestMapFromService;
            IsClaimed = !combination.MedalPrizesClaimed ?? true;
            ButtonDynamicText = (combination.MedalPrizesClaimed ?? true) ? Translations.Get("SUMMARY") : Translations.Get("CLAIM WINNINGS");
            LeaderboardPosition = combination.Medal == null
                ? contestMapFromService.ContestLeaderboard?.FirstOrDefault(l => l.UserId == Settings.UserInfo.Id)?.Rank
                : null;
            DynamicTappedCommand = (combination.MedalPrizesClaimed ?? true) ? new DelegateCommand(EditContest) : new DelegateCommand(ClaimWinnings);
        }

        public ContestBindingModel(ScheduledCombinationDto combination)
        {
            IsHeader = false;
            CombinationId = combination.Id;
            TeamIds = new List<long>();
            TeamIds.AddRange(combination.Matches.Select(s => s.HomeTeamId));
            TeamIds.AddRange(combination.Matches.Select(s => s.AwayTeamId));
            MatchCount = combination.MatchesCount;
            AvailablePlayers = combination.AvailablePlayers;
            Competition = combination.Competition.Name.ToUpper();
            DateStart = combination.StartDate.Value.ToLocalTime();
            ContestRequestId = combination.UserContestRequestId != null ? combination.UserContestRequestId.Value : 0;
            Image = ((combination.Competition.Area.Name.Replace(' ', '_') ?? string.Empty));
            CompetitionArea = combination.Competition.Area.Name;
            CompetitionId = combination.Competition.Id;
            ContestTypeId = (int)ConvertCombinationType(combination.CombinationTypeId);

            if (combination.UserContestRequestId == null)
            {
                ButtonDynamicText = Translations.Get("JOIN");
                DynamicTappedCommand = new DelegateCommand(JoinContest);
            }
            else
            {
                ButtonDynamicText = Translations.Get("EDIT");
                DynamicTappedCommand = new DelegateCommand(EditContest);
            }
        }

        public ContestBindingModel(JoinedCombinationDto combination, ContestRequestExtendedMap contestMapFromService)
        {
            SetCombination(combination);

            ContestRequestMap = contestMapFromService;
            ButtonDynamicText = Translations.Get("EDIT");
            DynamicTappedCommand = new DelegateCommand(EditContest);

            if (contestMapFromService != null)
            {
                LeaderboardPosition = contestMapFromService.ContestLeaderboard.FirstOrDefault(l => l.UserId == Settings.UserInfo.Id)?.Rank;

                var lastMatchDate = contestMapFromService.Matches.Select(x => x.UtcStartDate.Value).ToList();

                DateEnd = (lastMatchDate.Max().ToLocalTime()) + TimeSpan.FromMinutes(105);

                SetContestTimer();
            }
        }

        #endregion

        #region Methods

        private void JoinContest()
        {
            if (IsBusy) return;

#if !AGGRESSIVETAP
            IsBusy = true;
#endif

            MessagingCenter.Send<ContestBindingModel>(this, MessagingEvents.NavigateJoinDeck);

#if !AGGRESSIVETAP
            IsBusy = false;
#endif
        }

        private void EditContest()
        {
            if (IsBusy) return;

#if !AGGRESSIVETAP
            IsBusy = true;
#endif

            MessagingCenter.Send<ContestBindingModel>(this, MessagingEvents.NavigateEditContest);

#if !AGGRESSIVETAP
            IsBusy = false;
#endif
        }

        private void ClaimWinnings()
        {
            if (IsBusy) return;

#if !AGGRESSIVETAP
            IsBusy = true;
#endif

            MessagingCenter.Send<ContestBindingModel>(this, MessagingEvents.NavigateClaimWinnings);

#if !AGGRESSIVETAP
            IsBusy = false;
#endif
        }

        async Task DisplayMatchesTapped()
        {
            if (IsBusy) return;

#if !AGGRESSIVETAP
            IsBusy = true;
#endif

            var navigationService = PrismApplicationBase.Current.Container.Resolve(typeof(BMTNavigationService)) as BMTNavigationService;

            await navigationService.Navigate(new Matches(), PageType.Popup);

            MessagingCenter.Send<object, ContestBindingModel>(this, MessagingEvents.SetMatchesPopup, this);

#if !AGGRESSIVETAP
            IsBusy = false;
#endif
        }

        public void Update()
        {
            if (CombinationStatus == CombinationStatus.Closed)
            {
                ButtonDynamicText = Translations.Get("SUMMARY");
            }
            else if (CombinationStatus == CombinationStatus.Creating)
            {
                ButtonDynamicText = Translations.Get("ADD PLAYERS");
            }
            else
            {
                ButtonDynamicText = Translations.Get("EDIT");
            }
            DynamicTappedCommand = new DelegateCommand(EditContest);
            IsClaimed = false;
        }

        private void SetContestTimer()
        {
            if (ContestTypeId == (long)ContestTypes.Premium)
            {
                DateEnd = DateStart + TimeSpan.FromMinutes(8);
            }
            else if (ContestTypeId == (long)ContestTypes.Standard)
            {
                DateEnd = DateStart + TimeSpan.FromSeconds(80);
            }

            var dtNow = DateTime.Now;

            if (DateStart <= dtNow)
            {
                IsTimer = true;

                Progress = (dtNow - DateStart).TotalSeconds / (DateEnd - DateStart).TotalSeconds;

                var _crCachingService = PrismApplicationBase.Current.Container.Resolve(typeof(IContestRequestMapCachingService)) as IContestRequestMapCachingService;

                int delay = 60;

                if (SimpleContestType == SimplifiedContestType.Training)
                {
                    delay = 10;
                }
                else if (SimpleContestType == SimplifiedContestType.Virtual)
                {
                    delay = 10;
                }

                Task.Run(async () =>
                {
                    try
                    {
                        while (IsTimer)
                        {
                            await Task.Delay(1000 * delay);

                            dtNow = DateTime.Now;

                            if (DateStart <= dtNow)
                            {
                                var updateLeaderboard = await _crCachingService.Search(ContestRequestId);

                                if (SimpleContestType != SimplifiedContestType.Training)
                                {
                                    var lastMatchDate = updateLeaderboard.Matches.Select(x => x.UtcStartDate.Value).ToList();
                                    DateEnd = (lastMatchDate.Max().ToLocalTime()) + TimeSpan.FromMinutes(105);
                                }

                                LeaderboardPosition = updateLeaderboard.ContestLeaderboard.FirstOrDefault(l => l.UserId == Settings.UserInfo.Id)?.Rank;

                                Progress = (dtNow - DateStart).TotalSeconds / (DateEnd - DateStart).TotalSeconds;

                                if (updateLeaderboard.CombinationStatusId == (int)CombinationStatus.Ended && SimpleContestType != SimplifiedContestType.Training)
                                {
                                    IsTimer = false;

                                    Device.BeginInvokeOnMainThread(() =>
                                    {
                                        MessagingCenter.Send<ContestBindingModel>(this, MessagingEvents.ProgressTimeEnd);
                                    });
                                }

                                if (Progress >= 1)
                                {
                                    IsTimer = false;

                                    if (SimpleContestType == SimplifiedContestType.Training)
                                    {
                                        Device.BeginInvokeOnMainThread(() =>
                                        {
                                            MessagingCenter.Send<ContestBindingModel>(this, MessagingEvents.ProgressTimeEnd);
                                        });
                                    }
                                    break;
                                }
                            }
                            else
                            {
                                IsTimer = false;  //contest haven't start yet
                                break;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        var telemetryService = PrismApplicationBase.Current.Container.Resolve(typeof(ITelemetryService)) as ITelemetryService;
                        telemetryService.TrackException(ex);
                    }
                });
            }
        }

        private ContestTypeRulesDto GetRules(long id)
        {
            switch (id)
            {
                case (int)ContestType.Fast:
                    return new ContestTypeRulesDto()
                    {
                        CanEditLineup = true,
                        CanAddBoosters = true,
                        CanWinAllMedals = true,
                        CountGoalsTowardsLb = true,
                        CountGoalsAsVirtual = false,
                        CountGpTowardsLb = true,
                        ShowRemainingTime = false,
                        CompeteWithFriends = true,
                        CanBeStartedAnytime = false,
                        IsVirtual = false
                    };

                case (int)ContestType.Flash:
                    return new ContestTypeRulesDto()
                    {

                        CanEditLineup = false,
                        CanAddBoosters = false,
                        CanWinAllMedals = false,
                        CountGoalsTowardsLb = false,
                        CountGoalsAsVirtual = false,
                        CountGpTowardsLb = false,
                        ShowRemainingTime = true,
                        CompeteWithFriends = false,
                        CanBeStartedAnytime = true,
                        IsVirtual = true
                    };

                case (int)ContestType.Rush:
                    return new ContestTypeRulesDto()
                    {

                        CanEditLineup = false,
                        CanAddBoosters = false,
                        CanWinAllMedals = false,
                        CountGoalsTowardsLb = false,
                        CountGoalsAsVirtual = false,
                        CountGpTowardsLb = false,
                        ShowRemainingTime = true,
                        CompeteWithFriends = false,
                        CanBeStartedAnytime = true,
                        IsVirtual = true
                    };

                case (int)ContestType.FlashLineUpOptimization:
                    return new ContestTypeRulesDto()
                    {

                        CanEditLineup = false,
                        CanAddBoosters = false,
                        CanWinAllMedals = false,
                        CountGoalsTowardsLb = false,
                        CountGoalsAsVirtual = false,
                        CountGpTowardsLb = false,
                        ShowRemainingTime = true,
                        CompeteWithFriends = false,
                        CanBeStartedAnytime = true,
                        IsVirtual = true
                    };

                case (int)ContestType.FirstHalf:
                    return new ContestTypeRulesDto()
                    {
                        CanAddBoosters = true,
                        CanEditLineup = true,
                        CanWinAllMedals = true,
                        CountGoalsTowardsLb = false,
                        CountGoalsAsVirtual = true,
                        CountGpTowardsLb = true,
                        ShowRemainingTime = false,
                        CompeteWithFriends = true,
                        CanBeStartedAnytime = false,
                        IsVirtual = true
                    };
            }
            return null;
        }

        private void SetCombination(JoinedCombinationDto combination)
        {
            MedalType = combination.Medal;
            ContestRequestId = combination.Id;
            Combination = combination.Combination;
            CombinationId = combination.Combination.Id;
            MatchCount = combination.Combination.MatchesCount;
            CombinationStatus = combination.Combination.Status;
            CompetitionId = combination.Combination.Competition.Id;
            DateEnd = combination.Combination.EndDate.ToLocalTime();
            DateStart = combination.Combination.StartDate.ToLocalTime();
            Competition = combination.Combination.Competition.Name.ToUpper();
            CombinationType = (CombinationType)combination.Combination.TypeId;
            ContestTypeId = (int)ConvertCombinationType(combination.Combination.TypeId);
            Image = ((combination.Combination.Competition.Area?.Name.Replace(' ', '_') ?? string.Empty));
            CompetitionArea = combination.Combination.Competition.Area.Name;
        }

        private SimplifiedContestType Convert(long contestTypeId)
        {
            switch (contestTypeId)
            {
                case (int)ContestType.Flash:
                case (int)ContestType.Rush:
                case (int)ContestType.FlashLineUpOptimization:
                    return SimplifiedContestType.Training;
                case (int)ContestType.FirstHalf:
                    return SimplifiedContestType.Virtual;
            }
            return SimplifiedContestType.Real;
        }

        private ContestType ConvertCombinationType(long combinationTypeId)
        {
            switch (combinationTypeId)
            {
                case (int)CombinationType.Daily:
                case (int)CombinationType.Weekly:
                    return ContestType.Real;

                case (int)CombinationType.Flash:
                    return ContestType.Flash;

                case (int)CombinationType.Rush:
                    return ContestType.Rush;

                case (int)CombinationType.FirstHalf:
                    return ContestType.FirstHalf;

                case (int)CombinationType.FlashLineUpOptimization:
                    return ContestType.FlashLineUpOptimization;
            }
            return ContestType.Real;
        }
        #endregion

        public int CompareTo(object obj)
        {
            if (obj == null) return 1;

            ContestBindingModel otherTemperature = obj as ContestBindingModel;

            if (otherTemperature != null)
                return this.DateStart.CompareTo(otherTemperature.DateStart);
            else
                throw new ArgumentException("Object is not a ContestBindingModel");
        }

        public enum SimplifiedContestType
        {
            Real = 1,
            Training,
            Virtual
        }
    }
}
