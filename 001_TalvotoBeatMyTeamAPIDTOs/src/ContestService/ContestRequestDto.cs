/*
 * Identifies a contest request by user id alone.
 */
namespace Talvoto.BeatMyTeam.API.DTOs.ContestService
{
    public class ContestRequestDto
    {
        public long UserId { get; set; }
    }
}
