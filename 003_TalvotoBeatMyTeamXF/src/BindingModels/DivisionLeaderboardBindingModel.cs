/*
 * Backs the division leaderboard screens with bindable state. It holds several parallel
 * leaderboard lists (division, friends, NFTational, hall of fame, top scorer, previous and current
 * month), separate rows for the current user, and flags for the loading, info, progression and
 * rank panels. Most properties are stored fields whose setters go through SetProperty. The rest
 * are getters computed on every read from the clock, Settings.UserInfo or the stored lists, so a
 * binding sees a new value only when it reads them again. The view pieces LeaderBoard,
 * LeaderboardCampaigns and the two animations are assigned from outside, and LeaderBoardScroll
 * finds its CollectionView in whichever of the first two is set.
 */
using Talvoto.BeatMyTeam.XF.Helpers;
using Talvoto.BeatMyTeam.XF.Models;
using Talvoto.BeatMyTeam.XF.Services;
using Talvoto.BeatMyTeam.XF.Views.Components.DivisionLeaderboard;
using Lottie.Forms;
using Prism;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.BindingModels
{
    public class DivisionLeaderboardBindingModel : BindingModelBase
    {
      
        /// <summary>
        /// Backs IsLoading, which is declared near the end of the class.
        /// </summary>
        private bool _IsLoading;
        /// <summary>
        /// Computed on every read. For example, read on 31 March, AddMonths(-1) gives the last day
        /// of February, so the text is February's name in Settings.DateTimeCulture, a space, then
        /// the translation of "Winners". No setter raises a change for it, so the month only moves
        /// on when a binding reads it again.
        /// </summary>
        public string PrevMonth
        {
            get
            {
                DateTime prevMonth = DateTime.Now;
                prevMonth = prevMonth.AddMonths(-1);
                return prevMonth.ToString("MMMM",Settings.DateTimeCulture) +" " + Translations.Get("Winners");
            }
        }
        /// <summary>
        /// Month name only, in the same culture as PrevMonth but without a suffix.
        /// </summary>
        public string CurrentMonth
        {
            get
            {
                return  DateTime.Now.ToString("MMMM", Settings.DateTimeCulture);
            }
        }
        private bool _IsEligible;
        public bool IsEligible
        {
            get
            {
                return _IsEligible;
            }
            set
            {
                SetProperty(ref _IsEligible, value);
            }
        }
        private string _currentRank;
        public string CurrentRank
        {
            get
            {
                return _currentRank;
            }
            set
            {
                SetProperty(ref _currentRank, value);
            }
        }
        private int _indicatorPosition;
        public int IndicatorPosition
        {
            get
            {
                return _indicatorPosition;
            }
            set
            {
                SetProperty(ref _indicatorPosition, value);
            }
        }

        /// <summary>
        /// User league level, followed by the division in roman numerals.
        /// </summary>
        public string LeagueLevel
        {
            get
            {
                try
                {

                    // Settings.UserInfo is read on each access; a null user throws inside the try
                    // and ends in the catch below.
                    var user = Settings.UserInfo;
                    // ONE and HALL_OF_FAME show the translated league name alone, and a null
                    // translation becomes "".
                    if (user.DivisionLevel == API.DTOs.Enums.DivisionLevel.ONE ||
                        user.DivisionLevel == API.DTOs.Enums.DivisionLevel.HALL_OF_FAME)
                    {
                        return Translations.Get(user.LeagueLevel.ToString()) ?? "";
                    }

                    // Every other level takes the last character of its enum name as the division
                    // number. A level whose name ends in "3" gives "3", Convert.ToInt32 gives 3,
                    // and Converter.ToRoman formats it after the translated league and "Division".
                    // A name ending in a non-digit makes ToInt32 throw, which is handled by the
                    // catch.
                    var result = user.DivisionLevel.ToString().Substring(user.DivisionLevel.ToString().Length - 1);
                    return Translations.Get(user.LeagueLevel.ToString()) + " - " + Translations.Get("Division") + " " + Converter.ToRoman(Convert.ToInt32(result));
                }
                catch(Exception ex)
                {
                    // On any failure, ITelemetryService is resolved from the Prism container and
                    // the exception is reported. The label then shows an empty string instead of
                    // the exception reaching the binding.
                    var service = (Prism.PrismApplicationBase.Current.Container.Resolve(typeof(ITelemetryService))) as ITelemetryService;
                    service.TrackException(ex);
                    return string.Empty;
                }
            }
        }

     

        private ObservableCollection<ContentView> _views;
        public ObservableCollection<ContentView> Views
        {
            get
            {
                return _views;
            }
            set
            {
                SetProperty(ref _views, value);
            }
        }

        private string _currentArrow;
        public string CurrentArrow
        {
            get
            {
                return _currentArrow;
            }
            set
            {
                SetProperty(ref _currentArrow, value);
            }
        }

        private bool _IsInfoVisible;
        public bool IsInfoVisible
        {
            get
            {
                return _IsInfoVisible;
            }
            set
            {
                SetProperty(ref _IsInfoVisible, value);
            }
        }

        //Show current user or not
        private bool _CurrentUserIsVisible;
        public bool CurrentUserIsVisible
        {
            get
            {
                return _CurrentUserIsVisible;
            }
            set
            {
                SetProperty(ref _CurrentUserIsVisible, value);
            }
        }

        private bool _isProgressionInfoVisible;
        public bool IsProgressionInfoVisible
        {
            get
            {
                return _isProgressionInfoVisible;
            }
            set
            {
                SetProperty(ref _isProgressionInfoVisible, value);
            }
        }
        public string UserMedalImage
        {
            get
            {
                // Rebuilt from Settings.UserInfo on every read, and only its shadow division image
                // is returned.
                UserInfoModel userModel = UserInfoModel.Get(Settings.UserInfo);
                return userModel.UserDivisionImageShadow;
            }
        }

        /// <summary>
        /// Unlike the second and third getters, First() needs at least one item: an empty list
        /// throws InvalidOperationException, and so does a null list. These podium and top-scorer
        /// getters are derived from the collections, and nothing in this class raises a change for
        /// them when the collections are replaced.
        /// </summary>
        public DivisionLeaderboardItemBindingModel HallofFameFirst
        {
            get
            {
                return HallofameLeaderboardItems.First();
            }
        }
        public DivisionLeaderboardItemBindingModel HallofFameSecond
        {
            get
            {
                // Returns null instead of throwing when there are fewer than two entries;
                // HallofFameThird does the same below three.
                return HallofameLeaderboardItems.Count > 1 ? HallofameLeaderboardItems[1] : null;
            }
        }
        public DivisionLeaderboardItemBindingModel HallofFameThird
        {
            get
            {
                return HallofameLeaderboardItems.Count > 2 ? HallofameLeaderboardItems[2] : null;
            }
        }
        public DivisionLeaderboardItemBindingModel TopScorer
        {
            get
            {
                // Null when the list is empty, though reading Count on a null list still throws.
                return TopScorerLeaderboardItems.Count > 0 ? TopScorerLeaderboardItems.First():null;
            }
        }
        private bool _IsRankVisible;
        public bool IsRankVisible
        {
            get
            {
                return _IsRankVisible;
            }
            set
            {
                SetProperty(ref _IsRankVisible, value);
            }
        }
        private bool _IsAnyPrize;
        public bool IsAnyPrize
        {
            get
            {
                return _IsAnyPrize;
            }
            set
            {
                SetProperty(ref _IsAnyPrize, value);
            }
        }

        /// <summary>
        /// Stored on its own rather than picked out of NFTationalLeaderboardItems, like
        /// FriendsCurrentUser and CurrentUser below.
        /// </summary>
        private DivisionLeaderboardItemBindingModel _nFTaionalCurrentUser;
        public DivisionLeaderboardItemBindingModel NFTationalCurrentUser
        {
            get
            {
                return _nFTaionalCurrentUser;
            }
            set
            {
                SetProperty(ref _nFTaionalCurrentUser, value);
            }
        }

        private DivisionLeaderboardItemBindingModel _friendsCurrentUser;
        public DivisionLeaderboardItemBindingModel FriendsCurrentUser
        {
            get
            {
                return _friendsCurrentUser;
            }
            set
            {
                SetProperty(ref _friendsCurrentUser, value);
            }
        }

        private DivisionLeaderboardItemBindingModel _currentUser;
        public DivisionLeaderboardItemBindingModel CurrentUser
        {
            get
            {
                return _currentUser;
            }
            set
            {
                SetProperty(ref _currentUser, value);
            }
        }
        private ObservableCollection<DivisionLeaderboardItemBindingModel> _nFTationalLeaderboardItems;
        public ObservableCollection<DivisionLeaderboardItemBindingModel> NFTationalLeaderboardItems
        {
            get
            {
                return _nFTationalLeaderboardItems;
            }
            set
            {
                SetProperty(ref _nFTationalLeaderboardItems, value);
            }
        }
        private ObservableCollection<DivisionLeaderboardItemBindingModel> _divisionLeaderboardItems;
        public ObservableCollection<DivisionLeaderboardItemBindingModel> DivisionLeaderboardItems
        {
            get
            {
                return _divisionLeaderboardItems;
            }
            set
            {
                SetProperty(ref _divisionLeaderboardItems, value);
            }
        }

        private ObservableCollection<DivisionLeaderboardItemBindingModel> _hallofameLeaderboardItems;
        public ObservableCollection<DivisionLeaderboardItemBindingModel> HallofameLeaderboardItems
        {
            get
            {
                return _hallofameLeaderboardItems;
            }
            set
            {
                SetProperty(ref _hallofameLeaderboardItems, value);
            }
        }
        private ObservableCollection<DivisionLeaderboardItemBindingModel> _friendsLeaderboardItems;
        public ObservableCollection<DivisionLeaderboardItemBindingModel> FriendsLeaderboardItems
        {
            get
            {
                return _friendsLeaderboardItems;
            }
            set
            {
                SetProperty(ref _friendsLeaderboardItems, value);
            }
        }

        private ObservableCollection<DivisionLeaderboardItemBindingModel> _topPrevMonthLeaderboardItems;
        public ObservableCollection<DivisionLeaderboardItemBindingModel> TopPrevMonthLeaderboardItems
        {
            get
            {
                return _topPrevMonthLeaderboardItems;
            }
            set
            {
                SetProperty(ref _topPrevMonthLeaderboardItems, value);
            }
        }
        private ObservableCollection<DivisionLeaderboardItemBindingModel> _topCurrentMonthLeaderboardItems;
        public ObservableCollection<DivisionLeaderboardItemBindingModel> TopCurrentMonthLeaderboardItems
        {
            get
            {
                return _topCurrentMonthLeaderboardItems;
            }
            set
            {
                SetProperty(ref _topCurrentMonthLeaderboardItems, value);
            }
        }
        private ObservableCollection<DivisionLeaderboardItemBindingModel> _TopScorerLeaderboardItems;
        public ObservableCollection<DivisionLeaderboardItemBindingModel> TopScorerLeaderboardItems
        {
            get
            {
                return _TopScorerLeaderboardItems;
            }
            set
            {
                SetProperty(ref _TopScorerLeaderboardItems, value);
            }
        }
        /// <summary>
        /// Views assigned by the owning page. LeaderBoardScroll uses LeaderBoard when it is set and
        /// otherwise falls back to LeaderboardCampaigns.
        /// </summary>
        public Leaderboard LeaderBoard { get; set; }
        public LeaderboardCampaigns LeaderboardCampaigns { get; set; }

        public CollectionView LeaderBoardScroll
        {
            get
            {
                // If both are null, the fallback dereferences null and throws, so one of them must
                // be set before this is read. FindByName gives null when the view has no element
                // named "divisionCollectionView".
                if (LeaderBoard != null)
                {
                    return LeaderBoard.FindByName<CollectionView>("divisionCollectionView");
                }
                else
                {
                    return LeaderboardCampaigns.FindByName<CollectionView>("divisionCollectionView");
                }
            }
        }
        /// <summary>
        /// Lottie views assigned from outside; this class never starts or stops them.
        /// </summary>
        public AnimationView LoaderAnimation { get; set; }
        public AnimationView ConfettiAnimation { get; set; }
        public bool IsLoading
        {
            get
            {
                return _IsLoading;
            }
            set
            {
                SetProperty(ref _IsLoading, value);
            }
        }
        /// <summary>
        /// Auto-properties with internal setters, so only code in this assembly can assign them,
        /// and they raise no change notification.
        /// </summary>
        public DivisionLeaderboardItemBindingModel UnfollowedUser { get; internal set; }
        public bool IsHOF { get; internal set; }
        public bool IsTSOW { get; internal set; }
        public int CurrentDivisionIndex { get; internal set; }
        public int CurrentFriendIndex { get; internal set; }
        public int CurrentNFTationalIndex { get; internal set; }
    }
}
