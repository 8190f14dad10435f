/*
 * Checks the server for a newer release of the app and, when one exists, shows a release view and
 * holds the details that view binds to. CheckForNewReleaseAsync reads the app id from
 * configuration and the running version from Xamarin.Essentials version tracking, then asks the
 * release service. Only when the result is non-null and not the latest does it fill Model, show
 * the view and set AwaitingUserAction. UpdateCommand then opens the install URL in the external
 * browser and terminates the app, while SkipCommand hides the view and clears the flag. Update
 * reads Model, so it depends on a check having filled it first.
 */
using Talvoto.BeatMyTeam.API.DTOs;
using Talvoto.BeatMyTeam.Services.Interfaces;
using Talvoto.BeatMyTeam.XF.BindingModels;
using Talvoto.BeatMyTeam.XF.Services;
using Prism.Commands;
using Prism.Mvvm;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace Talvoto.BeatMyTeam.XF.ViewModels
{
    public class NewReleaseViewModel : BindableBase
    {
        #region Fields

        private NewReleaseBindingModel _model;
        /// <summary>
        /// True while the release view is on screen; a successful non-latest check sets it, and
        /// Skip or a failed check clears it.
        /// </summary>
        private bool _awaitingUserAction;

        private readonly IReleaseService _releaseService;
        private readonly ITelemetryService _telemetryService;
        private readonly IReleaseViewService _iReleaseViewService;
        private readonly IAppTerminationService _appTerminationService;

        #endregion

        #region Properties

        public NewReleaseBindingModel Model
        {
            get => _model;
            // Prism's SetProperty raises PropertyChanged only when the new value differs from the
            // stored one.
            set => SetProperty(ref _model, value);
        }

        public bool AwaitingUserAction
        {
            get => _awaitingUserAction;
            set => SetProperty(ref _awaitingUserAction, value);
        }

        #endregion

        #region Commands

        public DelegateCommand UpdateCommand { get; private set; }
        public DelegateCommand SkipCommand { get; private set; }

        #endregion

        public NewReleaseViewModel(
            IReleaseService releaseService, 
            IAppTerminationService appTerminationService,
            IReleaseViewService iReleaseViewService, 
            ITelemetryService telemetryService)
        {
            _releaseService = releaseService;
            _telemetryService = telemetryService;
            _iReleaseViewService = iReleaseViewService;
            _appTerminationService = appTerminationService;

            UpdateCommand = new DelegateCommand(Update);
            SkipCommand = new DelegateCommand(Skip);
        }

        #region Methods
        /// <summary>
        /// async void because it is the DelegateCommand handler; Terminate runs only after the
        /// browser launch has been awaited.
        /// </summary>
        private async void Update()
        {
            await Browser.OpenAsync(Model.InstallUrl, BrowserLaunchMode.External);
            _appTerminationService.Terminate();
        }
        private void Skip()
        {
            _iReleaseViewService.HideNewReleaseView();
            AwaitingUserAction = false;
        }

        public async Task CheckForNewReleaseAsync()
        {
            try
            {
                var appId = App.ConfigurationSettings.AppId;
                var versionCode = VersionTracking.CurrentVersion;

                // May return null; that case and the already-latest case both leave Model and the
                // view untouched.
                var model = await _releaseService.GetLatestReleaseDetailsAsync(appId, versionCode);

                //We dont want to do anything with the model if it is found and is the latest version
                if (model != null && !model.IsLatest)
                {
                    Model = new NewReleaseBindingModel(model.Version, model.InstallUrl, model.MandatoryUpdate);
                    _iReleaseViewService.ShowNewReleaseView();
                    AwaitingUserAction = true;
                }
            }
            catch (Exception ex)
            {
                // On failure the flag is cleared and the exception tracked, but the view is not
                // hidden here.
                AwaitingUserAction = false;
                _telemetryService.TrackException(ex);
            }
        }
        #endregion
    }
}
