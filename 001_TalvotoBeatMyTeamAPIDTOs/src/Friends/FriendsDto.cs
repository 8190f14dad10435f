/*
 * Records one follow link from a user to another user by id.
 */
namespace Talvoto.BeatMyTeam.API.DTOs.Friends
{
    public class FriendsDto
    {
        public long UserId { get; set; }
        public long FollowedUserId { get; set; }
    }
}
