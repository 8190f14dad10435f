using System;
using System.Net.Http;
using System.Threading.Tasks;
using Android.Gms.Extensions;
using Firebase.Installations;
using Firebase.Messaging;
using Prism;
using Prism.Ioc;
using Talvoto.BeatMyTeam.XF.Events;
using Talvoto.BeatMyTeam.XF.Models;
using Talvoto.BeatMyTeam.XF.Services;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Droid
{
    /// <summary>
    /// Registers the phone's Firebase push token for the player once the player is known: the app
    /// sends UserLogin when it opens with a stored profile and after a log-in.
    /// </summary>
    public class PushNotificationFirebase
    {
        public void Subscribe()
        {
            MessagingCenter.Subscribe<object>(this, MessagingEvents.UserLogin, async sender => await Register());
        }

        /// <summary>
        /// A failed registration is reported and the app goes on; the next log-in or start tries
        /// again.
        /// </summary>
        private async Task Register()
        {
            var container = PrismApplicationBase.Current.Container;
            try
            {
                var profile = container.Resolve<UserProfileService>().CurrentProfile;
                var registration = new PushNotificationRegistration
                {
                    UserId = profile.UserId.ToString(),
                    InstallationId = (await FirebaseInstallations.Instance.GetId()).ToString(),
                    LanguageId = profile.Culture,
                    Platform = Platform.Android,
                    Handle = (await FirebaseMessaging.Instance.GetToken()).ToString()
                };

                var response = await container.Resolve<PushNotificationService>().Register(registration);
                response.EnsureSuccessStatusCode();
            }
            catch (Exception e)
            {
                container.Resolve<ITelemetryService>().TrackException(e);
            }
        }
    }
}
