/*
 * Keeps the current user's following and followers lists in memory, filled by Init from the
 * friends service and then kept in step with local edits. Following entries carry the current user
 * as UserId and the other user as FollowedUserId; follower entries carry the reverse. The add and
 * remove methods fetch the full list from the service when it is still null instead of editing it.
 */
using Talvoto.BeatMyTeam.API.DTOs.Friends;
using Talvoto.BeatMyTeam.Services.Interfaces;
using Talvoto.BeatMyTeam.XF.Helpers;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Talvoto.BeatMyTeam.XF.Services.CachingServices
{
    public class FriendsCachingService : IFriendsCachingService
    {
        public List<FriendsDto> CachedFollowingList { get; set; }

        public List<FriendsDto> CachedFollowersList { get; set; }

        public bool Initialized { get; set; }
        private readonly IFriendsService _friendsService;

        public FriendsCachingService(IFriendsService friendsService)
        {
            _friendsService = friendsService;
        }

        public List<FriendsDto> GetFollowingUserFriends()
        {
            return CachedFollowingList;
        }

        public List<FriendsDto> GetFollowersUserFriends()
        {
            return CachedFollowersList;
        }

        public async Task ClearAll()
        {
            // Sets empty lists rather than null, so later adds append locally instead of
            // refetching; Initialized is left as it was.
            CachedFollowingList = new List<FriendsDto>();
            CachedFollowersList = new List<FriendsDto>();
        }

        public async Task AddToFollowingCache(long followedUserId)
        {
            // When the list was never loaded, the fetched list replaces it and no local entry is
            // added; otherwise an entry for the current user following followedUserId is appended
            // without checking for duplicates.
            if (CachedFollowingList == null)
               CachedFollowingList = await _friendsService.GetFollowingAsync(Settings.UserInfo.Id);
            else
               CachedFollowingList.Add(new FriendsDto() { UserId = Settings.UserInfo.Id, FollowedUserId = followedUserId });
        }

        public async Task AddToFollowersCache(long userWhoFollowedId)
        {
            if (CachedFollowersList == null)
                CachedFollowersList = await _friendsService.GetFollowersAsync(Settings.UserInfo.Id);
            else
                CachedFollowersList.Add(new FriendsDto() { UserId = userWhoFollowedId, FollowedUserId = Settings.UserInfo.Id });
        }

        public async Task RemoveFollowersCache(long removeUserId)
        {
            if (CachedFollowersList == null)
                CachedFollowersList = await _friendsService.GetFollowersAsync(Settings.UserInfo.Id);

            // Followers are matched by UserId, the follower's id; only the first match is removed.
            var removeItem = CachedFollowersList.Where(p => p.UserId == removeUserId).FirstOrDefault();

            if (removeItem != null)
                CachedFollowersList.Remove(removeItem);
        }
        public async Task RemoveFollowingCache(long removeUserId)
        {
            if (CachedFollowingList == null)
                CachedFollowingList = await _friendsService.GetFollowingAsync(Settings.UserInfo.Id);

            // Following entries are matched by FollowedUserId, the followed user's id.
            var removeItem = CachedFollowingList.Where(p => p.FollowedUserId == removeUserId).FirstOrDefault();

            if (removeItem != null)
                CachedFollowingList.Remove(removeItem);
        }
        public async Task Init()
        {
            CachedFollowersList = await _friendsService.GetFollowersAsync(Settings.UserInfo.Id);
            CachedFollowingList = await _friendsService.GetFollowingAsync(Settings.UserInfo.Id);
            // Set only after both fetches complete, so a failed fetch leaves it false.
            Initialized = true;
        }
    }
}
