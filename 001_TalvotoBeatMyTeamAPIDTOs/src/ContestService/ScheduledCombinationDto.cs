/*
 * Describes a scheduled combination: start date, creator, contest requests, game day, competition,
 * matches, counts, simulation flag, and status and type ids.
 */
using Talvoto.BeatMyTeam.API.DTOs.Enums;
using Talvoto.BeatMyTeam.API.DTOs.Shared;
using System;
using System.Collections.Generic;

namespace Talvoto.BeatMyTeam.API.DTOs.ContestService
{
    public class ScheduledCombinationDto
    {
        /// <summary>
        /// The property has no initializer, so this null check always passes and each new instance
        /// starts with an empty request list.
        /// </summary>
        public ScheduledCombinationDto()
        {
            if (ContestRequests == null)
            {
                ContestRequests = new List<ContestRequestDto>();
            }
        }

        public long Id { get; set; }

        public DateTime? StartDate { get; set; }

        public string CreatedBy { get; set; }

        public List<ContestRequestDto> ContestRequests { get; set; }

        public GameDayDto GameDay { get; set; }

        public CompetitionDto Competition { get; set; }

        public IEnumerable<ScheduledMatchDto> Matches { get; set; }

        public int UtcDay { get; set; }
        public int MatchesCount { get; set; }
        public int AvailablePlayers { get; set; }
        public bool IsSimulated { get; set; }
        public long CombinationStatusId { get; set; }
        /// <summary>
        /// Nullable, unlike the other ids, so it can be left unset.
        /// </summary>
        public long? UserContestRequestId { get; set; }
        public long CombinationTypeId { get; set; }
    }
}
