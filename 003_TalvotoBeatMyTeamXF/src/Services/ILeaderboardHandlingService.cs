/*
 * Handles a contest leaderboard update and takes the contest id as a string, not a long.
 */
using System.Threading.Tasks;

namespace Talvoto.BeatMyTeam.XF.Services
{
    public interface ILeaderboardHandlingService
    {
        Task ContestLeaderboardUpdated(string contestId);
    }
}
