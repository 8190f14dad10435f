/*
 * Stored document for a contest request: ids, contest rules, an optional virtual run time, and
 * lists of cards, boosters, leaderboard entries and winnings. Its id and creation time come from
 * BaseDocumentModel.
 */
using Talvoto.BeatMyTeam.API.DTOs.Shared;
using System;
using System.Collections.Generic;

namespace Talvoto.BeatMyTeam.API.DTOs.ContestService
{
    public class ContestRequestMap : BaseDocumentModel
    {
        public long? ContestId { get; set; }
        public long ContestRequestId { get; set; }
        public long CombinationId { get; set; }
        public long UserId { get; set; }
        public long ContestTypeId { get; set; }
        public ContestTypeRulesDto ContestRules { get; set; }
        public DateTime? VirtualRunTime { get; set; }
        public List<ContestCards> ContestCards { get; set; }
        public List<ContestBoosters> ContestBoosters { get; set; }
        public List<ContestLeaderboardEntry> ContestLeaderboard { get; set; }
        public List<ContestWinningsInfo> ContestWinnings { get; set; }

        /// <summary>
        /// Starts all four lists empty so callers can add items without a null check; a setter can
        /// still replace them with null later.
        /// </summary>
        public ContestRequestMap()
        {
            ContestCards = new List<ContestCards>();
            ContestBoosters = new List<ContestBoosters>();
            ContestWinnings = new List<ContestWinningsInfo>();
            ContestLeaderboard = new List<ContestLeaderboardEntry>();
        }
    }
}
