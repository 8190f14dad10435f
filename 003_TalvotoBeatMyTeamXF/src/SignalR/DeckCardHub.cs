/*
 * Joins the deck card hub group for a contest id. Each "DeckCardInfoChanged" payload, deserialized
 * into DeckCardInfo, is rebroadcast unchanged under the GoalAdded message. Errors while connecting
 * or joining go to telemetry.
 */
using Talvoto.BeatMyTeam.XF.Events;
using Talvoto.BeatMyTeam.XF.SignalR.Models;
using Microsoft.AspNetCore.SignalR.Client;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.SignalR
{
    public class DeckCardHub : SignalRBase
    {
        Services.TelemetryService _telemetryService;
        public DeckCardHub(Services.TelemetryService telemetryService) : base(HubTypes.deckCardHub)
        {
            _telemetryService = telemetryService;
        }

        public async Task Connect(long contestId)
        {
            try
            {
                await ConnectHub(null, contestId);

                hubConnection.On<DeckCardInfo>("DeckCardInfoChanged", deckCardInfo =>
                {
                    DeckCardInfoChanged(deckCardInfo);
                });
            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(ex);
            }
        }

        private void DeckCardInfoChanged(DeckCardInfo deckCardInfo)
        {
            // Subscribers to GoalAdded receive the DeckCardInfo exactly as deserialized; no field
            // is checked or altered here.
            MessagingCenter.Send<object, DeckCardInfo>(this, MessagingEvents.GoalAdded, deckCardInfo);
        }
    }
}
