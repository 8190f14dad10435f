/*
 * State for the contests screen: which contest tab is active, header text, loading and refresh
 * flags, and the carousel pages. The carousel is one ObservableCollection of mixed page objects.
 * The typed properties find a page by its exact runtime type and return null when it is absent.
 * The ended and winnings pages share a show-more command. It resolves ContestsViewModel from the
 * Prism container and runs that view model's ShowMoreEndedContestsTappedCommand.
 */
using Talvoto.BeatMyTeam.XF.Helpers;
using Talvoto.BeatMyTeam.XF.ViewModels;
using Prism;
using Prism.Commands;
using System.Collections.ObjectModel;
using System.Linq;

namespace Talvoto.BeatMyTeam.XF.BindingModels
{
    public class ContestsBindingModel : BindingModelBase
    {
        private string _header;

        private bool _isWinning;
        public bool IsWinning
        {
            get => _isWinning;
            set => SetProperty(ref _isWinning, value);
        }

        private bool _isRunning;
        public bool IsRunning
        {
            get => _isRunning;
            set => SetProperty(ref _isRunning, value);
        }

        public string Header
        {
            get => _header;
            set => SetProperty(ref _header, value);
        }




        private bool _runningVisible;
        public bool RunningVisible
        {
            get => _runningVisible;
            set => SetProperty(ref _runningVisible, value);
        }
        private bool _LoadingVisible;
        public bool LoadingVisible
        {
            get => _LoadingVisible;
            set => SetProperty(ref _LoadingVisible, value);
        }

        private bool _PullIsRefreshing;
        public bool PullIsRefreshing
        {
            get => _PullIsRefreshing;
            set => SetProperty(ref _PullIsRefreshing, value);
        }

        private int _carouseViewPosition;
        public int CarouseViewPosition
        {
            get => _carouseViewPosition;
            set => SetProperty(ref _carouseViewPosition, value);
        }

        private bool _realContestsIsActive;
        public bool RealContestsIsActive
        {
            get => _realContestsIsActive;
            set => SetProperty(ref _realContestsIsActive, value);
        }

        private bool _startedContestsIsActive;
        public bool StartedContestsIsActive
        {
            get => _startedContestsIsActive;
            set => SetProperty(ref _startedContestsIsActive, value);
        }
        private bool _winningsContestIsActive;
        public bool WinningsContestIsActive
        {
            get => _winningsContestIsActive;
            set => SetProperty(ref _winningsContestIsActive, value);
        }

        private bool _virtualContestsIsActive;
        public bool VirtualContestsIsActive
        {
            get => _virtualContestsIsActive;
            set => SetProperty(ref _virtualContestsIsActive, value);
        }

        private bool _finishedContestsIsActive;
        public bool FinishedContestsIsActive
        {
            get => _finishedContestsIsActive;
            set => SetProperty(ref _finishedContestsIsActive, value);
        }

        private bool _scheduledContestsIsActive;
        public bool ScheduledContestsIsActive
        {
            get => _scheduledContestsIsActive;
            set => SetProperty(ref _scheduledContestsIsActive, value);
        }

        /// <summary>
        /// Plain public fields with no change notification, starting at 0. The carousel pages keep
        /// their own PageIndex starting at 1.
        /// </summary>
        public int EndedPageIndex = 0;
        public int WinningsPageIndex = 0;

        /// <summary>
        /// Holds pages of different types as object; the accessors below pick them out by type.
        /// </summary>
        public ObservableCollection<object> _carouselBindingModel;
        public ObservableCollection<object> CarouselBindingModel
        {
            get { return _carouselBindingModel; }
            set { SetProperty(ref _carouselBindingModel, value); }
        }

        public ContestEndedCarouselBindingModel EndedCarouselBindingModel
        {
            get
            {
                // Compares exact runtime types, not "is", because
                // ContestWinningsCarouselBindingModel derives from
                // ContestEndedCarouselBindingModel. A plain type test would also match the
                // winnings page. The result is null when no such page is present.
                return CarouselBindingModel.FirstOrDefault(m => m.GetType() == typeof(ContestEndedCarouselBindingModel)) as ContestEndedCarouselBindingModel;
            }
        }

        public ContestRunningCarouselBindingModel RunningCarouselBindingModel
        {
            get
            {
                return CarouselBindingModel.FirstOrDefault(m => m.GetType() == typeof(ContestRunningCarouselBindingModel)) as ContestRunningCarouselBindingModel;
            }
        }
        public ContestWinningsCarouselBindingModel WinningsCarouselBindingModel
        {
            get
            {
                return CarouselBindingModel.FirstOrDefault(m => m.GetType() == typeof(ContestWinningsCarouselBindingModel)) as ContestWinningsCarouselBindingModel;
            }
        }
        public ContestUpcommingCarouselBindingModel UpcommingCarouselBindingModel
        {
            get
            {
                return CarouselBindingModel.FirstOrDefault(m => m.GetType() == typeof(ContestUpcommingCarouselBindingModel)) as ContestUpcommingCarouselBindingModel;
            }
        }


        /// <summary>
        /// Set true by the constructor; only code in this assembly can change it.
        /// </summary>
        public bool IsReady { get; internal set; }

        /// <summary>
        /// A fixed value; it is always 100.
        /// </summary>
        public int ListSize
        {
            get
            {
                return 100;
            }
        }

        /// <summary>
        /// Starts on the started-contests tab with the upcoming header. The carousel is created
        /// empty, so the page accessors return null instead of failing before pages are added.
        /// </summary>
        public ContestsBindingModel()
        {
            IsReady = true;
            StartedContestsIsActive = true;            
            Header = Translations.Get("UPCOMING CONTESTS");
            this.CarouselBindingModel = new ObservableCollection<object>();
        }

    }

    /// <summary>
    /// Carousel page for ended contests, with a show-more flag and its own contest list.
    /// </summary>
    public class ContestEndedCarouselBindingModel : BindingModelBase
    {
        private bool _isShowMore;
        public bool IsShowMore
        {
            get => _isShowMore;
            set => SetProperty(ref _isShowMore, value);
        }

        private ObservableCollection<ContestBindingModel> _contests;
        public ObservableCollection<ContestBindingModel> Contests
        {
            get => _contests;
            set => SetProperty(ref _contests, value);
        }

        /// <summary>
        /// Paging counter for this page, starting at 1; it is a plain field and raises no change
        /// notification.
        /// </summary>
        public int PageIndex = 1;        

        private DelegateCommand _showMoreCommand;
        /// <summary>
        /// Resolves ContestsViewModel from the Prism container on each tap and runs its
        /// ended-contests show-more command. The winnings page inherits this command unchanged.
        /// </summary>
        public DelegateCommand ShowMoreCommand => _showMoreCommand ?? (_showMoreCommand = new DelegateCommand(() =>
        {
            var model = (PrismApplicationBase.Current.Container.Resolve(typeof(ContestsViewModel)) as ContestsViewModel);
           
            model.ShowMoreEndedContestsTappedCommand.Execute();
        }));
    }
    /// <summary>
    /// Carousel page for running contests; it holds only the contest list.
    /// </summary>
    public class ContestRunningCarouselBindingModel : BindingModelBase
    {

        private ObservableCollection<ContestBindingModel> _contests;
        public ObservableCollection<ContestBindingModel> Contests
        {
            get => _contests;
            set => SetProperty(ref _contests, value);
        }

       
       

    }
    /// <summary>
    /// Inherits everything from the ended page, including ShowMoreCommand. It is a distinct type
    /// only so the carousel lookups can tell the two pages apart.
    /// </summary>
    public class ContestWinningsCarouselBindingModel : ContestEndedCarouselBindingModel
    {
        
    }
}
