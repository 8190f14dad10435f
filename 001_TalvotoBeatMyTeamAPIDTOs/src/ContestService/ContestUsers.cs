/*
 * Names a contest user by id, with display name and image URL.
 */
namespace Talvoto.BeatMyTeam.API.DTOs.ContestService
{
    public class ContestUsers
    {
        public long UserId { get; set; }

        public string UserName { get; set; }

        public string ImageUrl { get; set; }
    }
}
