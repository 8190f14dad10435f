/*
 * Connects to the mission hub under a user id and forwards each "MissionChanged" push as a
 * MissionChangedInfo under the MissionChanged message.
 */
using Talvoto.BeatMyTeam.XF.Events;
using Talvoto.BeatMyTeam.XF.SignalR.Models;
using Microsoft.AspNetCore.SignalR.Client;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.SignalR
{
    public class MissionHub : SignalRBase
    {
        public MissionHub() : base(HubTypes.missionHub)
        {
        }

        public async Task Connect(long hubUserId)
        {
            await ConnectHub(hubUserId);

            hubConnection.On<long, int, int>("MissionChanged", (userMissionId, progress, state) =>
                {
                    MissionChanged(userMissionId, progress, state);
                });
        }

        private void MissionChanged(long userMissionId, int progress, int state)
        {
            // The state arrives as a plain int and is cast to MissionStates without a range check.
            // A number with no matching member passes through as an undefined enum value.
            MessagingCenter.Send<object, MissionChangedInfo>(this, MessagingEvents.MissionChanged, new MissionChangedInfo()
            {
                Progress = progress,
                State = (Talvoto.BeatMyTeam.API.DTOs.MissionService.MissionStates)state,
                UserMissionId = userMissionId
            });
        }
    }
}
