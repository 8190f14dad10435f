/*
 * Holds a team's id, name and type; InventoryPersonDto prefers Club over National.
 */
using Talvoto.BeatMyTeam.API.DTOs.Enums;
using System;

namespace Talvoto.BeatMyTeam.API.DTOs.Shared
{
    public class TeamDto
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public TeamType Type { get; set; }
    }
}
