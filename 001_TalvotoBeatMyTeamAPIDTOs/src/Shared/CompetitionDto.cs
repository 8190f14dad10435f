/*
 * Describes a competition with type, display order, area, and flags for a dynamic player pool and
 * favourite membership; InventoryPersonDto chooses among these by Type.
 */
using Talvoto.BeatMyTeam.API.DTOs.Enums;
using System;

namespace Talvoto.BeatMyTeam.API.DTOs.Shared
{
    public class CompetitionDto
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public CompetitionType Type { get; set; }
        public int DisplayOrder { get; set; }
        public AreaDto Area { get; set; }
        public bool HasDynamicPlayerPool { get; set; }
        public bool InFavCompetitions { get; set; }
    }
}
