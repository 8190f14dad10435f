/*
 * Combines the fields of ContestRequestMap with the combination status, a notification flag, the
 * lineup edit count, and game day, competition and match details. It has no base class and no
 * constructor, so the lists start as null.
 */
using Talvoto.BeatMyTeam.API.DTOs.Enums;
using Talvoto.BeatMyTeam.API.DTOs.Shared;
using System;
using System.Collections.Generic;

namespace Talvoto.BeatMyTeam.API.DTOs.ContestService
{
    public class ContestRequestExtendedMap
    {
        public long? ContestId { get; set; }
        public long ContestRequestId { get; set; }
        public CombinationStatus CombinationStatus { get; set; }
        /// <summary>
        /// Recomputed from CombinationStatus on each read by casting the enum to int and widening
        /// it to long. It has no setter, so it always matches the enum.
        /// </summary>
        public long CombinationStatusId => (int)CombinationStatus;
        public long CombinationId { get; set; }
        public long UserId { get; set; }
        public long ContestTypeId { get; set; }
        public bool ReceiveNotifications { get; set; }
        public ContestTypeRulesDto ContestRules { get; set; }
        public DateTime? VirtualRunTime { get; set; }
        public List<ContestCards> ContestCards { get; set; }
        public List<ContestBoosters> ContestBoosters { get; set; }
        public List<ContestLeaderboardEntry> ContestLeaderboard { get; set; }
        public List<ContestWinningsInfo> ContestWinnings { get; set; }
        public int LineUpEditCount { get; set; }
        public DateTime? StartDate { get; set; }
        public GameDayDto GameDay { get; set; }
        public CompetitionDto Competition { get; set; }
        public int UtcDay { get; set; }
        public int MatchesCount { get; set; }
        public int AvailablePlayers { get; set; }
        public bool IsSimulated { get; set; }
        public long CombinationTypeId { get; set; }
        public List<ContestMatches> Matches { get; set; }
    }
}
