/*
 * Models a leaderboard, optionally bound to a combination, as a list of entries, each holding one
 * user's score value, goals, medal counts, rank, rank movement and any prize. The entry list
 * starts empty so callers can append without a null check.
 */
using System.Collections.Generic;

namespace Talvoto.BeatMyTeam.API.DTOs.LeaderboardService
{
    public class LeaderboardDto
    {
        public LeaderboardDto()
        {
            LeaderboardEntry = new List<LeaderboardEntryDto>();
        }

        public long LeaderboardId { get; set; }
        public long? CombinationId { get; set; }
        public List<LeaderboardEntryDto> LeaderboardEntry { get; set; }
    }

    public class LeaderboardEntryDto
    {
        public int Value { get; set; }
        public int Goals { get; set; }
        public int VirtualGoals { get; set; }
        public long UserId { get; set; }
        public bool CurrentUser { get; set; }
        public string UserName { get; set; }
        public string ImageUrl { get; set; }
        public int GoldMedals { get; set; }
        public int SilverMedals { get; set; }
        public int BronzeMedals { get; set; }
        /// <summary>
        /// SumMedals is stored on its own, so nothing here keeps it equal to the gold, silver and
        /// bronze counts added together.
        /// </summary>
        public int SumMedals { get; set; }
        public long Rank { get; set; }
        public bool BoosterUsed { get; set; }
        /// <summary>
        /// Month is a plain int with no range enforced here.
        /// </summary>
        public int Month { get; set; }
        public long? PrizeId { get; set; }
        public string PrizeDescription { get; set; }
        public Enums.RankMovement Movement { get; set; }
    }
} 
