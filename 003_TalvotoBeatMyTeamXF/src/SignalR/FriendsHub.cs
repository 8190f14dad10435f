/*
 * Connects to the friends hub under the user's id and handles follow and unfollow notices, each
 * carrying the id of the other user. The followers cache is updated before the FollowedByAUser or
 * UnFollowedByAUser message goes out, so subscribers that read the cache on that message see the
 * change. Connect adds no try block of its own; start errors are caught inside ConnectHub(long).
 */
using Talvoto.BeatMyTeam.XF.Enums;
using Talvoto.BeatMyTeam.XF.Events;
using Talvoto.BeatMyTeam.XF.Services;
using Talvoto.BeatMyTeam.XF.Services.CachingServices;
using Prism;
using Prism.Ioc;
using Microsoft.AspNetCore.SignalR.Client;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.SignalR
{
    public class FriendsHub : SignalRBase
    {
        private readonly IFriendsCachingService _friendsCachingService;

        public FriendsHub(IFriendsCachingService friendsCachingService) : base(HubTypes.friendsHub)
        {
            _friendsCachingService = friendsCachingService;
        }

        public async Task Connect(long userId)
        {
            await ConnectHub(userId);

            hubConnection.On<long>("FollowedUser", async u =>
            {
                await FollowedUser(u);
            });

            hubConnection.On<long>("UnFollowedUser", async u =>
            {
                await UnFollowedUser(u);
            });
        }

        private async Task UnFollowedUser(long userIdStartUnFollowing)
        {
            // Awaited before sending, so the cache no longer holds this follower when
            // UnFollowedByAUser arrives.
            await _friendsCachingService.RemoveFollowersCache(userIdStartUnFollowing);
            MessagingCenter.Send<object, long>(this, MessagingEvents.UnFollowedByAUser, userIdStartUnFollowing);
        }

        private async Task FollowedUser(long userIdStartFollowing)
        {
            await _friendsCachingService.AddToFollowersCache(userIdStartFollowing);
            MessagingCenter.Send<object, long>(this, MessagingEvents.FollowedByAUser, userIdStartFollowing);
        }
    }
}
