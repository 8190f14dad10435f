/*
 * Holds the state of a contest browsing screen split into the current week and the next week. It
 * keeps a seven-entry day strip for each week, paged contest lists as collections of collections,
 * virtual contests, carousel positions and several visibility flags. The week-day setters also
 * raise CurrentDate, so views that depend on the date re-read it when a week is swapped. The
 * constructor fills the current week with seven placeholder days and an empty contest carousel.
 * SetTodayDate later stamps the present UTC date and its upper-case short day name.
 */
using Talvoto.BeatMyTeam.XF.Enumerations;
using Talvoto.BeatMyTeam.XF.Helpers;
using System;
using System.Collections.ObjectModel;



namespace Talvoto.BeatMyTeam.XF.BindingModels
{
    public class NewContestsBindingModel : BindingModelBase
    {
        #region Fields
        private DateTime _currentDate;
        /// <summary>
        /// Both carousel positions are nullable and start null, so no position is set until one is
        /// assigned.
        /// </summary>
        private int? _currentPositon;
        /// <summary>
        /// The virtual contest loader starts visible; the other flags start false.
        /// </summary>
        private bool _VContestLoadingIsVisible = true;
        private bool _NoContestsVisible;
        private bool _LoadingIsVisible;
        private bool _IsNextWeek;
        private bool _InfoContestIsVisible;
        private bool _InfoTrainingIsVisible;
        private ObservableCollection<WeekDayBindingModel> _nextWeekDays;
        private ObservableCollection<WeekDayBindingModel> _currentWeekDays;
        private ObservableCollection<VirtualContestBindingModel> _VirtualContests;
        private ObservableCollection<ObservableCollection<ContestBindingModel>> _carouselNewContest;
        private ObservableCollection<ObservableCollection<ContestBindingModel>> _carouselNextNewContest;
        private int? _nextCurrentPosition;
        private string _currentDay;
        #endregion
        #region Properties
        public DateTime CurrentDate
        {
            get => _currentDate;
            set => SetProperty(ref _currentDate, value);
        }

        public string CurrentDay
        {
            get => _currentDay;
            set => SetProperty(ref _currentDay, value);
        }

        public bool IsNextWeek {
            get => _IsNextWeek;
            set => SetProperty(ref _IsNextWeek, value);
        }
        public int? CurrentPosition {
            get => _currentPositon;
            set => SetProperty(ref _currentPositon, value);
        }
        public int? NextCurrentPosition
        {
            get => _nextCurrentPosition;
            set => SetProperty(ref _nextCurrentPosition, value);
        }


        public bool VContestLoadingIsVisible {
            get => _VContestLoadingIsVisible;
            set => SetProperty(ref _VContestLoadingIsVisible, value);
        }
        public bool NoContestsVisible
        { 
            get => _NoContestsVisible;
            set => SetProperty(ref _NoContestsVisible, value);
        }
        public bool LoadingIsVisible { 
            get => _LoadingIsVisible;
            set => SetProperty(ref _LoadingIsVisible, value);
        }
        public ObservableCollection<WeekDayBindingModel> NextWeekDays {
            get => _nextWeekDays;
            set
            {
                SetProperty(ref _nextWeekDays, value);
                RaisePropertyChanged(nameof(CurrentDate));
            }
        }

        public ObservableCollection<WeekDayBindingModel> CurrentWeekDays {
            get => _currentWeekDays;
            set
            {
                SetProperty(ref _currentWeekDays, value);
                RaisePropertyChanged(nameof(CurrentDate));
            }
        }

        public ObservableCollection<VirtualContestBindingModel> VirtualContests {
            get => _VirtualContests;
            set => SetProperty(ref _VirtualContests, value);
        }
        public ObservableCollection<ObservableCollection<ContestBindingModel>> CarouselNewContest {
            get => _carouselNewContest;
            set => SetProperty(ref _carouselNewContest, value);
        }

        public ObservableCollection<ObservableCollection<ContestBindingModel>> CarouselNextNewContest {
            get => _carouselNextNewContest;
            set => SetProperty(ref _carouselNextNewContest, value);
        }

        public bool InfoContestIsVisible {
            get => _InfoContestIsVisible;
            set => SetProperty(ref _InfoContestIsVisible, value);
        }
        
        public bool InfoTrainingIsVisible {
            get => _InfoTrainingIsVisible;
            set => SetProperty(ref _InfoTrainingIsVisible, value);
        }
        /// <summary>
        /// Fixed at 20 on every read, with no setter.
        /// </summary>
        public int ListSize { 
            get {
                return 20;
            } 
        }
        #endregion
        /// <summary>
        /// Both indexes start at -1, outside the range 0 to 6 of the seven-day collections. As
        /// public fields, they send no change notification.
        /// </summary>
        public int CurrentDayIndex = -1;
        public int SelectedDayIndex = -1;
        public WeekDayBindingModel SelectedDay { get; set; }
        /// <summary>
        /// These auto-properties with internal setters can only be changed inside this assembly,
        /// and they do not notify bound views.
        /// </summary>
        public WeekDayBindingModel LastThisWeekSelectedDay { get; internal set; }
        public WeekDayBindingModel LastNetWeekSelectedDay { get; internal set; }
        public bool IsReady { get; internal set; }

        public bool IsCheckTimer { get; internal set; }

        public NewContestsBindingModel()
        {
            IsReady = true;
            // Day numbers are the strings "1" to "7". The constructor leaves NextWeekDays,
            // VirtualContests and CarouselNextNewContest null, so readers must handle null until
            // those are assigned.
            CurrentWeekDays = new ObservableCollection<WeekDayBindingModel>()
            {
                new WeekDayBindingModel(){ Number = "1" },
                new WeekDayBindingModel(){ Number = "2" },
                new WeekDayBindingModel(){ Number = "3" },
                new WeekDayBindingModel(){ Number = "4" },
                new WeekDayBindingModel(){ Number = "5" },
                new WeekDayBindingModel(){ Number = "6" },
                new WeekDayBindingModel(){ Number = "7" },
            };
            CarouselNewContest = new ObservableCollection<ObservableCollection<ContestBindingModel>>();
        }

        public void SetTodayDate()
        {
            try
            {
                // Both values use UTC rather than local time, and the clock is read separately for
                // each line.
                CurrentDate = DateTime.UtcNow;
                // The "ddd" format gives the abbreviated day name in the culture from
                // Settings.DateTimeCulture, and ToUpper then uses the current culture. An English
                // culture turns Monday into "MON".
                CurrentDay = DateTime.UtcNow.ToString("ddd", Settings.DateTimeCulture).ToUpper();

            }
            catch (Exception ex)
            {
                // Any exception leaves CurrentDay empty, while CurrentDate may already hold the
                // new value.
                CurrentDay = string.Empty;
            }
        }
    }
}
