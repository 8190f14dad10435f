using System;
using System.Collections.Generic;
using Talvoto.BeatMyTeam.API.DTOs.ContestService;
using Talvoto.BeatMyTeam.API.DTOs.Enums;
using Talvoto.BeatMyTeam.XF.Events;
using Talvoto.BeatMyTeam.XF.Helpers;
using Prism.Commands;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.BindingModels
{
    /// <summary>
    /// One training (virtual contest) type as listed on the new-contests page. A training is
    /// active when it is neither locked, cooling down after the last join, nor waiting for the
    /// next day's limit; while it cools down the view model's timer writes the countdown into
    /// JoinText and calls TimeElapsed when it ends.
    /// </summary>
    public class VirtualContestBindingModel : BindingModelBase
    {
        #region Members

        public long ContestTypeId { get; set; }

        public DateTime? LastJoinedUtc { get; set; }

        public TimeSpan CooldownTime { get; set; }

        public TimeSpan Duration { get; set; }

        public List<VirtualContestPrizesDto> PrizeList { get; set; }

        public long AdsId { get; set; }

        /// <summary>
        /// Contest type 3 is the fast training, any other type the flash one (as in DeckBindingModel).
        /// </summary>
        public string TrainingDurationText => ContestTypeId == (int)ContestType.Fast ? Translations.Get("Training_Fast") : Translations.Get("Training_Flash");

        public string Availability => IsActive ? Translations.Get("AVAILABLE") : Translations.Get("UNAVAILABLE");

        private bool _isActive;
        public bool IsActive
        {
            set
            {
                SetProperty(ref _isActive, value);
                RaisePropertyChanged(nameof(Availability));
            }
            get => _isActive;
        }

        private bool _isDisabled;
        public bool IsDisabled
        {
            set => SetProperty(ref _isDisabled, value);
            get => _isDisabled;
        }

        private bool _isTimer;
        public bool IsTimer
        {
            set => SetProperty(ref _isTimer, value);
            get => _isTimer;
        }

        private bool _isAds;
        public bool IsAds
        {
            set => SetProperty(ref _isAds, value);
            get => _isAds;
        }

        private string _joinText;
        public string JoinText
        {
            set => SetProperty(ref _joinText, value);
            get => _joinText;
        }

        /// <summary>
        /// Join opens the training; the ad button asks for a rewarded video that skips the cooldown.
        /// </summary>
        public DelegateCommand CustomTappedCommand { get; }

        public DelegateCommand AdsTappedCommand { get; }

        #endregion

        public VirtualContestBindingModel()
        {
            CustomTappedCommand = new DelegateCommand(() => MessagingCenter.Send(this, MessagingEvents.NavigateTraining));
            AdsTappedCommand = new DelegateCommand(() => MessagingCenter.Send(this, MessagingEvents.ShowTrainingAds));
        }

        public VirtualContestBindingModel(VirtualContestStatusesDto status) : this()
        {
            ContestTypeId = status.ContestTypeId;
            LastJoinedUtc = status.LastJoinedUtc;
            CooldownTime = status.CooldownTime;
            Duration = status.Duration;
            PrizeList = status.PrizeDtos;

            IsTimer = status.IsInCooldown;
            IsDisabled = status.IsLocked || status.WaitingNextDay;
            IsActive = !IsTimer && !IsDisabled;
            JoinText = Translations.Get("JOIN");
        }

        /// <summary>
        /// The cooldown has run out: the training can be joined again and needs no ad.
        /// </summary>
        public void TimeElapsed()
        {
            IsTimer = false;
            IsAds = false;
            IsActive = !IsDisabled;
            JoinText = Translations.Get("JOIN");
        }
    }
}
