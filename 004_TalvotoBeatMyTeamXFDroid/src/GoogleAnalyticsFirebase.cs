/*
 * Sends analytics events to Firebase Analytics and is registered as a Xamarin.Forms dependency.
 * The constructor gets the Firebase instance once from the application context. Both shorter
 * TrackEvent overloads funnel into the dictionary overload, which copies each string pair into an
 * Android Bundle before logging.
 */
using Android.App;
using Android.OS;
using Firebase.Analytics;
using Talvoto.BeatMyTeam.XF.Interfaces;
using System.Collections.Generic;

[assembly: Xamarin.Forms.Dependency(typeof(Talvoto.BeatMyTeam.XF.Droid.GoogleAnalyticsFirebase))]
namespace Talvoto.BeatMyTeam.XF.Droid
{
    public class GoogleAnalyticsFirebase : IGoogleAnalyticsService
    {
        private FirebaseAnalytics firebaseAnalytics;

        public GoogleAnalyticsFirebase()
        {
            firebaseAnalytics = FirebaseAnalytics.GetInstance(Application.Context);
        }

        public void TrackEvent(string _eventName)
        {
            TrackEvent(_eventName, null);
        }
        public void TrackEvent(string _eventName, string paramName, string value)
        {
            // Wraps one name/value pair in a one-entry dictionary, so ("win", "team", "A") logs
            // event win with team=A.
            TrackEvent(_eventName, new Dictionary<string, string>() { { paramName, value } });
        }

        public void TrackEvent(string _eventName, IDictionary<string, string> _param)
        {
            // With no parameters, the event is logged with a null bundle rather than an empty one.
            if (_param == null)
            {
                firebaseAnalytics.LogEvent(_eventName, null);
                return;  
            }
            var bundle = new Bundle();
            foreach (KeyValuePair<string, string> item in _param)
            {
                bundle.PutString(item.Key, item.Value);
            }

            firebaseAnalytics.LogEvent(_eventName, bundle);
        }
    }
}
