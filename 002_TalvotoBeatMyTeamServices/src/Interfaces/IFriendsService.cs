/*
 * Follower and following reads return List of FriendsDto. Follow and UnFollow take the acting user
 * id first, then the other user's id, and yield a bool.
 */
using Talvoto.BeatMyTeam.API.DTOs.Friends;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Talvoto.BeatMyTeam.Services.Interfaces
{
    public interface IFriendsService
    {
        Task<List<FriendsDto>> GetFollowersAsync(long userId);
        Task<List<FriendsDto>> GetFollowingAsync(long userId);
        Task<bool> Follow(long userId, long followedUserId);
        Task<bool> UnFollow(long userId, long unfollowedUserId);
    }
}
