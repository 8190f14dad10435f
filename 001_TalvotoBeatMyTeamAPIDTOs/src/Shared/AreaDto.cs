/*
 * Holds an area's id and name, as nested in CompetitionDto.
 */
namespace Talvoto.BeatMyTeam.API.DTOs.Shared
{
    public class AreaDto
    {
        public long Id { get; set; }
        public string Name { get; set; }
    }
}
