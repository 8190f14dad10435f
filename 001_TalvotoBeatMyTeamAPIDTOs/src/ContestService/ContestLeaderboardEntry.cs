/*
 * One leaderboard row for a user: value, goals, rank, name and image, an optional medal type id,
 * and whether a booster was used.
 */
namespace Talvoto.BeatMyTeam.API.DTOs.ContestService
{
    public class ContestLeaderboardEntry
    {
        public int Value { get; set; }
        public int Goals { get; set; }

        public long UserId { get; set; }

        public string UserName { get; set; }

        public string ImageUrl { get; set; }

        public int? MedalTypeId { get; set; }
        public long Rank { get; set; }
        public bool BoosterUsed { get; set; }
    }
}
