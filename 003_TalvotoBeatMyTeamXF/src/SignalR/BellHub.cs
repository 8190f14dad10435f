/*
 * Opens the bell hub connection with no user id or group and forwards each server
 * "NotificationReceived" count to subscribers as the SetNotificationBellCount message. Errors
 * while connecting go to telemetry rather than to the caller.
 */
using Talvoto.BeatMyTeam.XF.Events;
using Microsoft.AspNetCore.SignalR.Client;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.SignalR
{
    public class BellHub : SignalRBase
    {
        Services.TelemetryService _telemetryService;
        public BellHub(Services.TelemetryService telemetryService) : base(HubTypes.bellHub)
        {
            _telemetryService = telemetryService;
        }

        public async Task Connect()
        {
            try
            {
                // The cast selects the List<long> overload, because a bare null here would fit
                // both ConnectHub overloads.
                await ConnectHub(null, (List<long>)null);

                hubConnection.On<int>("NotificationReceived", count =>
                {
                    NotificationReceived(count);
                });
            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(ex);
            }
        }

        private void NotificationReceived(int count)
        {
            MessagingCenter.Send<object, int>(this, MessagingEvents.SetNotificationBellCount, count);
        }
    }
}
