using System.Collections.Generic;

namespace Talvoto.BeatMyTeam.XF.Interfaces
{
    /// <summary>
    /// The Facebook SDK's event log on the phone, given through the DependencyService.
    /// </summary>
    public interface IFacebookEventTrack
    {
        void TrackEvent(string eventName);
        void TrackEvent(string eventName, Dictionary<string, string> parameters);
    }
}
