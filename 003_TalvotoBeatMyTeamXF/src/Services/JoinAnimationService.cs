/*
 * Adds and removes two overlay views, StartTraining and Field, inside the navigation service's
 * Content layout. Each show call adds a new view and starts it, and the matching stop or hide call
 * awaits the view's exit, removes it from the layout and clears the field. A show call must
 * therefore come before its hide.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Talvoto.BeatMyTeam.XF.Views.Popups;
using Talvoto.BeatMyTeam.XF.Views.Shared;
using Prism;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Services
{
    public class JoinAnimationService : IJoinAnimationService
    {
        private readonly ITelemetryService _telemetryService;
        private readonly BMTNavigationService _navigationService;
        private Field Field;
        private StartTraining StartTraining;

        public JoinAnimationService(ITelemetryService telemetryService, BMTNavigationService navigationService)
        {
            _telemetryService = telemetryService;
            _navigationService = navigationService;
        }

        public void StartTrainingLoop()
        {
            // The field keeps only the newest overlay, so calling this twice without StopTraining
            // leaves the earlier view in Content.
            _navigationService.Content.Children.Add(StartTraining = new StartTraining());
            StartTraining.Start();
        }

        public async Task StopTraining()
        {
            try
            {
                if (StartTraining != null)
                {
                    await StartTraining.Stop();

                    // Checked again after the await because the field can be cleared by another
                    // call while Stop runs, and the view may already be gone from Content.
                    if (StartTraining != null && _navigationService.Content.Children != null && _navigationService.Content.Children.Contains(StartTraining))
                        _navigationService.Content.Children.Remove(StartTraining);

                    StartTraining = null;
                }
            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(ex);
            }
        }

        public async Task ShowField()
        {
            _navigationService.Content.Children.Add(Field = new Field());
            Field.Show();
            // Returns only after a fixed 750 ms, so callers resume after a pause once the field
            // appears.
            await Task.Delay(750);
        }

        public async Task HideField()
        {
            try
            {
                if (Field != null)
                {
                    await Field.Hide();

                    if (Field != null && _navigationService.Content.Children != null && _navigationService.Content.Children.Contains(Field))
                        _navigationService.Content.Children.Remove(Field);

                    Field = null;
                }
            }
            catch (Exception ex)
            {
                // Errors from Hide or from the removal are logged, not thrown.
                _telemetryService.TrackException(ex);
            }
        }
    }
}
