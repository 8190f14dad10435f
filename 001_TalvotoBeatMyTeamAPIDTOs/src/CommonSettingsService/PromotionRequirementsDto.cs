/*
 * Gives, for one division level id, optional goal and medal requirement counts.
 */
namespace Talvoto.BeatMyTeam.API.DTOs.CommonSettingsService
{
    public class PromotionRequirementsDto
    {
        public long DivisionLevelId { get; set; }
        public int? Goals { get; set; }
        public int? Medals { get; set; }
    }
}
