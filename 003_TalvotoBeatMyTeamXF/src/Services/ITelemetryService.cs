/*
 * Contract for telemetry: events and exceptions take optional string properties that default to
 * null, and Facebook events take a name with or without parameters. App start and stop tracking
 * are asynchronous.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace Talvoto.BeatMyTeam.XF.Services
{
    public interface ITelemetryService
    {
        void TrackEvent(string name, Dictionary<string, string> properties = default);

        void TrackException(Exception ex, Dictionary<string, string> properties = default);

        void TrackFacebookEvent(string eventName);
        void TrackFacebookEvent(string eventName, Dictionary<string, string> parameters);

        Task TrackAppStop();

        Task TrackAppStart();
    }
}
