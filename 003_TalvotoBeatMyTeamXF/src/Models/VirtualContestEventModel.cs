/*
 * Client models for events in a virtual contest. An abstract base carries the contest, match, team
 * and person ids and the timing shared by all events, and subclasses add goal, score and status
 * data. Elapsed server time is recomputed from the stored start time and the device clock on every
 * read.
 */
using System;
using System.Collections.Generic;
using Talvoto.BeatMyTeam.API.DTOs.ContestService;
using Talvoto.BeatMyTeam.API.DTOs.ContestService.Enums;
using Talvoto.BeatMyTeam.API.DTOs.Enums;
using Talvoto.BeatMyTeam.XF.Helpers;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Models
{
    public abstract class VirtualContestEventModel
    {
        private int virtualContestDurationInSeconds;
        public Guid TempId { get; set; }


        /// <summary>
        /// Recomputed and truncated on each read: a start 90.7 seconds ago gives 90. DateTime
        /// subtraction ignores Kind, so ServerSideStartTimeUtc must already hold a UTC value.
        /// </summary>
        public int ServerSideElapsedSeconds => (int)(DateTime.UtcNow - this.ServerSideStartTimeUtc).TotalSeconds;
        public DateTime ServerSideStartTimeUtc { get; set; }


        public VirtualMatchEventTypes VirtualMatchEventType { get; set; }


        public long ContestId { get; set; }
        public long CompetitionId { get; set; }
        public long CombinationId { get; set; }
        public long MatchId { get; set; }
        public long TeamId { get; set; }
        public long PersonId { get; set; }
        public string PersonName { get; set; }
        public int? MatchMinute { get; set; }
        public int? ExtraMatchMinute { get; set; }

        public DateTime LocalProcessTime { get; set; }
        public int ProcessSecond { get; set; }


        /// <summary>
        /// Backed by an explicit field; any caller can read it, but only this assembly can set it.
        /// </summary>
        public int VirtualContestDurationSecond
        { 
            get => this.virtualContestDurationInSeconds;
            internal set => this.virtualContestDurationInSeconds = value;
        }

        public DateTime ClientSideContestStartDate { get; set; }
        public DateTime ClientSideContestEndDate { get; set; }
    }

    public class VirtualContestMatchEvent : VirtualContestEventModel
    {
        
    }

    public class VirtualContestGoalEvent : VirtualContestEventModel
    {
        public string VirtualGoalId { get; set; }
        public int GoalMinute { get; set; }
        /// <summary>
        /// Each entry names a user or bot by UserOrBotId, with optional inventory and deck card
        /// ids.
        /// </summary>
        public List<VirtualContestGoalEventScorrers> ScorerUsersAndBots { get; set; }
        public int HomeTeamScore { get; set; }
        public int AwayTeamScore { get; set; }
    }

    public class VirtualContestGoalEventScorrers
    {
        public long UserOrBotId { get; set; }
        public int Gp { get; set; }
        public long? InventoryCardId { get; set; }
        public long? DeckCardId { get; set; }
    }

    /// <summary>
    /// Adds a win flag and a VirtualContestStatuses value to the shared event fields.
    /// </summary>
    public class VirtualContestStatusEvent : VirtualContestEventModel
    {
        public bool IsWon { get; set; }
        public VirtualContestStatuses ContestStatus { get; set; }
    }
}
