/*
 * Shows a PhoneMemoryView overlay on the navigation service's content layout when
 * Settings.PhoneMemory is below a fixed threshold, and sets AwaitingUserAction until OkCommand
 * removes the overlay and clears the flag.
 */
using Talvoto.BeatMyTeam.XF.Helpers;
using Talvoto.BeatMyTeam.XF.Services;
using Talvoto.BeatMyTeam.XF.Views.Popups;
using Prism.Commands;
using Prism.Mvvm;
using System;

namespace Talvoto.BeatMyTeam.XF.ViewModels
{
	public class PhoneMemoryViewModel : BindableBase
	{
        #region DATA FIELDS
        /// <summary>
        /// Holds the overlay only while it is shown and is null otherwise, which Ok checks.
        /// </summary>
        PhoneMemoryView PhoneMemoryView;

        private bool _awaitingUserAction;
        public bool AwaitingUserAction
        {
            get => _awaitingUserAction;
            set => SetProperty(ref _awaitingUserAction, value);
        }

        #endregion

        #region SERVICES

        private readonly BMTNavigationService _navigationService;
        private readonly ITelemetryService _telemetryService;

        #endregion

        #region COMMANDS

        public DelegateCommand OkCommand { get; private set; }

        #endregion

        #region CTOR

        public PhoneMemoryViewModel(ITelemetryService telemetryService, BMTNavigationService navigationService)
        {
            _telemetryService = telemetryService;
            _navigationService = navigationService;

            OkCommand = new DelegateCommand(Ok);
        }

        #endregion

        #region METHODS

        void Ok()
        {
            // When no overlay is showing, Ok only clears the flag.
            if (PhoneMemoryView != null)
            {
                _navigationService.Content.Children.Remove(PhoneMemoryView);
                PhoneMemoryView = null;
            }
            AwaitingUserAction = false;
        }

        public void CheckForPhoneMemory()
        {
            try
            {
                // Only values strictly below 3739 show the view; at exactly 3739 nothing is added.
                if (Settings.PhoneMemory < 3739L)
                {
                    // The reference is kept so that Ok removes this same instance.
                    _navigationService.Content.Children.Add(PhoneMemoryView = new PhoneMemoryView());
                    AwaitingUserAction = true;
                }
            }
            catch (Exception e)
            {
                // On failure the flag is cleared and the exception goes to telemetry instead of
                // reaching the caller.
                AwaitingUserAction = false;
                _telemetryService.TrackException(e);
            }
        }
        #endregion
    }
}
