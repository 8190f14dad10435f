/*
 * Declares three event-tracking forms: name only, one named parameter with its value, or a
 * parameter dictionary.
 */
using System.Collections.Generic;

namespace Talvoto.BeatMyTeam.XF.Interfaces
{
    public interface IGoogleAnalyticsService
    {
        void TrackEvent(string _eventName);
        void TrackEvent(string _eventName, string paramName, string value);
        void TrackEvent(string _eventName, IDictionary<string, string> _param);
    }
}
