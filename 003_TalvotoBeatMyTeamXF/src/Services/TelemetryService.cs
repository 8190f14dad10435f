/*
 * Sends usage telemetry to App Center analytics and crash reporting, to a platform Facebook event
 * tracker and, in the production environment, to a platform Google Analytics service. Event and
 * error calls stamp the current user's id into their properties before sending. App start and stop
 * calls measure a session: the stop call turns the time since the last start into minutes and
 * passes it to the trigger manager as total playtime. Start must therefore come before stop for
 * the figure to describe one session.
 */
using Talvoto.BeatMyTeam.XF.Interfaces;
using Talvoto.BeatMyTeam.XF.Services.MetricTriggers;
using Talvoto.BeatMyTeam.XF.Services.MetricTriggers.Triggers;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Services
{
    public class TelemetryService : ITelemetryService
    {
        private readonly UserProfileService _userProfileService;
        private readonly IFacebookEventTrack _facebookEventTrack;
        private readonly ITriggerServiceManager _triggerServiceManager;

        private DateTime appStartTime;

        public TelemetryService(UserProfileService userProfileService, ITriggerServiceManager triggerServiceManager)
        {
            _userProfileService = userProfileService;
            _triggerServiceManager = triggerServiceManager;
            // Resolved once here from the Xamarin.Forms DependencyService, so the platform
            // implementation must be registered before this service is built.
            _facebookEventTrack = DependencyService.Get<IFacebookEventTrack>();
        }


        public async Task TrackAppStart()
        {
            appStartTime = DateTime.Now;
        }

        public async Task TrackAppStop()
        {
            var currentTime = DateTime.Now;
            // Example: a start at 10:00:00 and a stop at 10:30:30 give 30.5 minutes.
            double minuteSpentInApp = (currentTime - appStartTime).TotalMinutes;
            await _triggerServiceManager.UpdateTrigger<TotalPlaytimeTrigger>(minuteSpentInApp);
        }

        public void TrackFacebookEvent(string eventName)
        {
            _facebookEventTrack.TrackEvent(eventName);
        }

        public void TrackFacebookEvent(string eventName, Dictionary<string, string> parameters)
        {
            _facebookEventTrack.TrackEvent(eventName, parameters);
        }

        /// <summary>
        /// When UserId is added, the caller's own dictionary is changed in place. An existing
        /// UserId entry is kept as it is. With no profile the properties go out unchanged, possibly
        /// null.
        /// </summary>
        public void TrackEvent(string name, Dictionary<string, string> properties = null)
        {
            var userInfoModel = _userProfileService.CurrentProfile;
            if (userInfoModel != null)
            {
                if (properties == null)
                {
                    properties = new Dictionary<string, string>()
                    {
                        {"UserId", userInfoModel.UserId.ToString() },
                    };
                }
                else if (!properties.ContainsKey("UserId"))
                {
                    properties.Add("UserId", userInfoModel.UserId.ToString());
                }
            }

            Analytics.TrackEvent(name, properties);

            if (App.ConfigurationSettings.BeatMyTeamService.Environment == Environment.Production)
            {
                // Resolved again on every production event rather than stored in a field.
                var googleAnalytics = DependencyService.Get<IGoogleAnalyticsService>();
                googleAnalytics.TrackEvent(name, properties);
            }
        }

        public void TrackException(Exception exception, Dictionary<string, string> properties = null)
        {
            // Uses the same UserId stamping as TrackEvent, including changing the caller's
            // dictionary in place.
            var userInfoModel = _userProfileService.CurrentProfile;
            if (userInfoModel != null)
            {
                if (properties == null)
                {
                    properties = new Dictionary<string, string>()
                    {
                        {"UserId", userInfoModel.UserId.ToString() },
                    };
                }
                else if (!properties.ContainsKey("UserId"))
                {
                    properties.Add("UserId", userInfoModel.UserId.ToString());
                }
            }

            Crashes.TrackError(exception, properties);
        }
    }
}
