/*
 * Backs a missions screen by fetching the user's active missions, mapping them into binding models
 * and keeping them in step with messaging-center events. Each mission goes either into a daily or
 * permanent list or into one of three single-mission slots (Current, DailyHeader, Collect). Init
 * loads once; ad-rewarded refreshes, skips and claims each fetch missions again, for one length or
 * all, and pass them through LoadMissionData. A claim on a permanent mission records it in
 * ClaimedAchievement and its position in AnimateIndex, so the following load replaces it in
 * InfiniteMissions instead of rebuilding Model. Claims then turn the mission reward into a prize
 * winning, claim it and update the inventory caches for each prize category.
 */
using Talvoto.BeatMyTeam.API.DTOs.Ads;
using Talvoto.BeatMyTeam.API.DTOs.CoreService;
using Talvoto.BeatMyTeam.API.DTOs.MissionService;
using MissionService = Talvoto.BeatMyTeam.API.DTOs.MissionService;
using Talvoto.BeatMyTeam.Services.Interfaces;
using Talvoto.BeatMyTeam.XF.BindingModels;
using Talvoto.BeatMyTeam.XF.Enums;
using Talvoto.BeatMyTeam.XF.Events;
using Talvoto.BeatMyTeam.XF.Helpers;
using Talvoto.BeatMyTeam.XF.Models;
using Talvoto.BeatMyTeam.XF.Services;
using Talvoto.BeatMyTeam.XF.Services.CachingServices;
using Talvoto.BeatMyTeam.XF.SignalR;
using Talvoto.BeatMyTeam.XF.SignalR.Models;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;

namespace Talvoto.BeatMyTeam.XF.ViewModels
{
    public class MissionsViewModel : ViewModelBase
    {
        private IInventoryPersonsCachingService _inventoryPersonsCachingService;
        private IInventoryBoostersCachingService _inventoryBoostersCachingService;
        MissionHub missionHub;

        private ObservableCollection<MissionBindingModel> _model;
        private ObservableCollection<MissionBindingModel> _dailyMissions;
        private MissionsEconomyBindingModel _economyBindingModel;
        private readonly CollectiblesViewModel _collectiblesViewModel;
        private readonly IPersonService _personService;
        private readonly IUserService _userService;
        private readonly AdsViewModel _adsViewModel;
        private readonly IInventoryService _inventoryService;
        private readonly IPrizeService _prizeService;
        private readonly IMissionService _missionService;
        private readonly UserProfileService _userProfileService;
        private readonly ITelemetryService _telemetryService;
        private readonly BMTNavigationService _navigationService;
        private readonly PathNavigationService _pathNavigationService;
        private IInventoryPacksCachingService _inventoryPacksCachingService;
        private MissionBindingModel _selectedMission;
        private DelegateCommand _skipMissionCommand;
        private ObservableCollection<MissionBindingModel> _infiniteMissions;
        private bool _isLoading;
        private string _rewardImage;
        private bool _isAnimate;
        private int _animateIndex;
        private bool _IsAds;
        private bool _isLoaded;

        /// <summary>
        /// Forwards the collectibles view model's flag unchanged, so it reflects that view model's
        /// current state on every read.
        /// </summary>
        public bool IsNFTEnabled => _collectiblesViewModel.IsCollectiblesEnabled;

        public bool IsLoading
        {
            get => _isLoading;
            set => SetProperty(ref _isLoading, value);
        }

        public bool IsLoaded
        {
            get => _isLoaded;
            set => SetProperty(ref _isLoaded, value);
        }

        public bool IsAds
        {
            get => _IsAds;
            set => SetProperty(ref _IsAds, value);
        }

        public MissionsEconomyBindingModel Economy
        {
            get => _economyBindingModel;
            set => SetProperty(ref _economyBindingModel, value);

        }

        public ObservableCollection<MissionBindingModel> Model
        {
            get => _model;
            // Model is the source the other lists are derived from; assigning it always replaces
            // DailyMissions and InfiniteMissions with new collections. Later in-place edits to
            // InfiniteMissions do not flow back into Model. Only non-null collections can be
            // assigned, because Where throws on null.
            set
            {
                SetProperty(ref _model, value);
                // Example: missions with lengths Daily, Daily, Permanent and Current give two
                // DailyMissions and one InfiniteMissions entry; the Current one is reached only
                // through PermanentMission.
                DailyMissions = new ObservableCollection<MissionBindingModel>(_model.Where(s => s.MissionLength == MissionService.MissionLengths.Daily));
                InfiniteMissions = new ObservableCollection<MissionBindingModel>(_model.Where(s => s.MissionLength == MissionService.MissionLengths.Permanent));
                RaisePropertyChanged(nameof(PermanentMission));
                RaisePropertyChanged(nameof(DailyHeaderMission));
            }
        }
        public ObservableCollection<MissionBindingModel> DailyMissions
        {
            get => _dailyMissions;
            set => SetProperty(ref _dailyMissions, value);
        }
        public ObservableCollection<MissionBindingModel> InfiniteMissions
        {
            get => _infiniteMissions;
            set => SetProperty(ref _infiniteMissions, value);
        }

        /// <summary>
        /// Despite its name this returns the first mission whose length is Current;
        /// Permanent-length missions live in InfiniteMissions. All three slot properties are null
        /// until Model is loaded, or when no mission of that length exists.
        /// </summary>
        public MissionBindingModel PermanentMission => _model?.Where(s => s.MissionLength == MissionService.MissionLengths.Current)?.FirstOrDefault();
        public MissionBindingModel DailyHeaderMission => _model?.Where(s => s.MissionLength == MissionService.MissionLengths.DailyHeader)?.FirstOrDefault();
        public MissionBindingModel CollectiblesMission => _model?.Where(s => s.MissionLength == MissionService.MissionLengths.Collect)?.FirstOrDefault();

        public MissionBindingModel SelectedMission
        {
            get => _selectedMission;
            set => SetProperty(ref _selectedMission, value);
        }

        public DelegateCommand SkipMissionCommand
        {
            get => _skipMissionCommand;
            set => SetProperty(ref _skipMissionCommand, value);
        }
        public int AnimateIndex
        {
            get => _animateIndex;
            set => SetProperty(ref _animateIndex, value);
        }
        public bool IsAnimate
        {
            get => _isAnimate;
            set => SetProperty(ref _isAnimate, value);
        }

        public DelegateCommand GoCommand { get; }
        public DelegateCommand CloseSkipCommand { get; }
        public DelegateCommand CloseTappedCommand { get; }

        public DelegateCommand SkipMissionAdsCommand { get; set; }

        /// <summary>
        /// Set true when a permanent mission's claim animation starts. ClaimMission polls it every
        /// 100 ms before handing out prizes, so something must set it back to false through the
        /// public setter for that claim to finish.
        /// </summary>
        public bool IsAnimatingMissionReward { get; set; }
        /// <summary>
        /// Non-null while a permanent-mission claim is in progress; LoadMissionData uses this to
        /// choose the in-place insert path over a full Model rebuild.
        /// </summary>
        public MissionBindingModel _claimedAchievement;

        public MissionBindingModel ClaimedAchievement
        {
            get => _claimedAchievement;
            set => SetProperty(ref _claimedAchievement, value);
        }

        /// <summary>
        /// Name of the operation that triggered the latest load; LoadMissionData appends it to the
        /// telemetry message when the service returns no missions.
        /// </summary>
        public string Action { get; private set; }

        /// <summary>
        /// How many missions of each length are requested. A full load asks for 14 in total (8
        /// daily, 1 daily header, 1 current, 3 permanent, 1 collect). A single-length refresh
        /// copies one entry, so a length missing here would throw KeyNotFoundException.
        /// </summary>
        private Dictionary<MissionLengths, int> allMissionTypes = new Dictionary<MissionLengths, int>
        {
            { MissionLengths.Daily, 8 },
            { MissionLengths.DailyHeader, 1 },
            { MissionLengths.Current, 1 },
            { MissionLengths.Permanent, 3 },
            { MissionLengths.Collect, 1 }
        };

        /// <summary>
        /// Only wires commands and subscriptions; no data is fetched until Init runs or a
        /// LoadMissions message arrives. The subscriptions use this instance as subscriber and are
        /// never removed in the shown code.
        /// </summary>
        public MissionsViewModel(UserProfileService userProfileService,
            BMTNavigationService navigationService,
            PathNavigationService pathNavigationService,
            IUserService userService,
            IMissionService missionService,
            IPrizeService prizeService,
            IPersonService personService,
            CollectiblesViewModel _collectiblesViewModel,
            AdsViewModel adsViewModel,
            IInventoryService inventoryService,
            ITelemetryService telemetryService,
            IInventoryPacksCachingService inventoryPacksCachingService,
            IInventoryPersonsCachingService inventoryPersonsCachingService,
            IInventoryBoostersCachingService inventoryBoostersCachingService)
        {
            this._collectiblesViewModel = _collectiblesViewModel;
            _personService = personService;
            _userService = userService;
            _adsViewModel = adsViewModel;
            _inventoryService = inventoryService;
            _prizeService = prizeService;
            _missionService = missionService;
            _userProfileService = userProfileService;
            _telemetryService = telemetryService;
            _navigationService = navigationService;
            _pathNavigationService = pathNavigationService;
            _inventoryPacksCachingService = inventoryPacksCachingService;
            _inventoryPersonsCachingService = inventoryPersonsCachingService;
            _inventoryBoostersCachingService = inventoryBoostersCachingService;

            missionHub = new MissionHub();

            CloseSkipCommand = new DelegateCommand(CloseSkip);
            SkipMissionAdsCommand = new DelegateCommand(ShowMissionAds);
            // Confirms the skip of SelectedMission, which SkipMissionRequested sets before showing
            // the popup.
            SkipMissionCommand = new DelegateCommand(async () => await SkippedSelectedMission());

            CloseTappedCommand = new DelegateCommand(async () => await navigationService.BackNavigate());

            // Init ignores repeat calls once Model is loaded, so repeated LoadMissions messages do
            // not cause repeated fetches.
            MessagingCenter.Subscribe<object>(this, MessagingEvents.LoadMissions, async (object o) => await Init());

            MessagingCenter.Subscribe<object, MissionChangedInfo>(this, MessagingEvents.MissionChanged, async (object o, MissionChangedInfo m) => await MissionInfoChanged(m));
            MessagingCenter.Subscribe<object, MissionBindingModel>(this, MessagingEvents.GoToPathRequested, async (object o, MissionBindingModel m) => await GoToMissionPath(m));
            MessagingCenter.Subscribe<object, MissionBindingModel>(this, MessagingEvents.ClaimMissionRequested, async (object o, MissionBindingModel m) => await ClaimMission(m));
            // The response object arrives as the message sender and is ignored by the handler;
            // receiving the message is enough to trigger a full reload.
            MessagingCenter.Subscribe<FreeActiveMissionRefreshResponse>(this, MessagingEvents.SkipMissionAds, async (o) => await SkipDailyMissionAds(o));
            MessagingCenter.Subscribe<object, MissionBindingModel>(this, MessagingEvents.SkipMissionRequested, async (object o, MissionBindingModel id) => await SkipMissionRequested(id));
        }

        /// <summary>
        /// Stamps the mission-minigame ad id on every permanent mission while that ad's daily cap
        /// is not reached, and sets IsAds to match the cap. Daily and slot missions never receive
        /// an ad id. When no ad of that type exists, IsAds keeps its previous value.
        /// </summary>
        private void SetAds()
        {
            var ad = _adsViewModel.GetAdByType(AdType.MinigameMission);
            if (ad != null)
            {
                if (!ad.DailyCapReached)
                {
                    foreach (var item in InfiniteMissions)
                    {
                        item.AdsId = ad.AdId;
                    }
                }

                IsAds = !ad.DailyCapReached;
            }
        }

        /// <summary>
        /// Economy must already exist, which Init guarantees; calling this before Init throws.
        /// </summary>
        private void CloseSkip()
        {
            Economy.DisplayPopup = false;
        }

        /// <summary>
        /// If the fetch throws, or returns null, Model stays null and a later call runs the whole
        /// load again. Once Model is set, only the skip, ad and claim paths refresh missions.
        /// </summary>
        public async Task Init()
        {
            try
            {
                if (_model != null) return;
           

                // Skip economics are fixed on the client: two skips per allowance period, costing
                // 10 diamonds each. SkipRequested uses SkipAllowanceCount to work out how many
                // skips are left.
                Economy = new MissionsEconomyBindingModel
                {
                    SkipAllowanceCount = 2,
                    SkipCost = 10,
                    SkipCostCurrency = Currency.Diamonds
                };

                Action = nameof(Init);

                var missions = await GetNewMissions();

                await LoadMissionData(missions);
            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(ex);
            }
        }

        /// <summary>
        /// SelectedMission must be set, normally by SkipMissionRequested. Its AdsId is non-empty
        /// only for permanent missions that SetAds stamped.
        /// </summary>
        private void ShowMissionAds()
        {
            if (CanExecute)
            {
                CanExecute = false;
            }
            _adsViewModel.ShowRewardedVideoAd(SelectedMission.AdsId, SelectedMission.UserMissionId);
            CanExecute = true;
        }

        /// <summary>
        /// Closes the skip popup, then reloads every mission length, not only daily ones. The popup
        /// close needs Economy to be set, so this assumes Init already ran.
        /// </summary>
        private async Task SkipDailyMissionAds(FreeActiveMissionRefreshResponse o)
        {
            IsLoading = true;
            _economyBindingModel.DisplayPopup = false;

            Action = nameof(SkipDailyMissionAds);
            try
            {
                var missions = await GetNewMissions();

                await LoadMissionData(missions);
            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(ex);
            }

            IsLoading = false;
        }

        /// <summary>
        /// All overloads lead to the dictionary version. This one requests every length in
        /// allMissionTypes at once.
        /// </summary>
        private async Task<IEnumerable<MissionDto>> GetNewMissions()
        {
            return await GetNewMissions(this.allMissionTypes);
        }
        /// <summary>
        /// Builds a one-entry request. For example, Permanent becomes a request for 3 permanent
        /// missions.
        /// </summary>
        private async Task<IEnumerable<MissionDto>> GetNewMissions(MissionLengths missionLength)
        {
            var desiredMissions = new Dictionary<MissionLengths, int>();
            desiredMissions.Add(missionLength, allMissionTypes[missionLength]);
            return await GetNewMissions(desiredMissions);
        }
        /// <summary>
        /// Fetches the user's info first because the mission request needs the league level. The
        /// level is sent as the numeric value of its enum in string form, so enum value 3 is sent
        /// as "3". CurrentProfile must be set.
        /// </summary>
        private async Task<IEnumerable<MissionDto>> GetNewMissions(Dictionary<MissionLengths, int> desiredMissions)
        {
            var user = await _userService.GetInfo(_userProfileService.CurrentProfile.UserId);
            var request = new MissionDesiredStateRequirementsDto()
            {
                UserId = _userProfileService.CurrentProfile.UserId.ToString(),
                leagueLevel = ((int)user.LeagueLevel).ToString(),
                DesiredMissions = desiredMissions
            };
            return await _missionService.GetActiveMissions(request);
        }
        /// <summary>
        /// Chooses one of three outcomes. A null result only logs to telemetry and leaves every
        /// list, ad and message untouched. When a permanent claim is in progress, a single new
        /// permanent mission is spliced into InfiniteMissions. Otherwise Model is rebuilt. IsLoaded
        /// stays false for the whole call.
        /// </summary>
        private async Task LoadMissionData(IEnumerable<MissionDto> missions)
        {
            IsLoaded = false;
            IsLoading = true;
            try
            {
                if (missions == null)
                {
                    _telemetryService.TrackException(new Exception("LoadMissionData ==> missions is null - Action : " + Action));
                }
                else if (ClaimedAchievement != null)
                {
                    // Same mapping as the full rebuild below, filtered to Permanent; both mappings
                    // must stay in sync when MissionBindingModel gains fields.
                    var itemsToInsertIfExists = new ObservableCollection<MissionBindingModel>(missions.Select(s =>
             new MissionBindingModel
             {
                 Description = s.Mission.Description,
                 Progress = s.Progress,
                 TargetGoal = s.MissionGoal,
                 Title = Translations.Get(s.Mission.Title),
                 MissionLength = s.Mission.MissionLength,
                 MissionState = s.State,
                 MissionType = s.Mission.MissionType,
                 UserMissionId = s.Id,
                 ActionPath = s.Mission.ActionSite,
                 Reward = SetupMissionReward(s)
             })).Where((s) => s.MissionLength == MissionService.MissionLengths.Permanent).ToList();

                    // Example: InfiniteMissions is [A, B, C] and B was claimed at AnimateIndex 1.
                    // The service returns A, C and D, and D is the first one not already shown.
                    // Inserting gives [A, D, B, C], and removing B leaves [A, D, C]. The break
                    // limits this to one insertion. If every returned mission is already shown,
                    // nothing changes and ClaimedAchievement stays set.
                    foreach (var item in itemsToInsertIfExists)
                    {
                        if (InfiniteMissions.FirstOrDefault(m => m.UserMissionId == item.UserMissionId) == null)
                        {
                            InfiniteMissions.Insert(AnimateIndex, item);
                            InfiniteMissions.Remove(ClaimedAchievement);
                            // ClaimedAchievement is cleared here when a new mission was inserted.
                            // Otherwise the claim path clears it after the reload.
                            ClaimedAchievement = null;
                            break;
                        }
                    }
                }
                else
                {
                    Model = new ObservableCollection<MissionBindingModel>(missions.Select(s =>
                    new MissionBindingModel
                    {
                        Description = s.Mission.Description,
                        Progress = s.Progress,
                        TargetGoal = s.MissionGoal,
                        Title = Translations.Get(s.Mission.Title),
                        MissionLength = s.Mission.MissionLength,
                        MissionState = s.State,
                        MissionType = s.Mission.MissionType,
                        UserMissionId = s.Id,
                        ActionPath = s.Mission.ActionSite,
                        Reward = SetupMissionReward(s)
                    }));
                }

                // Runs after either path, so a mission inserted into InfiniteMissions also
                // receives the current ad id.
                if (missions != null)
                {
                    SetAds();
                    MessagingCenter.Send(this, MessagingEvents.MissionsLoaded);
                }
            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(ex);
            }

            // Also clears IsLoading for callers that raised it before calling, such as
            // ClaimMission, while they continue their own work.
            IsLoading = false;
            IsLoaded = true;
        }

        /// <summary>
        /// Only the first reward of a mission is shown. The result is null when the mission has no
        /// reward, when the reward type is not one handled here, or when a collectible reward has
        /// no active collectible. The first object built here is only used to choose the case
        /// below.
        /// </summary>
        private MissionRewardBindingModel SetupMissionReward(MissionDto mission)
        {
            var md = mission.MissionRewards.FirstOrDefault();

            if (md == null)
            {
                return null;
            }

            var mm = new MissionRewardBindingModel
            {
                Quantity = md.Reward.Quantity,
                RewardType = md.Reward.RewardType
            };


            switch (mm.RewardType)
            {
                // Currency rewards use local image names; the pack and player cases below build
                // remote image URLs keyed by RewardSelectorData.
                case RewardTypes.HardCurrency:
                    return new MissionRewardBindingModel
                    {
                        ImageUrl = "mission_diamond",
                        Quantity = md.Reward.Quantity,
                        RewardType = md.Reward.RewardType,
                        PrizeTypeName = md.Reward.RewardDescription,
                        PrizeTypeId = md.Reward.RewardSelectorData
                    };

                case RewardTypes.SoftCurrency:
                    return new MissionRewardBindingModel
                    {
                        ImageUrl = "mission_coin",
                        Quantity = md.Reward.Quantity,
                        RewardType = md.Reward.RewardType,
                        PrizeTypeName = md.Reward.RewardDescription,
                        PrizeTypeId = md.Reward.RewardSelectorData
                    };

                case RewardTypes.BonusCards:
                    return new MissionRewardBindingModel
                    {
                        ImageUrl = $"{App.ConfigurationSettings.BeatMyTeamService.WebAppUrl}/images/missions/cards/{md.Reward.RewardSelectorData}.png",
                        Quantity = md.Reward.Quantity,
                        RewardType = md.Reward.RewardType,
                        PrizeTypeName = md.Reward.RewardDescription,
                        PrizeTypeId = md.Reward.RewardSelectorData
                    };

                case RewardTypes.WorldCupPack:
                    return new MissionRewardBindingModel
                    {
                        ImageUrl = $"{App.ConfigurationSettings.BeatMyTeamService.WebAppUrl}/images/missions/cards/{md.Reward.RewardSelectorData}.png",
                        Quantity = md.Reward.Quantity,
                        RewardType = md.Reward.RewardType,
                        PrizeTypeName = md.Reward.RewardDescription,
                        PrizeTypeId = md.Reward.RewardSelectorData
                    };

                case RewardTypes.Player:
                    return new MissionRewardBindingModel
                    {
                        ImageUrl = $"https://players-cdn.example/playersv2/{md.Reward.RewardSelectorData}.png",
                        Quantity = md.Reward.Quantity,
                        RewardType = md.Reward.RewardType,
                        PrizeTypeName = md.Reward.RewardDescription,
                        PrizeTypeId = md.Reward.RewardSelectorData
                    };
                // Collectible rewards take their image, name and id from the collectibles view
                // model's active collectible, not from the mission data. PrizeTypeId becomes the
                // collectible index as text.
                case RewardTypes.Collectible:
                    var collectible = _collectiblesViewModel.ActiveCollectible;
                    if (collectible != null)
                    {
                        return new MissionCollectibleRewardBindingModel
                        {
                            Quantity = md.Reward.Quantity,
                            RewardType = md.Reward.RewardType,
                            CollectibleReward = collectible,
                            ImageUrl = collectible.ImageUrl,
                            PrizeTypeName = collectible.Name,
                            PrizeTypeId = collectible.CollectibleIndex.ToString()
                        };
                    }
                    else return null;

                default:
                    return null;
            }
        }

        /// <summary>
        /// Treats the service result as the number of skips already used. With SkipAllowanceCount
        /// 2, a result of 1 leaves 1 skip and a result of 2 leaves 0. The popup opens whatever the
        /// count is, and opens only if the call succeeds.
        /// </summary>
        private async Task SkipMissionRequested(MissionBindingModel mission)
        {
            IsLoading = true;

            SelectedMission = mission;

            try
            {
                var allowance = await _missionService.SkipAllowance(_userProfileService.CurrentProfile.UserId);

                _economyBindingModel.SkipAllowanceLeft = _economyBindingModel.SkipAllowanceCount - allowance;
                _economyBindingModel.DisplayPopup = true;
            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(ex);
            }

            IsLoading = false;
        }

        /// <summary>
        /// Uses SelectedMission, which SkipMissionRequested stored. When the skip succeeds, only
        /// that mission's length is fetched again. Without a claim in progress, Model is replaced
        /// with whatever the service returns for that one length. The popup closes whether the skip
        /// succeeded, failed or threw.
        /// </summary>
        private async Task SkippedSelectedMission()
        {
            IsLoading = true;

            try
            {
                var result = await _missionService.SkipMission(_userProfileService.CurrentProfile.UserId, SelectedMission.UserMissionId);
                if (result)
                {
                    Action = nameof(SkippedSelectedMission);
                    var missions = await GetNewMissions(SelectedMission.MissionLength);

                    await LoadMissionData(missions);
                }
            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(ex);
            }

            IsLoading = false;
            _economyBindingModel.DisplayPopup = false;
        }

        /// <summary>
        /// The IsLoading guard drops a claim that starts while another load or claim is running.
        /// The mission is disabled at once so it cannot be tapped again. A null Reward throws on
        /// the first Reward access and lands in the catch below.
        /// </summary>
        private async Task ClaimMission(MissionBindingModel mission)
        {
            if (IsLoading) return;
            IsLoading = true;
            mission.IsDisabled = true;
            // Only permanent missions are in InfiniteMissions. Recording ClaimedAchievement here
            // makes the later reload take the insert path, and stops the local Claimed state from
            // being set below.
            if (InfiniteMissions.IndexOf(mission) != -1) await SetInfiniteMissionAnimation(mission);
            try
            {
                if (mission.Reward.RewardType == RewardTypes.Collectible)
                {
                    // The collectibles flow completes this source. A false result abandons the
                    // claim before any server call, and the mission is enabled again.
                    var rewardClaimCompletionSource = new TaskCompletionSource<bool>();
                    await _collectiblesViewModel.StartClaimRequest(rewardClaimCompletionSource);

                    var rewardClaimResult = await rewardClaimCompletionSource.Task;

                    if (!rewardClaimResult)
                    {
                        mission.IsDisabled = false;
                        ClaimedAchievement = null;
                        IsAnimatingMissionReward = false;
                        IsLoading = false;
                        return;
                    }

                    // The collectibles flow was confirmed; the loading indicator is shown and the
                    // current page is closed before the server claim.
                    MessagingCenter.Send<object, bool>(this, MessagingEvents.SetLoading, true);
                    await _navigationService.BackNavigate();
                }
                // Rewards with this PrizeTypeId open the pack-opening page and start its animation
                // before the prize is claimed, so the page is ready when the pack result arrives.
                if (mission.Reward.PrizeTypeId == "31")
                {
                    MessagingCenter.Send<object>(this, MessagingEvents.ClaimTenGoalPack);
                    await _navigationService.Navigate(new Views.OpeningPack(), PageType.Page);
                    MessagingCenter.Send<object, PackAnimationModal>(this, MessagingEvents.StartPackAnimation, new PackAnimationModal
                    {
                        TypeId = 20,
                        PackPage = PackPage.Default
                    });
                }

                // PrizeData depends on the prize type. A person prize is looked up by the reward's
                // selector data and sends that person's internal Id. Collectible prizes send the
                // user mission id. All other types pass PrizeTypeId through unchanged.
                var prizeId = mission.Reward.PrizeTypeId;
                PrizeType prizeType = GetPrizeTypeFromMissionReward(mission.Reward.RewardType, prizeId);

                if (prizeType == PrizeType.Person)
                {
                    prizeId = (await _personService.GetPersonByOptaId(prizeId)).Id.ToString();
                }
                else if (prizeType == PrizeType.MissionCollectible || prizeType == PrizeType.MissionCollectibleV2)
                {
                    prizeId = mission.UserMissionId.ToString();
                }

                var prizeWinning = new PrizeWinningDto
                {
                    Amount = mission.Reward.Quantity,
                    PrizeType = prizeType,
                    PrizeData = prizeId
                };

                List<PrizeWinningResultDto> prizesClaimed = null;

                // The prize is claimed only after the mission claim succeeds; if the mission claim
                // fails, prizesClaimed stays null and the else branch below navigates back.
                var claimResult = await _missionService.ClaimMission(_userProfileService.CurrentProfile.UserId, mission.UserMissionId);
                if (claimResult)
                {
                    prizesClaimed = await _prizeService.ClaimMissionWinnings(_userProfileService.CurrentProfile.UserId, new List<PrizeWinningDto> { prizeWinning });                   
                }

                // Missions that are not animating are marked Claimed in place. Animated permanent
                // missions are instead replaced by the insert path during the reload.
                if (ClaimedAchievement == null)
                {
                    mission.MissionState = MissionStates.Claimed;
                }

                // Daily missions are not fetched again here. Other lengths fetch a fresh set for
                // their own length. For Current, Collect and DailyHeader this rebuilds Model from
                // that set, because ClaimedAchievement is null for them.
                if (mission.MissionLength != MissionService.MissionLengths.Daily)
                {
                    Action = nameof(ClaimMission);
                    var missions = await GetNewMissions(mission.MissionLength);

                    await LoadMissionData(missions);
                    ClaimedAchievement = null;
                }

                // Holds back prize handling until the reward animation reports completion,
                // checking every 100 ms.
                while (IsAnimatingMissionReward)
                {
                    await Task.Delay(100);
                }

                if (prizesClaimed != null)
                {
                    // A BmtPack prize is opened right away using the first claimed prize's PackId.
                    // On success its contents go to the opening page; on failure or a null result
                    // the page is closed and an error modal is shown.
                    if (prizeType == PrizeType.BmtPack && prizesClaimed.Count > 0)
                    {
                        var openPack = await _inventoryService.OpenPackAsync(new OpenPackDto
                        {
                            UserId = _userProfileService.CurrentProfile.UserId,
                            InventoryPackId = prizesClaimed.First().PackId
                        });

                        if (openPack != null && openPack.Status == OpenPackResult.OpenPackStatus.SUCCESS)
                        {
                            MessagingCenter.Send<object, PackResultModel>(this, MessagingEvents.SetOpeningPackItems, new PackResultModel { OpenPackResult = openPack, PackTypeId = 20 });
                        }
                        else
                        {
                            await _navigationService.BackNavigate();
                            MessagingCenter.Send<object, MessageModel>(this, MessagingEvents.SetMessageModal, new MessageModel(Translations.Get("Oops"), Translations.Get("Error_Message")));
                        }

                    }

                    // Adds each claimed prize to the local cache that matches its category.
                    // BmtPack is left out of the pack cache because it was already opened above.
                    // Player collectibles also refresh special offers, and collectible prizes
                    // finish the collectibles claim.
                    foreach (var prize in prizesClaimed)
                    {
                        switch (prize.PrizeType.PrizeType.GetCategory())
                        {
                            case PrizeTypeCategory.Pack:
                                if (prize.PrizeType.PrizeType != PrizeType.BmtPack)
                                {
                                    await _inventoryPacksCachingService.AddNew(prize.PackId);
                                }
                                break;
                            case PrizeTypeCategory.ItemCollectible:
                                await _inventoryBoostersCachingService.AddNew(prize.PackId);
                                break;
                            case PrizeTypeCategory.PlayerCollectible:
                                await _inventoryPersonsCachingService.AddNew(prize.PackId);
                                MessagingCenter.Send<object>(this, MessagingEvents.SetSpecialOffers);
                                break;
                            case PrizeTypeCategory.Collectible:
                                await _collectiblesViewModel.CompleteClaimRequest();
                                break;
                        }
                    }
                }
                else
                {
                    // Reached when the mission claim failed or the prize service returned null;
                    // navigates back past the pack-opening page.
                    await _navigationService.BackNavigate("OpeningPack");
                }

                // Daily claims were not reloaded above, so listeners are told about the state
                // change directly.
                if (mission.MissionLength == MissionService.MissionLengths.Daily)
                {
                    MessagingCenter.Send(this, MessagingEvents.MissionStatusChanged);
                }
            }
            catch (Exception ex)
            {
                // Any failure clears ClaimedAchievement so the next load rebuilds Model normally,
                // and leaves the pack-opening page.
                _telemetryService.TrackException(ex);
                ClaimedAchievement = null;
                await _navigationService.BackNavigate("OpeningPack");

            }
            IsLoading = false;
        }


        /// <summary>
        /// Contains no await, so it runs to completion synchronously. AnimateIndex records where
        /// the replacement mission will be inserted when the list reloads.
        /// </summary>
        private async Task SetInfiniteMissionAnimation(MissionBindingModel mission)
        {
            IsAnimatingMissionReward = true;
            ClaimedAchievement = mission;
            AnimateIndex = InfiniteMissions.IndexOf(mission);
            IsAnimate = true;
        }

        /// <summary>
        /// Copies the pushed state and progress onto the instance that the views display. Current,
        /// DailyHeader and Collect missions are resolved through the slot properties, which read
        /// Model. MissionStatusChanged is sent even when no matching mission is found.
        /// </summary>
        private async Task MissionInfoChanged(MissionChangedInfo m)
        {
            try
            {
                // Looks the mission up in Model first to find its length, then updates the
                // instance held in the matching derived view. After an in-place insert, Model does
                // not contain the new permanent mission, so it is looked up in InfiniteMissions.
                var mission = Model?.Where(x => x.UserMissionId == m.UserMissionId)?.FirstOrDefault()
                    ?? InfiniteMissions?.Where(x => x.UserMissionId == m.UserMissionId)?.FirstOrDefault();
                if (mission != null)
                {
                    MissionBindingModel model = null;
                    switch (mission.MissionLength)
                    {
                        case MissionService.MissionLengths.Daily:
                            model = DailyMissions?.Where(s => s.UserMissionId == m.UserMissionId)?.FirstOrDefault();
                            break;

                        case MissionService.MissionLengths.Permanent:
                            model = InfiniteMissions?.Where(s => s.UserMissionId == m.UserMissionId)?.FirstOrDefault();
                            break;

                        case MissionService.MissionLengths.DailyHeader:
                            model = DailyHeaderMission;
                            break;

                        case MissionService.MissionLengths.Current:
                            model = PermanentMission;
                            break;

                        case MissionService.MissionLengths.Collect:
                            model = CollectiblesMission;
                            break;
                    }

                    if (model != null)
                    {
                        model.MissionState = m.State;
                        model.Progress = m.Progress;
                    }
                }
                MessagingCenter.Send(this, MessagingEvents.MissionStatusChanged);
            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(ex);
            }
        }


        /// <summary>
        /// Bonus-card and world-cup-pack rewards carry the numeric PrizeType in PrizeTypeId, so "7"
        /// becomes (PrizeType)7. A non-numeric id throws FormatException and any other reward type
        /// throws ArgumentOutOfRangeException; ClaimMission catches both.
        /// </summary>
        private PrizeType GetPrizeTypeFromMissionReward(RewardTypes rewardType, string prizeTypeId)
        {
            PrizeType prizeType;
            switch (rewardType)
            {
                case RewardTypes.HardCurrency:
                    prizeType = PrizeType.HardCurrency;
                    break;
                case RewardTypes.SoftCurrency:
                    prizeType = PrizeType.SoftCurrency;
                    break;
                case RewardTypes.BonusCards:
                case RewardTypes.WorldCupPack:
                    prizeType = (PrizeType)int.Parse(prizeTypeId);
                    break;
                case RewardTypes.Player:
                    prizeType = PrizeType.Person;
                    break;
                case RewardTypes.Collectible:
                    prizeType = PrizeType.MissionCollectibleV2;
                    break;
                default:
                    throw new ArgumentOutOfRangeException(
                        $"Prize type cannot be converted from {rewardType.ToString()}");
            }

            return prizeType;
        }

        /// <summary>
        /// Closes the missions page first and then opens the mission's ActionPath. Exceptions here
        /// are not caught by this method.
        /// </summary>
        async Task GoToMissionPath(MissionBindingModel mission)
        {
            await _navigationService.BackNavigate();
            _pathNavigationService.Navigate(mission.ActionPath);
        }

        /// <summary>
        /// The subscriptions are made in the constructor and kept for the object's lifetime, so
        /// these overrides have nothing to add or remove.
        /// </summary>
        public override void Subscribe()
        {
        }

        public override void Unsubscribe()
        {
        }
    }
}
