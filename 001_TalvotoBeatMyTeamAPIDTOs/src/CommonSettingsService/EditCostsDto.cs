/*
 * Pairs a count of edits with a count of diamonds.
 */
namespace Talvoto.BeatMyTeam.API.DTOs.CommonSettingsService
{
    public class EditCostsDto
    {
        public int Edits { get; set; }
        public int Diamonds { get; set; }
    }
}
