/*
 * Holds the state of the main screen: user name, image and division, pack and bundle collections,
 * timers for three bundles, feature-disabled flags, claimable counts, and two
 * JoinNextContestBindingModel buttons for the next virtual and real-world contests. Most
 * properties raise change notification through SetProperty, while those with internal or plain
 * setters do not. Indicator is the list of banners and CurrentItem the one shown; PrevBanner and
 * NextBanner step CurrentItem one place within Indicator and do nothing at either end.
 * JoinNextContestBindingModel, declared below, bundles the text, flag, command and state for one
 * such button.
 */
using Talvoto.BeatMyTeam.XF.Helpers;
using Prism.Commands;
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace Talvoto.BeatMyTeam.XF.BindingModels
{
    public class MainBindingModel : BindingModelBase
    {
        private bool _isMissions = false;
        private bool _isAchievements = false;
        public ObservableCollection<InventoryPackBindingModel> _packs;
        public ObservableCollection<IndicatorBindingModel> _indicator;
        private string _userName;
        private string _userImage;
        private string _toPromote;
        private string _scoreGoal;
        private string _nextFreePackIn;
        private string _promotionString;
        private JoinNextContestBindingModel _joinNextVirtual;
        private JoinNextContestBindingModel _joinNextRealWorld;
        private bool _IsNewNotification;
        private string _userDivisionImage;
        private long _nextVirtualContestId;
        private long _nextFavoriteContestId;
        private string _nextVirtualContestImage;
        private string _nextFavoriteContestImage;
        private IndicatorBindingModel _currentItem;

        /// <summary>
        /// These remaining-time DateTime values have internal setters without notification; the
        /// TimeSpan counterparts further down are the ones that notify bindings.
        /// </summary>
        public DateTime WeeklyBundleRemainingDateTime { get; internal set; }
        public DateTime StartedBundleRemainingDateTime { get; internal set; }
        public DateTime PlayerBundleRemainingDateTime { get; internal set; }


        /// <summary>
        /// Replacing Bundles does not notify bindings; adds and removes inside the
        /// ObservableCollection raise its own collection events.
        /// </summary>
        public ObservableCollection<BundleGroupBindingModel> Bundles { get; internal set; }
        public bool IsBundleLoaded { get; internal set; }
        /// <summary>
        /// Defaults to four player-bundle columns until a caller sets another value.
        /// </summary>
        private int _PlayerBundleColumn = 4;
        public int PlayerBundleColumn { get => _PlayerBundleColumn; set => SetProperty(ref _PlayerBundleColumn, value); }
        public BundleGroupBindingModel WeeklyBundle { get; internal set; }

        public bool IsMissions { get => _isMissions; set => SetProperty(ref _isMissions, value); }
        public bool IsAchievements { get => _isAchievements; set => SetProperty(ref _isAchievements, value); }
        public string ScoreGoal { get => _scoreGoal; set => SetProperty(ref _scoreGoal, value); }
        public string ToPromote { get => _toPromote; set => SetProperty(ref _toPromote, value); }
        public string PromotionString { get => _promotionString; set => SetProperty(ref _promotionString, value); }
        public string UserName { get => _userName; set => SetProperty(ref _userName, value); }
        public string UserImage { get => _userImage; set => SetProperty(ref _userImage, value); }
        public string NextFreePackIn { get => _nextFreePackIn;set=>SetProperty(ref _nextFreePackIn,value); }
        private bool _isNFTEnabled;
        public bool IsNFTEnabled { get => _isNFTEnabled; set=>SetProperty(ref _isNFTEnabled,value); }
        public long NextVirtualContestId { get => _nextVirtualContestId; set => SetProperty(ref _nextVirtualContestId,value); }

        public long NextFavoriteContestId {get => _nextFavoriteContestId;set => SetProperty(ref _nextFavoriteContestId,value);}

        public string UserDivisionImage { get => _userDivisionImage; set => SetProperty(ref _userDivisionImage, value); }

        public IndicatorBindingModel CurrentItem { get => _currentItem; set => SetProperty(ref _currentItem, value); }

        public bool IsNewNotification { get => _IsNewNotification; set => SetProperty(ref _IsNewNotification, value); }
        public string NextVirtualContestImage { get=>_nextVirtualContestImage; set=>SetProperty(ref _nextVirtualContestImage, value); }
        public string NextFavoriteContestImage { get => _nextFavoriteContestImage; set => SetProperty(ref _nextFavoriteContestImage, value); }

        public ObservableCollection<InventoryPackBindingModel> Packs { get => _packs; set => SetProperty(ref _packs , value); }
        public ObservableCollection<IndicatorBindingModel> Indicator { get => _indicator; set => SetProperty(ref _indicator , value); }
        /// <summary>
        /// JoinNextVirtual and JoinNextRealWorld are separate instances, so each button keeps its
        /// own text, command and disabled state.
        /// </summary>
        public JoinNextContestBindingModel JoinNextVirtual { get { return _joinNextVirtual; } set=>SetProperty(ref _joinNextVirtual , value); }
        public JoinNextContestBindingModel JoinNextRealWorld { get => _joinNextRealWorld; set=>SetProperty(ref _joinNextRealWorld ,value); }
        /// <summary>
        /// IsStarted and the plain auto-properties that follow have no change notification, so
        /// setting them does not refresh any binding.
        /// </summary>
        public bool IsStarted { get; internal set; }

        /// <summary>
        /// Read by Views.Main to resume its mission and medal animations and the shown banner.
        /// </summary>
        public int MissionAnimationProgress { get; set; }
        public int MissionEnd { get; set; }
        public int AchievementAnimationProgress { get; set; }
        public bool IsJoinNextContest { get; set; }
        public int CurrentIndicatorIndex { get; set; }

        /// <summary>
        /// Only Indicator is created here, so PrevBanner and NextBanner can call IndexOf on it from
        /// the start; Packs, Bundles and the join buttons stay null until assigned.
        /// </summary>
        public MainBindingModel()
        {
            Indicator = new ObservableCollection<IndicatorBindingModel>();
        }
        private bool _LeadeboardDisabled;
        public bool LeadeboardDisabled { get => _LeadeboardDisabled; set => SetProperty(ref _LeadeboardDisabled, value); }
        public bool _CardBattleDisabled;
        public bool CardBattleDisabled { get => _CardBattleDisabled; set => SetProperty(ref _CardBattleDisabled, value); }
        public int _ClaimableAchievementCount;
        public int _ClaimableMissionCount;
        public int ClaimableAchievementCount { get => _ClaimableAchievementCount; set => SetProperty(ref _ClaimableAchievementCount, value); }
        public int ClaimableMissionCount { get => _ClaimableMissionCount; set => SetProperty(ref _ClaimableMissionCount, value); }
        public bool _FuseCardDisabled;
        public bool FuseCardDisabled { get => _FuseCardDisabled; set => SetProperty(ref _FuseCardDisabled, value); }
        public string _FuseCardImage;
        public string FuseCardImage { get => _FuseCardImage; set => SetProperty(ref _FuseCardImage, value); }
        public string _CardBattleImage;
        public string CardBattleImage { get => _CardBattleImage; set => SetProperty(ref _CardBattleImage, value); }
        public bool _IsWeeklyBundle;
        public bool _IsStarterBundle;
        public bool _IsPlayerBundle;

        public bool _IsTenGoalPackActive;
        /// <summary>
        /// The starter bundle starts visible, while the weekly bundle visibility and the bundle
        /// flags start false.
        /// </summary>
        public bool _IsStarterBundleVisible = true;

        public TimeSpan _StartedBundleRemainingTime;
        public TimeSpan _PlayerBundleRemainingTime;
        public TimeSpan _WeeklyBundleRemainingTime;
        /// <summary>
        /// These bundle flags are kept apart from the matching visibility flags; setting one does
        /// not change the other.
        /// </summary>
        public bool IsWeeklyBundle { get => _IsWeeklyBundle; set => SetProperty(ref _IsWeeklyBundle, value); }
        public bool IsStarterBundle { get => _IsStarterBundle; set => SetProperty(ref _IsStarterBundle, value); }
        public bool IsPlayerBundle { get => _IsPlayerBundle; set => SetProperty(ref _IsPlayerBundle, value); }

        public bool IsTenGoalPackActive { get => _IsTenGoalPackActive; set => SetProperty(ref _IsTenGoalPackActive, value); }

        public TimeSpan StartedBundleRemainingTime { get => _StartedBundleRemainingTime; set => SetProperty(ref _StartedBundleRemainingTime, value); }
        public TimeSpan PlayerBundleRemainingTime { get => _PlayerBundleRemainingTime; set => SetProperty(ref _PlayerBundleRemainingTime, value); }
        public TimeSpan WeeklyBundleRemainingTime { get => _WeeklyBundleRemainingTime; set => SetProperty(ref _WeeklyBundleRemainingTime, value); }
        public bool _IsWeeklyBundleVisible;
        public bool IsStarterBundleVisible { get => _IsStarterBundleVisible; set => SetProperty(ref _IsStarterBundleVisible, value); }

        public bool IsWeeklyBundleVisible { get => _IsWeeklyBundleVisible; set => SetProperty(ref _IsWeeklyBundleVisible, value); }

        public string _Ranking;
        public string Ranking { get => _Ranking; set => SetProperty(ref _Ranking, value); }
        public bool _IsClaimWinningsEnabled;
        public bool IsClaimWinningsEnabled { get => _IsClaimWinningsEnabled; set => SetProperty(ref _IsClaimWinningsEnabled, value); }

        /// <summary>
        /// IndexOf gives -1 when CurrentItem is null or not in Indicator. The test needs an index
        /// of at least 1, so with three banners CurrentItem at index 2 moves to index 1, while at
        /// index 0 or -1 nothing changes; a found index is always below Count.
        /// </summary>
        public void PrevBanner()
        {
            int _i = Indicator.IndexOf(CurrentItem);
            if (_i - 1 >= 0 && _i < Indicator.Count)
            {
                _i--;
                CurrentItem = Indicator[_i];
            }
        }

        /// <summary>
        /// The _i + 1 &gt; 0 test rules out -1, a missing CurrentItem, and _i + 1 &lt; Count rules
        /// out the last banner. With three banners, index 1 moves to 2 and index 2 stays put; there
        /// is no wrap to the first.
        /// </summary>
        public void NextBanner()
        {
            int _i = Indicator.IndexOf(CurrentItem);
            if (_i + 1 > 0 && _i + 1 < Indicator.Count)
            {
                _i++;
                CurrentItem = Indicator[_i];
            }
        }
    }
    /// <summary>
    /// One join-next-contest button: its label, flag, command, disabled state and an optional
    /// combination id, each setter going through SetProperty.
    /// </summary>
    public class JoinNextContestBindingModel : BindingModelBase
    {
        private string _displayText;
        /// <summary>
        /// The getter upper-cases on every read with the current culture and passes null through;
        /// the stored text keeps its case, so "Join" and "JOIN" are different stored values though
        /// both show as JOIN.
        /// </summary>
        public string DisplayText { get => _displayText?.ToUpper(); set => SetProperty(ref _displayText, value); }
        private string _flag;
        public string Flag { get => _flag; set => SetProperty(ref _flag, value); }
        private DelegateCommand _command;
        public DelegateCommand Command { get => _command; set => SetProperty(ref _command, value); }
        private bool _isDisabled;
        public bool IsDisabled { get => _isDisabled; set => SetProperty(ref _isDisabled, value); }
        /// <summary>
        /// Null means the button has no combination id; the long? type keeps that apart from 0.
        /// </summary>
        private long? _combinationId;
        public long? CombinationId { get => _combinationId; set => SetProperty(ref _combinationId, value); }
    }
}
