/*
 * Connects to the leaderboard hub under a user id. Each "ContestScoreChanged" pair of user id and
 * total contest GP is republished as a ContestScoreInfo under UpdateLeaderboardScore. Start errors
 * are caught inside ConnectHub(long), since this class holds no telemetry service of its own.
 */
using Talvoto.BeatMyTeam.XF.Enums;
using Talvoto.BeatMyTeam.XF.Events;
using Talvoto.BeatMyTeam.XF.SignalR.Models;
using Microsoft.AspNetCore.SignalR.Client;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.SignalR
{
    public class LeaderBoardHub : SignalRBase
    {
        public LeaderBoardHub() : base(HubTypes.leaderboardHub)
        {
        }

        public async Task Connect(long userId)
        {
            await ConnectHub(userId);

            hubConnection.On<long, long>("ContestScoreChanged", (u, t) =>
            {
                ContestScoreChanged(u, t);
            });
        }

        private void ContestScoreChanged(long userId, long totalContestGp)
        {
            MessagingCenter.Send<object, ContestScoreInfo>(this, MessagingEvents.UpdateLeaderboardScore, new ContestScoreInfo()
            {
                UserId = userId,
                TotalContestGp = totalContestGp
            });
        }
    }
}
