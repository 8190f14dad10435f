/*
 * Payload of UpdateLeaderboardScore: a user id and that user's total contest GP.
 */
namespace Talvoto.BeatMyTeam.XF.SignalR.Models
{
    public class ContestScoreInfo
    {
        public long UserId { get; set; }
        public long TotalContestGp { get; set; }
    }
}
