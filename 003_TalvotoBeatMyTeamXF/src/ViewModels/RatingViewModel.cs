/*
 * Handles the app-rating prompt. Rate sends the store rating request and records
 * RatingRatedTrigger as true, while Skip logs a rating_skip event and updates ReshowRatingTrigger
 * with 1. Both then navigate back.
 */
using Talvoto.BeatMyTeam.XF.Services;
using Talvoto.BeatMyTeam.XF.Services.MetricTriggers;
using Talvoto.BeatMyTeam.XF.Services.MetricTriggers.Services;
using Talvoto.BeatMyTeam.XF.Services.MetricTriggers.Triggers;
using Prism.Commands;
using System;
using System.Threading.Tasks;

namespace Talvoto.BeatMyTeam.XF.ViewModels
{
    public class RatingViewModel : ViewModelBase
    {
        private readonly IStoreManager _storeManager;
        private readonly BMTNavigationService _navigationService;
        private readonly IRatingPopupService _ratingPopupService;
        private readonly ITriggerServiceManager _triggerServiceManager;
        private readonly ITelemetryService _telemetryService;

        public DelegateCommand RateCommand { get; private set; }

        public DelegateCommand SkipCommand { get; private set; }

        public RatingViewModel(IStoreManager storeManager, BMTNavigationService navigationService,
            IRatingPopupService ratingPopupService, ITriggerServiceManager triggerServiceManager, ITelemetryService telemetryService)
        {
            _storeManager = storeManager;
            _navigationService = navigationService;
            _ratingPopupService = ratingPopupService;
            _triggerServiceManager = triggerServiceManager;
            _telemetryService = telemetryService;

            RateCommand = new DelegateCommand(async () => await Rate());
            SkipCommand = new DelegateCommand(async () => await Skip());
            Subscribe();
        }

        /// <summary>
        /// RequestRating is not awaited, so the trigger update and the back navigation follow
        /// straight after it.
        /// </summary>
        private async Task Rate() {
            _storeManager.RequestRating();
            await _triggerServiceManager.UpdateTrigger<RatingRatedTrigger>(true);
            await _navigationService.BackNavigate();
        }

        /// <summary>
        /// The telemetry event is sent before the trigger update, so the skip is recorded even if
        /// the update throws.
        /// </summary>
        private async Task Skip() {
            _telemetryService.TrackEvent("rating_skip");
            await _triggerServiceManager.UpdateTrigger<ReshowRatingTrigger>(1);
            await _navigationService.BackNavigate();
        }

        public override void Subscribe()
        {            
        }

        public override void Unsubscribe()
        {
        }
    }
}
