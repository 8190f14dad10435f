/*
 * Joins one contest's group on the contest hub and routes its two server messages. "StatusChanged"
 * becomes a ContestStatusInfo broadcast as UpdateContestStatus. "LeaderboardUpdated" is handed to
 * the leaderboard handling service with the contest id string it carries. Connection and
 * group-join errors are tracked in telemetry and not rethrown.
 */
using Talvoto.BeatMyTeam.XF.Enums;
using Talvoto.BeatMyTeam.XF.Events;
using Talvoto.BeatMyTeam.XF.Services;
using Talvoto.BeatMyTeam.XF.SignalR.Models;
using Prism;
using Prism.Ioc;
using Microsoft.AspNetCore.SignalR.Client;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.SignalR
{
    public class ContestHub : SignalRBase
    {
        private readonly ILeaderboardHandlingService _leaderboardHandlingService;
        Services.TelemetryService _telemetryService;
        public ContestHub(Services.TelemetryService telemetryService, ILeaderboardHandlingService leaderboardHandlingService) : base(HubTypes.contestHub)
        {
            _leaderboardHandlingService = leaderboardHandlingService;
            _telemetryService = telemetryService;
        }

        public async Task Connect(long contestId)
        {
            try
            {
                await ConnectHub(null, contestId);

                hubConnection.On<long, string>("StatusChanged", (cId, s) =>
                {
                    StatusChanged(cId, s);
                });

                // The async lambda awaits the service call, so the handler's task finishes only
                // when the leaderboard handling does.
                hubConnection.On<string>("LeaderboardUpdated", async s =>
                {
                    await LeaderboardUpdated(s);
                });
            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(ex);
            }
        }

        private async Task LeaderboardUpdated(string contestId)
        {
            await _leaderboardHandlingService.ContestLeaderboardUpdated(contestId);
        }

        private void StatusChanged(long combinationId, string status)
        {
            // The id from the message goes into CombinationId as received. Enum.Parse throws on
            // status text that names no ContestStatuses member.
            MessagingCenter.Send<object, ContestStatusInfo>(this, MessagingEvents.UpdateContestStatus, new ContestStatusInfo()
            {
                CombinationId = combinationId,
                ContestStatus = (ContestStatuses)Enum.Parse(typeof(ContestStatuses), status)
            });
        }
    }
}
