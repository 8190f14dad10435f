/*
 * Holds the timed script of a virtual contest: a virtual UTC start time, a total length in
 * seconds, and separate lists of goal, match and contest status events. Each event type has its
 * own EventProcessTimeInSeconds. Goal events also list the users and bots credited with GP for
 * that goal.
 */
using Talvoto.BeatMyTeam.API.DTOs.Enums;
using System;
using System.Collections.Generic;

namespace Talvoto.BeatMyTeam.API.DTOs.ContestService
{
    public class VirtualContestEventsDto
    {
        public ContestType ContestType { get; set; }
        public long ContestId { get; set; }
        public long CombinationId { get; set; }

        public DateTime VirtualStartTimeUtc { get; set; }

        public int VirtualContestTotalTimeInSeconds { get; set; }

        public List<VirtualGoalEventDto> Goals { get; set; }

        public List<VirtualMatchEventDto> MatchEvents { get; set; }

        public List<VirtualContestStatusEventsDto> ContestStatusEvents { get; set; }

        public QuickTrainingClientInfo ClientInfo { get; set; }
    }

    /// <summary>
    /// Two client-facing timestamps for the contest's start and end.
    /// </summary>
    public class QuickTrainingClientInfo
    {
        public DateTime ContestStartTime { get; set; }
        public DateTime ContestEndDate { get; set; }
    }

    /// <summary>
    /// Pairs a virtual contest status with the second at which it is processed.
    /// </summary>
    public class VirtualContestStatusEventsDto
    {
        public Enums.VirtualContestStatuses VirtualContestStatus { get; set; }

        public int EventProcessTimeInSeconds { get; set; }
    }

    /// <summary>
    /// A goal event with running home and away scores as ints, unlike the string scores in
    /// MatchDto. It has a string id, an optional match minute and extra minute, and the list of
    /// credited users and bots.
    /// </summary>
    public class VirtualGoalEventDto
    {
        public string VirtualGoalId { get; set; }
        public long MatchId { get; set; }
        public int GoalMinute { get; set; }
        public long TeamId { get; set; }
        public long PersonId { get; set; }
        public string PersonName { get; set; }
        public int EventProcessTimeInSeconds { get; set; }
        public int? MatchMinute { get; set; }
        public int? ExtraMatchMinute { get; set; }
        public int HomeTeamScore { get; set; }
        public int AwayTeamScore { get; set; }
        public List<VirtualGoalEventScorrers> ScorerUsersAndBots { get; set; }
    }

    /// <summary>
    /// One user or bot credited for a goal with its GP. The inventory and deck card ids are
    /// optional.
    /// </summary>
    public class VirtualGoalEventScorrers
    {
        public long UserOrBotId { get; set; }
        public int Gp { get; set; }
        public long? InventoryCardId { get; set; }
        public long? DeckCardId { get; set; }
    }

    /// <summary>
    /// A non-goal match event typed by VirtualMatchEventTypes, with person, team and optional
    /// minutes.
    /// </summary>
    public class VirtualMatchEventDto
    {
        public long MatchId { get; set; }
        public long TeamId { get; set; }
        public long PersonId { get; set; }
        public string PersonName { get; set; }
        public int? MatchMinute { get; set; }
        public int? ExtraMatchMinute { get; set; }
        public VirtualMatchEventTypes VirtualMatchEventType { get; set; }
        public int EventProcessTimeInSeconds { get; set; }
    }
}
