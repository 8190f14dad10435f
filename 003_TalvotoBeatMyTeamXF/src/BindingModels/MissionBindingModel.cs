/*
 * Represents one mission card: progress toward a target goal, shown both as a capped percentage
 * and as a row of Dot items, plus reward, length, state and type data. The Progress and TargetGoal
 * setters keep the derived values in step. They raise ProgressPercent and call FillDots, which
 * reuses or grows the dots array and then announces Dots and DotsCount. The skip, claim and go
 * commands do no work themselves. Each publishes this model through MessagingCenter under its own
 * request message, and whichever subscriber handles that message performs the action.
 */
using Talvoto.BeatMyTeam.API.DTOs.CoreService;
using Talvoto.BeatMyTeam.XF.Events;
using Talvoto.BeatMyTeam.XF.Helpers;
using Prism.Commands;
using Prism.Mvvm;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.BindingModels
{
    public class MissionBindingModel : BindingModelBase
    {
        private long _userMissionId;
        private int _progress;
        private int _targetGoal;
        private string _title;
        private string _description;
        private MissionRewardBindingModel _missionReward;
        private API.DTOs.MissionService.MissionLengths _missionLength;
        private API.DTOs.MissionService.MissionStates _missionState;
        private API.DTOs.MissionService.MissionTypes _missionType;
        private DelegateCommand _skipMissionCommand;
        private DelegateCommand _claimMissionCommand;
        private DelegateCommand _goCommand;
        private Dot[] dots;
        private String _actionPath;
        private bool _isClaiming;
        private bool _playerIsClaimedIsVisible;
        private bool _playerClaimIsVisible;
        private bool _isDisabled;
        public bool IsDisabled
        {
            get => _isDisabled;
            set => SetProperty(ref _isDisabled, value);
        }

        private long adsId;

        public long AdsId
        {
            get => adsId;
            set => SetProperty(ref adsId, value);
        }

        public long UserMissionId
        {
            get => _userMissionId;
            set => SetProperty(ref _userMissionId, value);
        }
        public bool PlayerIsClaimedIsVisible
        {
            get => _playerIsClaimedIsVisible;
            set => SetProperty(ref _playerIsClaimedIsVisible, value);
        }
        public bool PlayerClaimIsVisible
        {
            get => _playerClaimIsVisible;
            set => SetProperty(ref _playerClaimIsVisible, value);
        }
        /// <summary>
        /// The setter raises ProgressPercent and refills the dots even when the value is unchanged,
        /// because the result of SetProperty is ignored. Progress is not limited to TargetGoal
        /// here; ProgressPercent caps the display at 100 instead.
        /// </summary>
        public int Progress
        {
            get => _progress;
            set
            {
                SetProperty(ref _progress, value);
                RaisePropertyChanged(nameof(ProgressPercent));
                FillDots();
            }
        }
        public int TargetGoal
        {
            get => _targetGoal;
            set
            {
                // Progress is lowered before the new goal is stored, so its own FillDots pass
                // still uses the old goal and the pass below uses the new one. Example: with
                // progress 7 and the goal changed from 10 to 5, progress becomes 5 and the first
                // five dots end up full.
                if (Progress > value)
                {
                    Progress = value;
                }

                SetProperty(ref _targetGoal, value);
                RaisePropertyChanged(nameof(ProgressPercent));
                FillDots();
            }
        }
        public bool IsClaiming
        {
            get => _isClaiming;
            set => SetProperty(ref _isClaiming, value);
        }
        public int DotsCount
        {
            // Counts full dots across the whole array, which can be longer than TargetGoal after
            // the goal has been lowered.
            get { return Dots.Where(d => d.IsFull).Count(); }
        }
        public int ProgressPercent
        {
            get
            {
                if (TargetGoal == 0)
                {
                    return 0;
                }
                // Decimal math avoids integer division, and Convert.ToInt32 rounds halves to even.
                // Progress 1 of goal 8 gives 12.5, which becomes 12, while 3 of 8 gives 37.5,
                // which becomes 38.
                var percent = Convert.ToInt32((decimal)Progress / (decimal)TargetGoal * (decimal)100);
                if (percent > 100)
                {
                    return 100;
                }
                return percent;
            }
        }
        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }
        public string Description
        {
            get => _description;
            set => SetProperty(ref _description, value);
        }
        public string ActionPath
        {
            get => _actionPath;
            set => SetProperty(ref _actionPath, value);
        }
        public API.DTOs.MissionService.MissionLengths MissionLength
        {
            get => _missionLength;
            set => SetProperty(ref _missionLength, value);
        }

        public API.DTOs.MissionService.MissionStates MissionState
        {
            get => _missionState;
            set => SetProperty(ref _missionState, value);
        }

        public API.DTOs.MissionService.MissionTypes MissionType
        {
            get => _missionType;
            set => SetProperty(ref _missionType, value);
        }

        public MissionRewardBindingModel Reward
        {
            get => _missionReward;
            set => SetProperty(ref _missionReward, value);
        }
        public DelegateCommand GoCommand
        {
            get => _goCommand;
            set => SetProperty(ref _goCommand, value);
        }
        public DelegateCommand SkipMissionCommand
        {
            get => _skipMissionCommand;
            set => SetProperty(ref _skipMissionCommand, value);
        }
        public DelegateCommand ClaimMissionCommand
        {
            get => _claimMissionCommand;
            set => SetProperty(ref _claimMissionCommand, value);
        }

        /// <summary>
        /// Unlike the other three commands, this one is not created in the constructor and stays
        /// null until assigned.
        /// </summary>
        public DelegateCommand DailyMissionPlayerClaimCommand { get; set; }

        public ObservableCollection<Dot> Dots
        {
            get
            {
                // Each read builds a new ObservableCollection over the current array, so no
                // collection is updated in place. Bindings see changes when FillDots raises Dots
                // and they read it again. The Dot objects inside are shared between reads.
                return new ObservableCollection<Dot>(dots);
            }
        }

        public MissionBindingModel()
        {
            dots = new Dot[] { };
            Reward = new MissionRewardBindingModel();
            GoCommand = new DelegateCommand(GoToPath);
            SkipMissionCommand = new DelegateCommand(SkipMission);
            ClaimMissionCommand = new DelegateCommand(ClaimMission);

        }
        private void ClaimMission()
        {
            // The sender type argument is Object, so a subscriber must register with Object as the
            // sender type and MissionBindingModel as the argument type to receive this message.
            MessagingCenter.Send<Object, MissionBindingModel>(this, MessagingEvents.ClaimMissionRequested, this);
        }
        private void SkipMission()
        {
            MessagingCenter.Send<Object, MissionBindingModel>(this, MessagingEvents.SkipMissionRequested, this);
        }
        private void GoToPath()
        {
            MessagingCenter.Send<Object, MissionBindingModel>(this, MessagingEvents.GoToPathRequested, this);
        }

        private void FillDots()
        {
            // The array is replaced only when it is shorter than the goal, and a replacement
            // starts empty, so every dot is recreated. When the goal shrinks, the longer array is
            // kept and entries past the goal keep their old state.
            if (dots == null || dots.Length <= _targetGoal - 1)
            {
                dots = new Dot[_targetGoal];
            }

            for (int i = 1; i <= _targetGoal; i++)
            {
                // Dots are counted from 1, so with progress 3 and goal 5 the first three are full
                // and the last two are empty.
                var isFull = i <= _progress;

                if (dots[i - 1] == null)
                {
                    dots[i - 1] = new Dot()
                    {
                        IsFull = isFull,
                    };
                }
                else
                {
                    dots[i - 1].IsFull = isFull;
                }
            }
            RaisePropertyChanged(nameof(Dots));
            RaisePropertyChanged(nameof(DotsCount));

        }
        public bool _isTenGoalAnimated;

        /// <summary>
        /// Computed on every read from the Translations helper with a fixed argument, and never
        /// cached.
        /// </summary>
        public string AnimationName => Translations.IsFileExists("10goal_waiting");

        public bool IsTenGoalAnimated
        {
            get => _isTenGoalAnimated;
            set => SetProperty(ref _isTenGoalAnimated, value);
        }
    }

    /// <summary>
    /// One indicator in the progress row. FillDots flips IsFull on existing instances where it can,
    /// so each change is notified on that dot.
    /// </summary>
    public class Dot: BindingModelBase
    {
        private bool _isFull;

        public bool IsFull
        {
            get => _isFull;
            set => SetProperty(ref _isFull, value);
        }
    }
}
