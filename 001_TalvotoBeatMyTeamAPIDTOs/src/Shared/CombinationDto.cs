/*
 * Describes a combination with a numeric type id, status, start and end dates, its competition and
 * its match count; TypeId stays a raw number rather than an enum.
 */
using Talvoto.BeatMyTeam.API.DTOs.Enums;
using System;

namespace Talvoto.BeatMyTeam.API.DTOs.Shared
{
    public class CombinationDto
    {
        public long Id { get; set; }
        public long TypeId { get; set; }
        public CombinationStatus Status { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public CompetitionDto Competition { get; set; }
        public int MatchesCount { get; set; }
    }
}
