/*
 * Joins the combination hub group named by a combination id. Each "StatusChanged" push becomes a
 * CombinationStatusInfo sent through MessagingCenter as UpdateCombinationStatus. Errors from
 * connecting or joining the group are tracked in telemetry and not rethrown.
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

namespace Talvoto.BeatMyTeam.XF.SignalR
{
    public class CombinationHub : SignalRBase
    {
        Services.TelemetryService _telemetryService;
        public CombinationHub(Services.TelemetryService telemetryService) : base(HubTypes.combinationHub)
        {
            _telemetryService = telemetryService;
        }

        public async Task Connect(long combinationId)
        {
            try
            {
                await ConnectHub(null, combinationId);

                hubConnection.On<long, string>("StatusChanged", (cId, s) =>
                {
                    StatusChanged(cId, s);
                });
            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(ex);
            }
        }

        private void StatusChanged(long combinationId, string status)
        {
            // Enum.Parse matches the status text to a CombinationStatuses member name or number,
            // case-sensitively. Text that matches neither throws inside the SignalR handler,
            // outside Connect's try block.
            MessagingCenter.Send<object, CombinationStatusInfo>(this, MessagingEvents.UpdateCombinationStatus, new CombinationStatusInfo()
            {
                CombinationId = combinationId,
                CombinationStatus = (CombinationStatuses)Enum.Parse(typeof(CombinationStatuses), status)
            });
        }
    }
}
