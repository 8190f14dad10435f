using System.Collections.Generic;
using Talvoto.BeatMyTeam.XF.Droid;
using Talvoto.BeatMyTeam.XF.Interfaces;

[assembly: Xamarin.Forms.Dependency(typeof(FacebookEventTrack))]
namespace Talvoto.BeatMyTeam.XF.Droid
{
    /// <summary>
    /// The Facebook SDK's event log. The head is built without the Facebook SDK, so events are not
    /// sent anywhere.
    /// </summary>
    public class FacebookEventTrack : IFacebookEventTrack
    {
        public void TrackEvent(string eventName)
        {
        }

        public void TrackEvent(string eventName, Dictionary<string, string> parameters)
        {
        }
    }
}
