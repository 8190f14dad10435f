/*
 * Maps a division level id to its enum value, an optional level number and an optional id of the
 * level it promotes to.
 */
using Talvoto.BeatMyTeam.API.DTOs.Enums;

namespace Talvoto.BeatMyTeam.API.DTOs.CommonSettingsService
{
    public class DivisionLevelMappingsDto
    {
        public long DivisionLevelId { get; set; }
        public DivisionLevel DivisionLevel { get; set; }
        public int? DivisionLevelNumber { get; set; }
        public long? PromotedDivisionLevelId { get; set; }
    }
}
