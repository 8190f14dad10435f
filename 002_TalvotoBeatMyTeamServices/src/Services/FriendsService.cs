/*
 * Calls the friends REST service to list followers and followed users, and to follow or unfollow
 * someone. Every relative path goes into the {0} placeholder of RestFriendsUrl.
 */
using Talvoto.BeatMyTeam.API.DTOs.Friends;
using Talvoto.BeatMyTeam.Services.Interfaces;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;


namespace Talvoto.BeatMyTeam.Services.Services
{
    public class FriendsService : ServiceBase, IFriendsService
    {
        public FriendsService(ServiceConfiguration serviceConfig, INetworkService networkService) : base(serviceConfig, networkService)
        {
        }

        public async Task<List<FriendsDto>> GetFollowersAsync(long userId)
        {
            var requestUri = new Uri(string.Format(_serviceConfig.RestFriendsUrl, string.Format("Followers/{0}", userId)));
            return await GetAsync<List<FriendsDto>>(requestUri);
        }

        public async Task<List<FriendsDto>> GetFollowingAsync(long userId)
        {
            // Differs from GetFollowersAsync only by the extra following segment. For example,
            // user 42 gives Followers/following/42 instead of Followers/42.
            var requestUri = new Uri(string.Format(_serviceConfig.RestFriendsUrl, string.Format("Followers/following/{0}", userId)));
            return await GetAsync<List<FriendsDto>>(requestUri);
        }

        public async Task<bool> Follow(long userId, long followedUserId)
        {
            var requestUri = new Uri(string.Format(_serviceConfig.RestFriendsUrl, string.Format("Followers/{0}/{1}", userId, followedUserId)));
            return await PostAsync(requestUri, null);
        }

        public async Task<bool> UnFollow(long userId, long unfollowedUserId)
        {
            // Builds the same Followers/{userId}/{otherId} path as Follow, so only the HTTP verb
            // tells the two apart: DELETE here, POST there. Returns the bool from the inherited
            // DeleteAsync.
            var requestUri = new Uri(string.Format(_serviceConfig.RestFriendsUrl, string.Format("Followers/{0}/{1}", userId, unfollowedUserId)));
            return await DeleteAsync(requestUri);
        }
    }
}
