/*
 * Contract for cached following and followers lists of FriendsDto, exposed both as settable
 * properties and through getter methods. Init sets the cache up and Initialized tracks that state.
 * Additions and removals take one user id per call and run asynchronously, and ClearAll comes from
 * IBaseCachingService.
 */
using Talvoto.BeatMyTeam.API.DTOs.Friends;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Talvoto.BeatMyTeam.XF.Services.CachingServices
{
    public interface IFriendsCachingService : IBaseCachingService
    {
        bool Initialized { get; set; }
        Task Init();

        Task AddToFollowersCache(long followedUserId);
        Task AddToFollowingCache(long userWhoFollowedId);

        List<FriendsDto> GetFollowingUserFriends();
        List<FriendsDto> GetFollowersUserFriends();

        List<FriendsDto> CachedFollowingList { get; set; }
        List<FriendsDto> CachedFollowersList { get; set; }

        Task RemoveFollowersCache(long removeUserId);
        Task RemoveFollowingCache(long removeUserId);
    }
}
