/*
 * Describes one match event with its type, optional minute and extra minute, team and person. It
 * carries two separate ids, MatchEventId and Id.
 */
using Talvoto.BeatMyTeam.API.DTOs.Enums;
using Talvoto.BeatMyTeam.API.DTOs.Shared;
using System;

namespace Talvoto.BeatMyTeam.API.DTOs.ContestService
{
    public class MatchEventDto
    {
        public long MatchEventId { get; set; }

        public long Id { get; set; }
        public MatchEventType Type { get; set; }
        public int? Minute { get; set; }
        public int? MinuteExtra { get; set; }
        public TeamDto Team { get; set; }
        public PersonDto Person { get; set; }
    }
}
