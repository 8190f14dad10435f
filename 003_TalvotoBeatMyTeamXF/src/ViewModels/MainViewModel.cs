using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Talvoto.BeatMyTeam.API.DTOs.Ads;
using Talvoto.BeatMyTeam.API.DTOs.Bundles;
using Talvoto.BeatMyTeam.API.DTOs.CollectiblesService;
using Talvoto.BeatMyTeam.API.DTOs.ContestService;
using Talvoto.BeatMyTeam.API.DTOs.CoreService;
using Talvoto.BeatMyTeam.API.DTOs.CoreService.Enums;
using Talvoto.BeatMyTeam.API.DTOs.Enums;
using Talvoto.BeatMyTeam.API.DTOs.MissionService;
using Talvoto.BeatMyTeam.Services.Interfaces;
using Talvoto.BeatMyTeam.XF.BindingModels;
using Talvoto.BeatMyTeam.XF.Enumerations;
using Talvoto.BeatMyTeam.XF.Enums;
using Talvoto.BeatMyTeam.XF.Events;
using Talvoto.BeatMyTeam.XF.Helpers;
using Talvoto.BeatMyTeam.XF.Interfaces;
using Talvoto.BeatMyTeam.XF.Models;
using Talvoto.BeatMyTeam.XF.Services;
using Talvoto.BeatMyTeam.XF.Services.CachingServices;
using Talvoto.BeatMyTeam.XF.Services.MetricTriggers.Services;
using Talvoto.BeatMyTeam.XF.Views;
using Talvoto.BeatMyTeam.XF.Views.Components;
using Talvoto.BeatMyTeam.XF.Views.Components.Main;
using Talvoto.BeatMyTeam.XF.Views.Components.NTF;
using Talvoto.BeatMyTeam.XF.Views.Pages;
using Talvoto.BeatMyTeam.XF.Views.Popups;
using Newtonsoft.Json;
using Prism;
using Prism.Commands;
using Prism.Ioc;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using PackType = Talvoto.BeatMyTeam.API.DTOs.CoreService.PackType;
using Settings = Talvoto.BeatMyTeam.XF.Helpers.Settings;

namespace Talvoto.BeatMyTeam.XF.ViewModels
{
    public class MainViewModel : ViewModelBase
    {
        readonly IPackService _packService;
        readonly ISyncService _syncService;
        readonly AdsViewModel _adsViewModel;
        readonly ISignalRService _signalRService;
        readonly ICampaignsService _campaignsService;
        readonly IFTUEViewService _iFTUEViewService;
        readonly ITelemetryService _telemetryService;
        readonly MissionsViewModel _missionViewModel;
        readonly ConnectionService _connectionService;
        readonly ILeaderboardService _leaderboardService;
        readonly UserProfileService _userProfileService;
        readonly IRatingPopupService _ratingPopupService;
        readonly BMTNavigationService _navigationService;
        readonly INotificationService _notificationService;
        readonly CollectiblesViewModel _collectiblesViewModel;
        readonly PathNavigationService _pathNavigationService;
        readonly IFriendsCachingService _friendsCachingService;
        readonly IInventoryPacksCachingService _inventoryPacksCachingService;
        readonly IScheduledCombinationsCachingService _scheduledCombinationsCachingService;

        MissionBindingModel _collectiblesMission;
        MissionBindingModel _permanentMission;

        public MainBindingModel Model { get; }
        /// <summary>
        /// The models the Main view takes its slider from; each view model puts its own first when
        /// built (the Main view reads the first), so a new start of the app reads its own.
        /// </summary>
        public static List<MainBindingModel> AnimationModels { get; } = new List<MainBindingModel>();
        /// <summary>
        /// The model's flags, raised on this view model too, where the Main view listens for them.
        /// </summary>
        public bool IsMissions => Model.IsMissions;
        public bool IsAchievements => Model.IsAchievements;
        public MissionBindingModel CollectiblesMission { get => _collectiblesMission; set => SetProperty(ref _collectiblesMission, value); }
        public MissionBindingModel PermanentMission { get => _permanentMission; set => SetProperty(ref _permanentMission, value); }
        public CollectiblesViewModel CollectiblesViewModel => _collectiblesViewModel;

        public DelegateCommand NotificationCommand { get; }
        public DelegateCommand ClainWinningCommand { get; }
        public DelegateCommand NavigateNextBannerCommand { get; }
        public DelegateCommand NavigateNFTMarketCommand { get; }
        public DelegateCommand NavigatePrevBannerCommand { get; }
        public DelegateCommand DisplayAchivementsCommand { get; }
        public DelegateCommand NavigateLeaderboardCommand { get; }
        public DelegateCommand DisplaySettingsTappedCommand { get; }
        public DelegateCommand NavigateStartedBundleCommand { get; }
        public DelegateCommand DisplayMissionsTappedCommand { get; }
        public DelegateCommand NavigateWeeklyBundleCommand { get; }
        public DelegateCommand NavigateStarterBundleCommand { get; }
        public DelegateCommand NavigateNFTPopupInfoCommand { get; }
        public DelegateCommand NavigatePlayerUpgradeBundleCommand { get; }
        public DelegateCommand DisplayFuseCardsTappedCommand { get; }
        public DelegateCommand DisplayCardBattleTappedCommand { get; }
        public DelegateCommand DisplayUserProfileTappedCommand { get; }
        public DelegateCommand NavigateFriendsLeaderboardCommand { get; }

        public bool IsSliderChecked { get; private set; }

        /// <summary>
        /// Fills the profile header and the promotion hint from the stored user info. A goal
        /// requirement takes precedence over a medal requirement; with no next division the Hall of
        /// Fame text is shown instead.
        /// </summary>
        async Task SetUserInfo()
        {
            var userInfo = UserInfoModel.Get(Settings.UserInfo);

            Model.UserName = userInfo.Name;
            Model.UserImage = userInfo.Image == null ? "nophoto" : userInfo.Image;
            Model.UserDivisionImage = userInfo.UserDivisionImage;

            if (!string.IsNullOrEmpty(userInfo.NextDivisionLevel))
            {
                if (userInfo.NextPromotionGoalRequirement != null)
                {
                    Model.ToPromote = string.Format(Translations.Get("Goal_To_Promote"), userInfo.NextDivisionLevel);

                    // Exactly one goal uses the singular text and more than one the plural; zero
                    // or a negative value leaves ScoreGoal unchanged.
                    if (userInfo.NextPromotionGoalRequirement == 1)
                        Model.ScoreGoal = string.Format(Translations.Get("SCORE x GOAL"), userInfo.NextPromotionGoalRequirement);
                    else if (userInfo.NextPromotionGoalRequirement > 1)
                        Model.ScoreGoal = string.Format(Translations.Get("SCORE x GOALS"), userInfo.NextPromotionGoalRequirement);
                }
                else if (userInfo.NextPromotionMedalRequirement != null)
                {
                    Model.ToPromote = string.Format(Translations.Get("Medal_To_Promote"), userInfo.NextDivisionLevel);

                    if (userInfo.NextPromotionMedalRequirement.Value == 1)
                        Model.ScoreGoal = string.Format(Translations.Get("Win_Medal_To_Promote"), userInfo.NextPromotionMedalRequirement.Value,
                            userInfo.NextDivisionLevel);
                    else if (userInfo.NextPromotionMedalRequirement.Value > 1)
                        Model.ScoreGoal = string.Format(Translations.Get("Win_Medals_To_Promote"), userInfo.NextPromotionMedalRequirement.Value,
                            userInfo.NextDivisionLevel);
                    else
                        Model.ToPromote = string.Format(Translations.Get("Medal_Promoted"), userInfo.NextDivisionLevel);
                }
            }
            else
            {
                // The Hall of Fame lookup is a network call; a failure leaves the previous
                // ToPromote text in place and is only reported.
                try
                {
                    Model.ScoreGoal = string.Empty;

                    var isHOF = await _leaderboardService.IsHOFAsync(_userProfileService.CurrentProfile.UserId);

                    if (isHOF)
                        Model.ToPromote = Translations.Get("Congratulations! You are a Hall of Famer!");
                    else
                        Model.ToPromote = Translations.Get("Finish in first position to enter the Hall of Fame");
                }
                catch (Exception ex)
                {
                    _telemetryService.TrackException(ex);
                }
            }

            // Leaderboards stay locked while the user is in the lowest division shown here; the
            // navigation methods read this flag.
            Model.LeadeboardDisabled = Settings.UserInfo.DivisionLevel == DivisionLevel.Rookie;

            SetFuseCardIsActive();
            SetCardBattleIsActive();
        }

        /// <summary>
        /// Builds the initial slider: the claim-winnings board first when winnings are unclaimed,
        /// then the division board. The NFT and ten-goal-pack boards are added later by
        /// SetMissions.
        /// </summary>
        void SetIndicatorTab()
        {
            Model.IsClaimWinningsEnabled = Settings.UserInfo.UnclaimedWinnings;

            if (Model.IsClaimWinningsEnabled)
                Model.Indicator.Add(new IndicatorBindingModel
                {
                    View = new ClaimWinningsBoard { BindingContext = this },
                    Active = true
                });

            // The division board is only the active slide when there are no unclaimed winnings, so
            // exactly one of the first two boards starts active.
            Model.Indicator.Add(new IndicatorBindingModel
            {
                View = new DivisionMainBoard { BindingContext = this },
                Active = !_userProfileService.CurrentProfile.UnclaimedWinnings
            });
        }

        /// <summary>
        /// Inserts the claim-winnings board into the slider once, at the slot that depends on
        /// whether the NFT board occupies the first position. A board already at that slot is left
        /// alone, so repeated messages add no duplicates.
        /// </summary>
        void AddClaimWinnings()
        {
            if (Model.Indicator != null)
            {
                if (Model.IsNFTEnabled)
                {
                    // With collectibles enabled the NFT mission board sits at index 0, so the
                    // claim-winnings board belongs at index 1; otherwise it belongs at index 0.
                    // Index 1 must exist here or the lookup throws.
                    if (Model.Indicator[1].View.GetType() != typeof(ClaimWinningsBoard))
                        Model.Indicator.Insert(1, new IndicatorBindingModel
                        {
                            View = new ClaimWinningsBoard { BindingContext = this },
                            Active = true
                        });
                }
                else
                {
                    if (Model.Indicator.First().View.GetType() != typeof(ClaimWinningsBoard))
                        Model.Indicator.Insert(0, new IndicatorBindingModel
                        {
                            View = new ClaimWinningsBoard { BindingContext = this },
                            Active = true
                        });
                }
            }
        }

        void SetPackUnlockTimer()
        {
            if (Model.Packs != null)
            {
                try
                {
                    // Only locked packs with a known unlock time are touched; packs without an
                    // unlock time keep their current timer and price.
                    foreach (var pack in Model.Packs.Where(p => p.IsLocked && p.UnlockDateTime.HasValue))
                        if (pack.UnlockDateTime.Value - DateTime.UtcNow < TimeSpan.FromSeconds(1))
                        {
                            pack.IsTimer = false;
                            pack.IsLocked = false;
                        }
                        else
                        {
                            pack.TimerText = Converter.ToTimeRemaining(pack.UnlockDateTime.Value);

                            if (pack.Type != PackType.Booster)
                                pack.UnlockPrice = Math.Round(0 + 0.95 * Math.Pow((pack.UnlockDateTime.Value - DateTime.UtcNow).TotalMinutes, 0.75));
                        }
                }
                catch (Exception ex)
                {
                    _telemetryService.TrackException(ex);
                }
            }
        }

        void NavigateClaimWinnigs()
        {
            MessagingCenter.Send<object>(this, MessagingEvents.ShowClaimWinnings);
            MessagingCenter.Send<object, ViewEnumeration>(this, MessagingEvents.ChangeMenuSelectedItem, ViewEnumeration.Contests);
        }

        /// <summary>
        /// Re-evaluates the visibility and remaining time of the player, weekly and starter bundle
        /// banners. It runs on every CheckMainBannerTimer message, so each banner hides itself once
        /// less than one second remains.
        /// </summary>
        void CheckMainBannerTimer()
        {
            try
            {
                if (Model.Bundles != null)
                {
                    // Player bundles count only while the first bundle of at least one player
                    // group is unpurchased; an empty inner Bundles list throws, and the catch only
                    // reports it.
                    if (Model.Bundles.Where(p => p.BundleType == BundleGroupType.PlayerUpgrade || p.BundleType == BundleGroupType.PlayerPack).Any(p => !p.Bundles.First().IsPurchased))
                    {
                        Model.IsPlayerBundle = true;
                        Model.PlayerBundleRemainingTime = Model.PlayerBundleRemainingDateTime - DateTime.UtcNow;

                        if (Model.PlayerBundleRemainingTime <= TimeSpan.FromSeconds(1))
                            Model.IsPlayerBundle = false;
                    }
                    else
                    {
                        Model.IsPlayerBundle = false;
                    }
                }

                if (Model.IsWeeklyBundle)
                {
                    Model.WeeklyBundleRemainingTime = Model.WeeklyBundleRemainingDateTime - DateTime.UtcNow;

                    if (Model.WeeklyBundleRemainingTime <= TimeSpan.FromSeconds(1))
                    {
                        Model.IsWeeklyBundle = false;
                        if (!Model.IsStarterBundle && Model.IsWeeklyBundle)
                        {
                            Model.IsWeeklyBundleVisible = true;
                            Model.IsStarterBundleVisible = false;
                        }
                    }
                }

                if (Model.IsStarterBundle)
                {
                    // The player bundle banner takes a wider column while the starter bundle is
                    // shown and a narrower one otherwise.
                    Model.PlayerBundleColumn = 6;

                    if (Model.Bundles.Where(p => p.BundleType == BundleGroupType.StartedBundle).Any(p => !p.Bundles.First().IsPurchased))
                    {
                        Model.StartedBundleRemainingTime = Model.StartedBundleRemainingDateTime - DateTime.UtcNow;

                        if (Model.StartedBundleRemainingTime <= TimeSpan.FromSeconds(1))
                            Model.IsStarterBundle = false;
                    }
                    else
                    {
                        // Once the starter bundle is purchased, the weekly bundle takes its place
                        // when one exists.
                        Model.IsStarterBundle = false;
                        if (Model.Bundles.Where(p => p.BundleType == BundleGroupType.WeeklyBundle).Any())
                        {
                            Model.IsWeeklyBundle = true;
                            Model.IsWeeklyBundleVisible = true;
                            Model.IsStarterBundleVisible = false;
                        }
                    }
                }
                else
                {
                    Model.PlayerBundleColumn = 4;
                    Model.IsWeeklyBundleVisible = true;
                }
            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(ex);
            }
        }

        /// <summary>
        /// Runs on the main thread because the indicator collection is bound to the UI and the
        /// message may arrive from a background thread.
        /// </summary>
        void UpdateClaimWinnings(int o)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                if (Model.Indicator != null && Model.Indicator.Count > 0)
                {
                    try
                    {
                        // A positive count means winnings are waiting: the board is inserted at
                        // the same slot AddClaimWinnings uses. Zero or a negative count removes
                        // it, checking slot 1 before slot 0.
                        if (o > 0)
                        {
                            if (Model.IsNFTEnabled && Model.Indicator[1].View.GetType() != typeof(ClaimWinningsBoard))
                            {
                                Model.IsClaimWinningsEnabled = true;
                                Model.Indicator.Insert(1, new IndicatorBindingModel
                                {
                                    View = new ClaimWinningsBoard { BindingContext = this },
                                    Active = true
                                });
                            }
                            else if (!Model.IsNFTEnabled && Model.Indicator[0].View.GetType() != typeof(ClaimWinningsBoard))
                            {
                                Model.IsClaimWinningsEnabled = true;
                                Model.Indicator.Insert(0, new IndicatorBindingModel
                                {
                                    View = new ClaimWinningsBoard { BindingContext = this },
                                    Active = true
                                });
                            }
                        }
                        else
                        {
                            // Reading Indicator[1] when the slider holds a single item throws; the
                            // catch below turns that into a telemetry report and the board stays
                            // as it was.
                            if (Model.Indicator[1].View.GetType() == typeof(ClaimWinningsBoard))
                            {
                                Model.IsClaimWinningsEnabled = false;
                                Model.Indicator.RemoveAt(1);
                            }
                            else if (Model.Indicator[0].View.GetType() == typeof(ClaimWinningsBoard))
                            {
                                Model.IsClaimWinningsEnabled = false;
                                Model.Indicator.RemoveAt(0);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        _telemetryService.TrackException(ex);
                    }
                }
            });
        }

        /// <summary>
        /// Handles the missions-loaded message. Indicator must already hold the boards added in
        /// SetIndicatorTab, because the slot logic in CheckSliderPriority relies on their order.
        /// </summary>
        void SetMissions(MissionsViewModel o)
        {
            // Counts only missions at 100 percent progress that are also claimable; finished but
            // already claimed missions are not counted.
            Model.ClaimableMissionCount = o.DailyMissions.Where(im => im.ProgressPercent == 100 && im.MissionState == MissionStates.PlayerClaimAvailable).Count();
            Model.ClaimableAchievementCount = o.InfiniteMissions.Where(im => im.ProgressPercent == 100 && im.MissionState == MissionStates.PlayerClaimAvailable).Count();

            Model.IsMissions = Model.ClaimableMissionCount > 0;
            Model.IsAchievements = Model.ClaimableAchievementCount > 0;

            PermanentMission = o.PermanentMission;

            Model.IsNFTEnabled = o.IsNFTEnabled;

            if (Model.IsNFTEnabled)
            {
                CollectiblesMission = o.CollectiblesMission;

                // The NFT mission board is inserted at slot 0 the first time only; on later loads
                // the existing board is rebound to this view model instead of being added again.
                var nftView = Model.Indicator.FirstOrDefault(v => v.View.GetType() == typeof(NFTMission));
                if (nftView == null)
                    Model.Indicator.Insert(0, new IndicatorBindingModel
                    {
                        View = new NFTMission { BindingContext = this }
                    });
                else
                    nftView.View.BindingContext = this;
            }

            // The ten-goal-pack board is appended at the end of the slider only when missing, so
            // reloading missions never duplicates it. It starts inactive.
            var tenGoalPackView = Model.Indicator.FirstOrDefault(v => v.View.GetType() == typeof(TenGoalPack));
            if (tenGoalPackView == null)
            {
                Model.IsTenGoalPackActive = true;

                tenGoalPackView = new IndicatorBindingModel
                {
                    View = new TenGoalPack
                    {
                        BindingContext = this,
                    },
                    Active = false
                };

                Model.Indicator.Add(tenGoalPackView);
            }
            else
            {
                Model.IsTenGoalPackActive = true;
                tenGoalPackView.View.BindingContext = this;
            }

            // The claim button is only updated when the mission is not already claimed, so a
            // claimed mission never shows both states.
            o.DailyHeaderMission.PlayerIsClaimedIsVisible = o.DailyHeaderMission.MissionState == MissionStates.PlayerClaimed;

            if (!o.DailyHeaderMission.PlayerIsClaimedIsVisible)
                o.DailyHeaderMission.PlayerClaimIsVisible = o.DailyHeaderMission.MissionState == MissionStates.PlayerClaimAvailable;

            CheckSliderPriority();
        }

        /// <summary>
        /// Picks the first slide shown on the slider only once per view model lifetime; later
        /// mission loads leave the user's current slide alone.
        /// </summary>
        void CheckSliderPriority()
        {
            if (IsSliderChecked) return;

            IsSliderChecked = true;

            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    // A finished collectibles mission wins over everything and shows slot 0.
                    // Otherwise slot 1 is chosen when claim-winnings are enabled, which assumes
                    // that board sits there; with fewer than two items the index throws and is
                    // only reported.
                    if (_missionViewModel.CollectiblesMission != null && _missionViewModel.CollectiblesMission.ProgressPercent >= 100)
                        Model.CurrentItem = Model.Indicator[0];
                    else if (_collectiblesViewModel.ReceivedCollectible != null)
                    {
                        if (_collectiblesViewModel.ReceivedCollectible.Status != CollectibleStatus.Collected && Model.IsClaimWinningsEnabled)
                            Model.CurrentItem = Model.Indicator[1];
                        else
                            Model.CurrentItem = Model.Indicator[0];
                    }
                    else if (Model.IsClaimWinningsEnabled)
                        Model.CurrentItem = Model.Indicator[1];
                    else
                        Model.CurrentItem = Model.Indicator[0];
                }
                catch (Exception ex)
                {
                    _telemetryService.TrackException(ex);
                }
            });
        }

        void SetWeeklyBundle(BundleGroupBindingModel o)
        {
            Model.WeeklyBundle = o;
        }

        void UpdateClaimedMissions(MissionsViewModel o)
        {
            if (o != null)
            {
                if(Model != null)
                {
                    if (o.DailyMissions != null)
                    {
                        Model.IsMissions = (o.DailyMissions.FirstOrDefault(m => m.ProgressPercent == 100 && m.MissionState == MissionStates.PlayerClaimAvailable)) != null;
                        Model.ClaimableMissionCount = o.DailyMissions.Where(im => im.ProgressPercent == 100 && im.MissionState == MissionStates.PlayerClaimAvailable).Count();
                    }

                    if (o.InfiniteMissions != null)
                    {
                        Model.IsAchievements = (o.InfiniteMissions.FirstOrDefault(m => m.ProgressPercent == 100 && m.MissionState == MissionStates.PlayerClaimAvailable)) != null;
                        Model.ClaimableAchievementCount = o.InfiniteMissions.Where(im => im.ProgressPercent == 100 && im.MissionState == MissionStates.PlayerClaimAvailable).Count();
                    }
                }              

                if (o.DailyHeaderMission != null)
                {
                    o.DailyHeaderMission.PlayerIsClaimedIsVisible = o.DailyHeaderMission.MissionState == MissionStates.PlayerClaimed;

                    if (!o.DailyHeaderMission.PlayerIsClaimedIsVisible)
                        o.DailyHeaderMission.PlayerClaimIsVisible = o.DailyHeaderMission.MissionState == MissionStates.PlayerClaimAvailable;
                }
            }
        }

        /// <summary>
        /// Handles the bundle list message: stores it, sets the banner flags and end dates, and
        /// opens the special offers popup once per session.
        /// </summary>
        async Task SetBanners(ObservableCollection<BundleGroupBindingModel> o)
        {
            try
            {
                Model.Bundles = o;

                var b = o.Where(b => b.BundleType == BundleGroupType.StartedBundle);
                if (b.Any())
                {
                    Model.IsStarterBundle = true;
                    Model.IsStarterBundleVisible = true;
                    // Only the first starter group and the first player group set the end dates
                    // used by the countdowns.
                    Model.StartedBundleRemainingDateTime = b.First().EndDate;
                }

                var pb = o.Where(b => b.BundleType == BundleGroupType.PlayerPack || b.BundleType == BundleGroupType.PlayerUpgrade);
                if (pb.Any())
                {
                    Model.IsPlayerBundle = true;
                    Model.PlayerBundleRemainingDateTime = pb.First().EndDate;
                }

                if (!Model.IsStarterBundle)
                {
                    Model.PlayerBundleColumn = 4;
                    Model.IsWeeklyBundleVisible = true;
                    Model.IsStarterBundleVisible = false;

                    if (Model.WeeklyBundle != null)
                    {
                        // A weekly bundle whose end date has passed is stored but not shown.
                        Model.IsWeeklyBundle = Model.WeeklyBundle.EndDate > DateTime.UtcNow;
                        Model.WeeklyBundleRemainingDateTime = Model.WeeklyBundle.EndDate;
                    }
                    else Model.IsWeeklyBundle = false;
                }
                else
                {
                    Model.PlayerBundleColumn = 6;
                    Model.IsStarterBundleVisible = true;
                }

                var specialOffersViewModel = PrismApplicationBase.Current.Container.Resolve(typeof(SpecialOffersViewModel)) as SpecialOffersViewModel;

                // If the special offers screen is already open, marking the bundles as loaded
                // keeps a second popup from opening over it.
                if (specialOffersViewModel.IsNavigating)
                    Model.IsBundleLoaded = true;

                // The popup opens automatically only once, after onboarding is complete and a
                // favourite competition is set. A weekly bundle takes precedence over the general
                // bundle list.
                if (Model.WeeklyBundle != null && !Model.IsBundleLoaded && Settings.UserInfo.FtueCompleted && Settings.UserInfo.FavoriteCompetitionId.HasValue)
                {
                    Model.IsBundleLoaded = true;
                    await _navigationService.Navigate(new SpecialOffersPopup(), PageType.Popup);
                    MessagingCenter.Send(new SpecialOffersPopupModel
                    {
                        WeeklyBundle = Model.WeeklyBundle,
                        Type = SpecialOffersPopupType.All
                    }, MessagingEvents.SetSpecialOffersPopup);
                }
                else if (o.Any() && !Model.IsBundleLoaded && Settings.UserInfo.FtueCompleted && Settings.UserInfo.FavoriteCompetitionId.HasValue)
                {
                    Model.IsBundleLoaded = true;
                    await _navigationService.Navigate(new SpecialOffersPopup(), PageType.Popup);

                    MessagingCenter.Send(new SpecialOffersPopupModel
                    {
                        Items = Model.Bundles = o,
                        Type = SpecialOffersPopupType.All
                    }, MessagingEvents.SetSpecialOffersPopup);
                }
            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(ex);
            }
        }

        /// <summary>
        /// Builds a notification title. Demotions and announcements have fixed titles; every other
        /// type is treated as a promotion and needs a reached division level, or Value throws.
        /// </summary>
        string GetTitle(long notificationTypeId, long? reachedDivisionLevelId)
        {
            switch ((NotificationType)notificationTypeId)
            {
                case NotificationType.Demote:
                    return Translations.Get("YOU'VE BEEN DEMOTED");
                case NotificationType.NewsNotification:
                    return Translations.Get("ANNOUNCEMENT");
                default:
                    var req = PromotedRequirements.Get(reachedDivisionLevelId.Value);
                    // Goal promotions show the goal count; medal promotions use the singular text
                    // only for exactly one medal.
                    return req.PrometedType == PrometedType.Goal ?
                        string.Format(Translations.Get("You scored goals!"), req.RequiredCount) :
                        req.RequiredCount > 1 ? string.Format(Translations.Get("You won medals!"), req.RequiredCount) : string.Format(Translations.Get("You won medal!"), req.RequiredCount);
            }
        }

        /// <summary>
        /// Startup order matters: user info comes before the slider because SetIndicatorTab reads
        /// the profile, and missions are requested last so that SetMissions finds the slider
        /// already built.
        /// </summary>
        public async Task Init()
        {
            await SetUserInfo();
            SetIndicatorTab();

            await SetSignalRConnections();

            await SetPacks();

            // Promotion and demotion notifications are only fetched once onboarding is complete,
            // so they never interrupt the first-run flow.
            if (Settings.UserInfo.FtueCompleted)
                await GetNotifications();

            await ChangeMenuSelectedItem(ViewEnumeration.Main);

            await GetCampaigns();

            CheckNotch();

            MessagingCenter.Send<object>(this, MessagingEvents.LoadMissions);
        }

        void CheckNotch()
        {
            try
            {
                if (Settings.HasNotch)
                    _telemetryService.TrackFacebookEvent("HasNotch", new Dictionary<string, string> { { "phoneModel", Xamarin.Essentials.DeviceInfo.Model } });
            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(ex);
            }
        }

        /// <summary>
        /// No campaign turns campaigns off; otherwise IsCampaigns is true only while now is between
        /// the start and end dates, inclusive.
        /// </summary>
        async Task GetCampaigns()
        {
            try
            {
                var c = await _campaignsService.Get();

                if (c == null)
                {
                    Settings.IsCampaignsActive = false;
                    return;
                }

                Settings.IsCampaignsActive = true;

                Settings.IsCampaigns = c.StartDate <= DateTime.UtcNow && c.EndDate >= DateTime.UtcNow;
            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(ex);
            }
        }

        async Task RefreshPackUI()
        {
            SetPackUnlockTimer();
            await CheckAds();
        }

        /// <summary>
        /// Decides which locked inventory packs can offer an ad to skip their timer. It waits in
        /// 100 ms steps until the ads view model is initialised, with no time limit.
        /// </summary>
        async Task CheckAds()
        {
            try
            {
                while (!_adsViewModel.Initialized)
                    await Task.Delay(100);

                var adPack = _adsViewModel.GetAdByType(AdType.PackOpeningTimerSkip);
                var adBooster = _adsViewModel.GetAdByType(AdType.BoosterOpeningTimerSkip);

                foreach (var p in Model.Packs.Where(p => p.IsInventoryPack))
                {
                    if (p.Type == PackType.Booster)
                    {
                        // An ad is offered only for locked packs while the daily cap for that ad
                        // type is not reached; boosters and other packs use separate ad types.
                        if (p.IsLocked && !adBooster.DailyCapReached)
                        {
                            p.IsAds = true;
                            p.AdsId = adBooster.AdId;
                        }
                        else
                            p.IsAds = false;
                    }
                    else
                    {
                        if (p.IsLocked && !adPack.DailyCapReached)
                        {
                            p.IsAds = true;
                            p.AdsId = adPack.AdId;
                        }
                        else
                            p.IsAds = false;
                    }
                }
            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(ex);
            }
        }

        /// <summary>
        /// Rebuilds the pack list from the cached inventory packs followed by the purchasable
        /// bronze, silver and gold packs. With no cache the list stays empty, even if purchasable
        /// packs exist.
        /// </summary>
        async Task SetPacks()
        {
            Model.Packs = new ObservableCollection<InventoryPackBindingModel>();

            var packsSource = await _packService.GetPurchasable((int)Settings.UserInfo.LeagueLevel);
            var packs = _inventoryPacksCachingService.Get();
            var mainpacks = new ObservableCollection<InventoryPackBindingModel>();

            if (packs != null)
            {
                var l = packs.ToList();
                var p = packsSource.Where(pp => pp.Type == PackType.Bronze || pp.Type == PackType.Silver || pp.Type == PackType.Gold).ToList();

                foreach(var a in l)
                {
                     mainpacks.Add(new InventoryPackBindingModel(a));
                }

                foreach (var a in p)
                {
                    mainpacks.Add(new InventoryPackBindingModel(a));
                }
            }

            Model.Packs = mainpacks;
            await CheckAds();

            // The one-minute unlock timer is started only on the first call; the callback returns
            // true so it repeats for the app's lifetime, and later calls do not stack extra
            // timers.
            if (!Model.IsStarted)
            {
                Model.IsStarted = true;

                SetPackUnlockTimer();

                Device.StartTimer(TimeSpan.FromMinutes(1), () => { SetPackUnlockTimer(); return true; });
            }
        }

        /// <summary>
        /// Inventory caches load in parallel; scheduled matches load only after all three have
        /// finished.
        /// </summary>
        async Task InitCaches()
        {
            var invPersons = PrismApplicationBase.Current.Container.Resolve(typeof(IInventoryPersonsCachingService)) as IInventoryPersonsCachingService;
            var invBoosters = PrismApplicationBase.Current.Container.Resolve(typeof(IInventoryBoostersCachingService)) as IInventoryBoostersCachingService;
            var invPacks = PrismApplicationBase.Current.Container.Resolve(typeof(IInventoryPacksCachingService)) as IInventoryPacksCachingService;
            var scheduledMatches = PrismApplicationBase.Current.Container.Resolve(typeof(IScheduledCombinationsCachingService)) as IScheduledCombinationsCachingService;

            var inits = new List<Task> { invPersons.Init(), invBoosters.Init(), invPacks.Init() };
            await Task.WhenAll(inits);
            await scheduledMatches.Init();
        }

        async Task SetUserProfile()
        {
            await _navigationService.Navigate(new UserProfile(), PageType.Popup);
            MessagingCenter.Send<object>(this, MessagingEvents.SetUserProfile);
        }

        /// <summary>
        /// CanExecute stays false while the popup opens, which blocks every command that observes
        /// it.
        /// </summary>
        async Task SetNotification()
        {
            CanExecute = false;
            Model.IsNewNotification = false;
            await _navigationService.Navigate(new Notifications(), PageType.Popup);
            MessagingCenter.Send<object>(this, MessagingEvents.SetNotifications);
            CanExecute = true;
        }

        /// <summary>
        /// Requests bell and modal notifications in parallel. Modal notifications open the
        /// promote/demote popup, which waits while a web game is shown, and user info is refreshed
        /// at the end because the division may have changed.
        /// </summary>
        async Task GetNotifications()
        {
            var notificationsTask = GetNotifications(NotificationCallType.NotificationBell, _userProfileService.CurrentProfile.UserId);
            var modalTask = GetNotifications(NotificationCallType.ModalNotification, _userProfileService.CurrentProfile.UserId);

            await Task.WhenAll(notificationsTask, modalTask);

            var modal = await modalTask;

            if (modal != null && modal.Any())
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // No popup is shown while a promotion flow is already in progress.
                    if (!Settings.IsPromotion)
                    {
                        while (_navigationService.IsWebGame)
                            await Task.Delay(1000);

                        await _navigationService.Navigate(new PromoteDemote(), PageType.Popup);
                        MessagingCenter.Send<object, NotificationBindingModel>(this, MessagingEvents.SetModalNotificantions, new NotificationBindingModel { IsLoading = true, Items = modal });
                    }
                });
            }

            await SetUserInfo();
        }

        async Task NavigateFuseCard()
        {
            if (!Model.FuseCardDisabled)
            {
                MessagingCenter.Send<object, bool>(this, MessagingEvents.SetLoading, true);

                await _navigationService.Navigate(new FusionCardWebView(), PageType.Page);
            }
            else
                MessagingCenter.Send<object, MessageModel>(this, MessagingEvents.SetMessageModal, new MessageModel(
                    Translations.Get("Oops"),
                    Translations.Get("Get to STRIKER III to start fusing your cards!"),
                    false,
                    true,
                    null
                ));
        }

        async Task TenoGoalPackClaimed()
        {
            Model.Indicator.ForEach(i => i.Active = false);

            Model.Indicator[0].Active = true;
            Model.CurrentItem = Model.Indicator[0];
        }

        async Task NavigateCardBattle()
        {
            if (!Model.CardBattleDisabled)
            {
                MessagingCenter.Send<object, bool>(this, MessagingEvents.SetLoading, true);

                await _navigationService.Navigate(new CardGameWebView(), PageType.Page);
            }
            else
                MessagingCenter.Send<object, MessageModel>(this, MessagingEvents.SetMessageModal, new MessageModel(
                    Translations.Get("Oops"),
                    Translations.Get("Create a hand of cards from your Player Inventory and take your rivals cards. Join 10 contests to unlock!"),
                    false,
                    true,
                    null
                ));
        }

        async Task NavigateToMissions()
        {
            await _navigationService.Navigate(new DailyMissions(), PageType.Popup);
        }

        async Task UpdatePacks(long id)
        {
            await _inventoryPacksCachingService.Remove(id);
        }

        async Task NavigateLeaderboard()
        {
            if (!Model.LeadeboardDisabled)
            {
                await _navigationService.Navigate(new DivisionLeaderboard(), PageType.Popup);
                MessagingCenter.Send<object>(this, MessagingEvents.SetDivisionLeaderboard);
            }
            else
            {
                var userInfo = UserInfoModel.Get(Settings.UserInfo);

                MessagingCenter.Send<object, MessageModel>(this, MessagingEvents.SetMessageModal, new MessageModel(
                    Translations.Get("Oops"),
                    string.Format(Translations.Get("Join a Training, score x goals and promote to Striker V to unlock leaderboards"), userInfo.NextPromotionGoalRequirement),
                    false,
                    true,
                    null
                ));
            }
        }

        async Task NavigateAchivements()
        {
            await _navigationService.Navigate(new Views.Missions(), PageType.Popup);
        }

        async Task NavitageNFTPopupInfo()
        {
            await _navigationService.Navigate(new LimitedEditionMission { BindingContext = this }, PageType.Popup);
        }

        async Task NavigateNFTMarket()
        {
            try
            {
                await Browser.OpenAsync(App.CloudSettings.CollectiblesSettings.CollectiblesMarketplaceLink, BrowserLaunchMode.SystemPreferred);
            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(ex);
            }
        }

        async Task NavigateSettingsPage()
        {
            await _navigationService.Navigate(new Views.Settings(), PageType.Popup);
            MessagingCenter.Send<object>(this, MessagingEvents.SetSettings);
        }

        async Task NavigateWeeklyBundle()
        {
            if (!Model.IsWeeklyBundle)
                return;

            await _navigationService.Navigate(new SpecialOffersPopup(), PageType.Popup);
            MessagingCenter.Send(new SpecialOffersPopupModel
            {
                WeeklyBundle = Model.WeeklyBundle,
                Type = SpecialOffersPopupType.WeeklyBundle
            }, MessagingEvents.SetSpecialOffersPopup);
        }

        /// <summary>
        /// On first-run the onboarding flag is cleared and the login question is armed; the short
        /// delay runs before the popup opens.
        /// </summary>
        async Task NavigateStarterBundle()
        {
            if (!Model.IsStarterBundle)
                return;

            if (Settings.IsFTUE)
            {
                Settings.IsFTUE = false;
                Settings.IsLoginQuestion = true;
                await Task.Delay(750);
            }

            await _navigationService.Navigate(new SpecialOffersPopup(), PageType.Popup);
            MessagingCenter.Send(new SpecialOffersPopupModel
            {
                Items = new ObservableCollection<BundleGroupBindingModel>(Model.Bundles.Where(b => b.BundleType == BundleGroupType.StartedBundle)),
                Type = SpecialOffersPopupType.StarterBundle
            }, MessagingEvents.SetSpecialOffersPopup);
        }

        async Task NavigateLoginQuestionAsync()
        {
            await Task.Delay(250);
            await _navigationService.Navigate(new LoginQuestion(), PageType.Popup);
        }

        async Task SetNotificationBellCount()
        {
            try
            {
                var number = await _notificationService.GetNewNotificationsNumber(_userProfileService.CurrentProfile.UserId);

                if (number > 0)
                    Model.IsNewNotification = true;
            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(ex);
            }
        }

        /// <summary>
        /// Fuse cards unlock from the division whose enum value is 4 onward.
        /// </summary>
        void SetFuseCardIsActive()
        {
            Model.FuseCardDisabled = (int)Settings.UserInfo.DivisionLevel < 4;

            if (Model.FuseCardDisabled)
                Model.FuseCardImage = "main_fusecard_locked";
            else
                Model.FuseCardImage = "main_fuse_cards";
        }

        public void SetCardBattleIsActive()
        {
            Model.CardBattleDisabled = !Settings.UserInfo.IsCardBattleUnlocked;

            if (Model.CardBattleDisabled)
                Model.CardBattleImage = "main_cardbattle_locked";
            else
                Model.CardBattleImage = "main_card_battle";
        }

        async Task NavigateFriendsLeaderboard()
        {
            if (!Model.LeadeboardDisabled)
            {
                await _navigationService.Navigate(new DivisionLeaderboard(), PageType.Popup);
                MessagingCenter.Send<object>(this, MessagingEvents.SetFriendsLeaderboard);
            }
            else
            {
                var userInfo = UserInfoModel.Get(Settings.UserInfo);

                MessagingCenter.Send<object, MessageModel>(this, MessagingEvents.SetMessageModal, new MessageModel(
                    Translations.Get("Oops"),
                    string.Format(Translations.Get("Join a Training, score x goals and promote to Striker V to unlock leaderboards"), userInfo.NextPromotionGoalRequirement),
                    false,
                    true,
                    null
                ));
            }
        }

        async Task NavigatePlayerUpgradeBundle()
        {
            if (!Model.IsPlayerBundle)
                return;

            await _navigationService.Navigate(new SpecialOffersPopup(), PageType.Popup);
            MessagingCenter.Send(new SpecialOffersPopupModel
            {
                Items = new ObservableCollection<BundleGroupBindingModel>(Model.Bundles.Where(b => b.BundleType == BundleGroupType.PlayerUpgrade || b.BundleType == BundleGroupType.PlayerPack)),
                Type = SpecialOffersPopupType.PlayerUpgradeBundle
            }, MessagingEvents.SetSpecialOffersPopup);
        }

        async Task ChangeMenuSelectedItem(ViewEnumeration o)
        {
            // The rating prompt is skipped for good once the user has rated; otherwise it shows
            // once on the main view after onboarding, and the trigger is cleared first so it
            // cannot show again.
            if (App.LocalSettings.MetricSettings.RatingRated)
                return;

            if (o == ViewEnumeration.Main && _ratingPopupService.ShowTriggerUI && Settings.UserInfo.FtueCompleted)
            {
                _ratingPopupService.ShowTriggerUI = false;

                await _navigationService.Navigate(new Rating(), PageType.Popup);
            }
        }

        /// <summary>
        /// After an ad skip, the matching pack is unlocked and its ad offer removed; an unknown
        /// pack id is reported to telemetry.
        /// </summary>
        async Task NavigateAdsPackOpen(PackOpeningTimerSkipResponse o)
        {
            try
            {
                if (o != null && Model.Packs != null)
                {
                    var p = Model.Packs.FirstOrDefault(p => p.Id == o.PackId);

                    if (p != null)
                    {
                        if (p.Type == PackType.Booster)
                        {
                            p.IsAds = false;
                            p.IsLocked = false;
                        }
                        else
                        {
                            p.IsAds = false;
                            p.IsLocked = false;
                        }
                    }
                    else
                        _telemetryService.TrackException(new Exception($"pack is null for NavigateAdsPackOpen : 'userid':{Settings.UserInfo.Id}"));
                }
            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(ex);
            }
        }

        /// <summary>
        /// Maps a notification's content type, ignoring case, to a destination. Contest ids are
        /// parsed with long.Parse, so a non-numeric value throws to the caller; unknown types do
        /// nothing.
        /// </summary>
        public async Task NavigateNotificationContent(string contentType, string contentValue)
        {
            if (string.IsNullOrEmpty(contentType))
                return;

            switch (contentType.ToLower())
            {
                case "contestrequest":
                    MessagingCenter.Send<object, long>(this, MessagingEvents.NavigateSpecificContestRequest, long.Parse(contentValue));
                    break;
                case "contest":
                    MessagingCenter.Send<object, long>(this, MessagingEvents.NavigateSpecificContest, long.Parse(contentValue));
                    break;
                case "division":
                    await NavigateLeaderboard();
                    break;
                case "pack":
                    _pathNavigationService.Navigate("user/playerinventory#packs");
                    break;
                case "competition":
                    _pathNavigationService.Navigate("contests/join");
                    break;
                case "claimcrwinnings":
                    _pathNavigationService.Navigate("contests/claimwinnings");
                    break;
            }
        }

        /// <summary>
        /// Never throws: any failure is reported and an empty or partial list is returned. The bell
        /// call only sets the new-notification flag and always returns an empty list.
        /// </summary>
        async Task<List<NotificationItemBindingModel>> GetNotifications(NotificationCallType type, long userId)
        {
            var b = new List<NotificationItemBindingModel>();

            try
            {
                switch (type)
                {
                    case NotificationCallType.NotificationBell:
                        if (await _notificationService.GetNewNotificationsNumber(userId) <= 0)
                            return b;

                        Model.IsNewNotification = true;

                        break;
                    case NotificationCallType.ModalNotification:

                        var result = await _notificationService.GetPromotionNotifications(userId);
                        if (result == null || !result.Any())
                            return b;

                        // Only notifications inside their start and expiration window are kept; a
                        // missing start or end date leaves that side of the window open.
                        foreach (var n in result.Where(n => DateTime.UtcNow >= (n.StartDate ?? DateTime.MinValue) && DateTime.UtcNow <= (n.ExpirationDate ?? DateTime.MaxValue)))
                        {
                            // Without message parameters a one-element array is used, so pp[0]
                            // below is always present for announcements.
                            var pp = new[] { "" };
                            if (n.MessageParams != null)
                                pp = JsonConvert.DeserializeObject<string[]>(n.MessageParams);

                            var bb = new NotificationItemBindingModel
                            {
                                Active = true,
                                ContentType = n.ContentType,
                                ContentValue = n.ContentValue,
                                ContestId = n.ContestId,
                                CreatedDate = n.CreatedDate,
                                Id = n.NotificationId,
                                IsModal = true,
                                Title = GetTitle(n.NotificationTypeId, n.ReachedDivisionLevelId),
                                NotificationTypeName = ((NotificationType)n.NotificationTypeId).ToString(),
                                Message = (NotificationType)n.NotificationTypeId != NotificationType.NewsNotification ?
                                    string.Format(Translations.Get($"{(NotificationType)n.NotificationTypeId}"), pp) : pp[0],
                                New = n.IsNew,
                                NotificationTypeId = n.NotificationTypeId,
                                PackId = n.PackId,
                                ReachedDivisionLevelId = n.ReachedDivisionLevelId,
                                Read = n.IsRead,
                                ExpirationDate = n.ExpirationDate,
                                StartDate = n.StartDate,
                                Prizes = new List<PrizeListBindingModel>()
                            };

                            if (n.Prizes != null && n.Prizes.Any())
                            {
                                bb.MedalImage = UserInfoModel.Get(Settings.UserInfo).UserDivisionImageShadow;

                                // Prizes with an amount above zero are shown as gains; zero-amount
                                // prizes are listed separately as unlocked boosters.
                                var ps = n.Prizes.Where(x => x.Amount > 0);
                                var itemsTitle = Translations.Get("YOU_GOT_Uppercase");
                                var items = new List<PrizeBindingModel>();

                                foreach (var i in ps)
                                    items.Add(new PrizeBindingModel
                                    {
                                        Quantity = $"+{i.Amount}",
                                        Text = i.Amount.ToString(),
                                        Type = i.PrizeType
                                    });

                                bb.Prizes.Add(new PrizeListBindingModel(itemsTitle, items));

                                var boosters = n.Prizes.Where(x => x.Amount == 0);
                                if (boosters.Any())
                                {
                                    itemsTitle = Translations.Get("UnlockedBoosters");
                                    items = new List<PrizeBindingModel>();

                                    foreach (var i in boosters)
                                        items.Add(new PrizeBindingModel
                                        {
                                            Type = i.PrizeType
                                        });

                                    bb.Prizes.Add(new PrizeListBindingModel(itemsTitle, items));
                                }
                            }

                            b.Add(bb);
                        }

                        break;
                }
            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(ex);
            }

            return b;
        }

        /// <summary>
        /// Finds the next unjoined contest that has not started, for the virtual and the real-world
        /// shortcut, excluding the two status ids shown; the earliest start date wins.
        /// </summary>
        public void RefreshJoinContestCommands()
        {
            var scheduledCombinations = _scheduledCombinationsCachingService.Get();

            if (scheduledCombinations == null)
                return;

            var nextVirtual = scheduledCombinations
                .Where(s => !s.UserContestRequestId.HasValue && s.CombinationStatusId != (int)CombinationStatus.Ended && s.CombinationStatusId != (int)CombinationStatus.Cancelled && s.CombinationTypeId == (int)CombinationType.VirtualDailySingleLeague && s.StartDate > DateTime.UtcNow)
                .OrderBy(s => s.StartDate)
                .FirstOrDefault();

            var nextRealWorld = scheduledCombinations
                .Where(s => !s.UserContestRequestId.HasValue && s.CombinationStatusId != (int)CombinationStatus.Ended && s.CombinationStatusId != (int)CombinationStatus.Cancelled && (s.CombinationTypeId == (int)CombinationType.DailySingleLeague || s.CombinationTypeId == (int)CombinationType.DailySingleRescheduled) && s.StartDate > DateTime.UtcNow)
                .OrderBy(s => s.StartDate)
                .FirstOrDefault();

            // When no contest is found the shortcut is disabled and shows no flag; the flag file
            // name uses the area name with spaces turned into underscores.
            Model.JoinNextVirtual = new JoinNextContestBindingModel
            {
                CombinationId = nextVirtual?.Id,
                Command = new DelegateCommand(async () => await NavigateJoinNextContest(nextVirtual)),
                IsDisabled = nextVirtual == null,
                DisplayText = Translations.Get("Next_Virtual"),
                Flag = nextVirtual == null ? "" : $"{nextVirtual.Competition.Area.Name.Replace(' ', '_')}.png",
            };

            Model.JoinNextRealWorld = new JoinNextContestBindingModel
            {
                CombinationId = nextRealWorld?.Id,
                Command = new DelegateCommand(async () => await NavigateJoinNextContest(nextRealWorld)),
                IsDisabled = nextRealWorld == null,
                DisplayText = Translations.Get("Next_RealWorld"),
                Flag = nextRealWorld == null ? "" : $"{nextRealWorld.Competition.Area.Name.Replace(' ', '_')}.png"
            };
        }

        async Task NavigateJoinNextContest(ScheduledCombinationDto dto)
        {
            if (dto != null)
            {
                var model = new ContestBindingModel(dto);
                Models.ContestModel.ContestBindingModel = model;

                await _navigationService.Navigate(new Deck(), PageType.Page);

                MessagingCenter.Send<object, ContestBindingModel>(this, MessagingEvents.JoinDeckContest, model);
            }
        }

        /// <summary>
        /// Keeps the pack list in step with the inventory cache. Each handler refreshes timers and
        /// ad flags afterwards, because new pack models start without them.
        /// </summary>
        void SubscribePackCache()
        {
            _inventoryPacksCachingService.SubscribeOnRefreshed(async a =>
            {
                await SetPacks();
                await RefreshPackUI();

            });

            _inventoryPacksCachingService.SubscribeOnAdded(async a =>
            {
                try
                {
                    // Boosters always go first; other packs go to slot 1, which throws on an empty
                    // list and is only reported.
                    if (a.Pack.Type == PackType.Booster)
                        Model.Packs.Insert(0, new InventoryPackBindingModel(a));
                    else
                        Model.Packs.Insert(1, new InventoryPackBindingModel(a));
                }
                catch (Exception ex)
                {
                    _telemetryService.TrackException(ex);
                }

                await RefreshPackUI();

            });

            _inventoryPacksCachingService.SubscribeOnRemoved(async a =>
            {
                try
                {
                    var o = Model.Packs.Where(s => s.Id == a.Id).FirstOrDefault();
                    if (o != null)
                        Model.Packs.Remove(o);

                    // Removing a booster asks the cache to check for further booster packs.
                    if (o != null && o.Pack.Type == PackType.Booster)
                        await _inventoryPacksCachingService.CheckNewPacksByPackType((long)PackType.Booster);
                }
                catch (Exception ex)
                {
                    _telemetryService.TrackException(ex);
                }

                await RefreshPackUI();

            });

            _inventoryPacksCachingService.SubscribeOnUpdated(async a =>
            {
                try
                {
                    // An updated pack keeps its old position; a pack not yet in the list goes to
                    // slot 1, and boosters always move to the top.
                    var index = 1;
                    var o = Model.Packs.Where(s => s.Id == a.Id).FirstOrDefault();

                    if (o != null)
                    {
                        index = Model.Packs.IndexOf(o);
                        Model.Packs.Remove(o);
                    }

                    if (a.Pack.Type == PackType.Booster)
                        Model.Packs.Insert(0, new InventoryPackBindingModel(a));
                    else
                        Model.Packs.Insert(index, new InventoryPackBindingModel(a));
                }
                catch (Exception ex)
                {
                    _telemetryService.TrackException(ex);
                }

                await RefreshPackUI();

            });
        }

        async Task SetSignalRConnections()
        {
            await _signalRService.SetUserBasedConnections();
        }

        /// <summary>
        /// Subscriptions are made only once per instance; Unsubscribe does nothing, so they last as
        /// long as this view model.
        /// </summary>
        public override void Subscribe()
        {
            if (IsSubscribed)
                return;

            IsSubscribed = true;

            MessagingCenter.Subscribe<object>(this, MessagingEvents.ShowStarterBundle, async (object obj) => await NavigateStarterBundle());
            MessagingCenter.Subscribe<object, int>(this, MessagingEvents.SetMenuContestCount, (s, o) => UpdateClaimWinnings(o));
            MessagingCenter.Subscribe<object, BundleGroupBindingModel>(this, MessagingEvents.SetWeeklyBundleModel, (s, o) => SetWeeklyBundle(o));
            MessagingCenter.Subscribe<object>(this, MessagingEvents.NavigateLoginQuestion, async s => await NavigateLoginQuestionAsync());
            MessagingCenter.Subscribe<ObservableCollection<BundleGroupBindingModel>>(this, MessagingEvents.SetMainBundles, async (o) => await SetBanners(o));
            MessagingCenter.Subscribe<PackOpeningTimerSkipResponse>(this, MessagingEvents.NavigateAdsPackOpen, async (o) => await NavigateAdsPackOpen(o));
            MessagingCenter.Subscribe<object>(this, MessagingEvents.NavigateCardBattle, async s => await NavigateCardBattle());
            MessagingCenter.Subscribe<object>(this, MessagingEvents.NavigateFuseCard, async s => await NavigateFuseCard());
            MessagingCenter.Subscribe<object>(this, MessagingEvents.NavigateDivisonLeaderboard, async s => await NavigateLeaderboard());
            MessagingCenter.Subscribe<Main>(this, MessagingEvents.SetMainInit, async obj => await Init());
            MessagingCenter.Subscribe<MissionsViewModel>(this, MessagingEvents.MissionStatusChanged, (o) => UpdateClaimedMissions(o));
            MessagingCenter.Subscribe<ContestsViewModel>(this, MessagingEvents.AddClaimWinnigs, (o) => AddClaimWinnings());
            MessagingCenter.Subscribe<MissionsViewModel>(this, MessagingEvents.MissionsLoaded, o => SetMissions(o));
            MessagingCenter.Subscribe<object, string>(this, MessagingEvents.UpdateUserName, (sender, obj) => Model.UserName = obj);
            MessagingCenter.Subscribe<object, string>(this, MessagingEvents.UpdateAvatar, (sender, obj) => Model.UserImage = obj);
            MessagingCenter.Subscribe<object, long>(this, MessagingEvents.UpdatePacks, async (sender, obj) => await UpdatePacks(obj));
            MessagingCenter.Subscribe<object>(this, MessagingEvents.SetNotificationBellCount, async (sender) => await SetNotificationBellCount());
            MessagingCenter.Subscribe<object>(this, MessagingEvents.JoinedCombinationsRefreshed, s => RefreshJoinContestCommands());
            MessagingCenter.Subscribe<object>(this, MessagingEvents.DivisionInfoUpdated, async o => await GetNotifications());
            MessagingCenter.Subscribe<object>(this, MessagingEvents.CheckMainBannerTimer, o => CheckMainBannerTimer());
            MessagingCenter.Subscribe<object>(this, MessagingEvents.ClaimTenGoalPack, async s => await TenoGoalPackClaimed());
            MessagingCenter.Subscribe<object, ViewEnumeration>(this, MessagingEvents.ChangeMenuSelectedItem, async (s, o) => await ChangeMenuSelectedItem(o));

            SubscribePackCache();

            _connectionService.Register();
        }

        public override void Unsubscribe() { }

        public MainViewModel(
            BMTNavigationService navigationService,
            MissionsViewModel missionsViewModel,
            UserProfileService userProfileService,
            PathNavigationService pathNavigationService,
            IPackService packService,
            ISyncService syncService,
            AdsViewModel adsViewModel,
            ILeaderboardService leaderboardService,
            ITelemetryService telemetryService,
            IRatingPopupService ratingPopupService,
            INotificationService notificationService,
            CollectiblesViewModel collectiblesViewModel,
            IFriendsCachingService friendsCachingService,
            IInventoryPacksCachingService inventoryPacksCachingService,
            IScheduledCombinationsCachingService scheduledCombinationsCachingService,
            ISignalRService signalRService,
            IFTUEViewService iFTUEViewService,
            ConnectionService connectionService,
            ICampaignsService campaignsService)
        {
            Model = new MainBindingModel();
            AnimationModels.Insert(0, Model);
            Model.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == nameof(IsMissions) || e.PropertyName == nameof(IsAchievements))
                    RaisePropertyChanged(e.PropertyName);
            };

            DependencyService.Get<IFacebookManager>();

            _syncService = syncService;
            _packService = packService;
            _adsViewModel = adsViewModel;
            _signalRService = signalRService;
            _campaignsService = campaignsService;
            _iFTUEViewService = iFTUEViewService;
            _telemetryService = telemetryService;
            _missionViewModel = missionsViewModel;
            _navigationService = navigationService;
            _connectionService = connectionService;
            _leaderboardService = leaderboardService;
            _ratingPopupService = ratingPopupService;
            _userProfileService = userProfileService;
            _notificationService = notificationService;
            _collectiblesViewModel = collectiblesViewModel;
            _pathNavigationService = pathNavigationService;
            _friendsCachingService = friendsCachingService;
            _inventoryPacksCachingService = inventoryPacksCachingService;
            _scheduledCombinationsCachingService = scheduledCombinationsCachingService;

            // Commands observing CanExecute are disabled while SetNotification is running, so the
            // same popup cannot be opened twice.
            ClainWinningCommand = new DelegateCommand(NavigateClaimWinnigs);

            NavigateNextBannerCommand = new DelegateCommand(Model.NextBanner);
            NavigatePrevBannerCommand = new DelegateCommand(Model.PrevBanner);
            NavigateNFTMarketCommand = new DelegateCommand(async () => await NavigateNFTMarket());
            DisplayAchivementsCommand = new DelegateCommand(async () => await NavigateAchivements());
            NavigateLeaderboardCommand = new DelegateCommand(async () => await NavigateLeaderboard());
            DisplayMissionsTappedCommand = new DelegateCommand(async () => await NavigateToMissions());
            NavigateWeeklyBundleCommand = new DelegateCommand(async () => await NavigateWeeklyBundle());
            NavigateNFTPopupInfoCommand = new DelegateCommand(async () => await NavitageNFTPopupInfo());
            NavigateStarterBundleCommand = new DelegateCommand(async () => await NavigateStarterBundle());
            NavigateFriendsLeaderboardCommand = new DelegateCommand(async () => await NavigateFriendsLeaderboard());
            NavigatePlayerUpgradeBundleCommand = new DelegateCommand(async () => await NavigatePlayerUpgradeBundle());

            NotificationCommand = new DelegateCommand(async () => await SetNotification())
                .ObservesCanExecute(() => CanExecute);

            DisplayFuseCardsTappedCommand = new DelegateCommand(async () => await NavigateFuseCard()).
                ObservesCanExecute(() => CanExecute);
            DisplayUserProfileTappedCommand = new DelegateCommand(async () => await SetUserProfile()).
                ObservesCanExecute(() => CanExecute);
            DisplayCardBattleTappedCommand = new DelegateCommand(async () => await NavigateCardBattle()).
                ObservesCanExecute(() => CanExecute);
            DisplaySettingsTappedCommand = new DelegateCommand(async () => await NavigateSettingsPage()).
                ObservesCanExecute(() => CanExecute);

            Subscribe();
        }
    }
}
