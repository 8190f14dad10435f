/*
 * Holds a prize type's numeric id and name as a lookup entry.
 */
namespace Talvoto.BeatMyTeam.API.DTOs.CoreService
{
    public class PrizeTypeDto
    {
        public long Id { get; set; }
        public string Name { get; set; }
    }
}
