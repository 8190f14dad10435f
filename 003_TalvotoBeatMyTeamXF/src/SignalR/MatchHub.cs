/*
 * Joins the match hub group for a combination id and keeps the matches cache in step with live
 * data. Each "MatchEventAdded" or "MatchInfoChanged" payload is written to the caching service
 * first, then broadcast on the main thread as UpdateMatchEvent or UpdateMatchState. Disconnect
 * disposes the current connection and reports errors through an ITelemetryService resolved from
 * the Prism container.
 */
using Talvoto.BeatMyTeam.XF.Enums;
using Talvoto.BeatMyTeam.XF.Events;
using Talvoto.BeatMyTeam.XF.SignalR.Models;
using Prism;
using Prism.Ioc;
using Microsoft.AspNetCore.SignalR.Client;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Talvoto.BeatMyTeam.XF.Services.CachingServices;
using Talvoto.BeatMyTeam.XF.Services;

namespace Talvoto.BeatMyTeam.XF.SignalR
{
    public class MatchHub : SignalRBase
    {
        private readonly IMatchesCachingService _matchesCachingService;
        Services.TelemetryService _telemetryService;
        public MatchHub(Services.TelemetryService telemetryService, IMatchesCachingService matchesCachingService) : base(HubTypes.matchHub)
        {
            _matchesCachingService = matchesCachingService;
            _telemetryService = telemetryService;
        }

        public async Task Connect(long combinationId)
        {
            try
            {
                await ConnectHub(null, combinationId);

                hubConnection.On<MatchEvent>("MatchEventAdded", (onjReturned) =>
                {
                    MatchEventAdded(onjReturned);
                });

                hubConnection.On<MatchState>("MatchInfoChanged", (objReturned) =>
                {
                    MatchInfoChanged(objReturned);
                });
            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(ex);
            }

        }

        public async Task Disconnect()
        {
            try
            {
                // DisposeAsync stops the connection as well as releasing it. A later Connect
                // builds a new HubConnection rather than reusing this one.
                await hubConnection.DisposeAsync();
            }
            catch (Exception ex)
            {
                 (Prism.PrismApplicationBase.Current.Container.Resolve(typeof(ITelemetryService)) as ITelemetryService).TrackException(ex);

            }
        }

        private void MatchInfoChanged(MatchState matchState)
        {
            _matchesCachingService.UpdateMatchState(matchState);
            // SignalR invokes handlers off the UI thread, so the send is marshalled to the main
            // thread for subscribers that touch views. The cache update above still runs on the
            // receiving thread.
            Device.BeginInvokeOnMainThread(() => MessagingCenter.Send<object, MatchState>(this, MessagingEvents.UpdateMatchState, matchState));
        }

        private void MatchEventAdded(MatchEvent matchEvent)
        {
            _matchesCachingService.UpdateMatchEvents(matchEvent);
            Device.BeginInvokeOnMainThread(() => MessagingCenter.Send<object, MatchEvent>(this, MessagingEvents.UpdateMatchEvent, matchEvent));
        }
    }
}
