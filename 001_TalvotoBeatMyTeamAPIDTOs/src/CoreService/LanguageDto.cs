/*
 * Holds a language's id, display name and culture string.
 */
namespace Talvoto.BeatMyTeam.API.DTOs.CoreService
{
    public class LanguageDto
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public string Culture { get; set; }
    }
}
