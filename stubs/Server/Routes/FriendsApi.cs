// Stand-in for the game's server: the routes under /friendsapi (who follows whom).
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Talvoto.BeatMyTeam.API.DTOs.Friends;

namespace Talvoto.BeatMyTeam.Server.Routes
{
    public static class FriendsApi
    {
        public static void Map(WebApplication app, State s)
        {
            var g = app.MapGroup("/friendsapi");

            g.MapGet("Followers/{userId:long}", (long userId) => CoreApi.WithUser(s, userId, u =>
                Api.Json(s.Follows.Where(f => f.FollowedUserId == u.Id).ToList())));
            g.MapGet("Followers/following/{userId:long}", (long userId) => CoreApi.WithUser(s, userId, u =>
                Api.Json(s.Follows.Where(f => f.UserId == u.Id).ToList())));
            g.MapPost("Followers/{userId:long}/{followedUserId:long}", (long userId, long followedUserId) => CoreApi.WithUser(s, userId, u =>
            {
                if (s.User(followedUserId) == null || followedUserId == u.Id)
                    return Api.Fail("no such user to follow");
                if (!s.Follows.Any(f => f.UserId == u.Id && f.FollowedUserId == followedUserId))
                {
                    s.Follows.Add(new FriendsDto { UserId = u.Id, FollowedUserId = followedUserId });
                    s.Hubs.FollowedUser(followedUserId, u.Id);
                }
                return Results.Ok();
            }));
            g.MapDelete("Followers/{userId:long}/{unfollowedUserId:long}", (long userId, long unfollowedUserId) => CoreApi.WithUser(s, userId, u =>
            {
                if (s.Follows.RemoveAll(f => f.UserId == u.Id && f.FollowedUserId == unfollowedUserId) == 0)
                    return Api.Fail("not followed");
                s.Hubs.UnFollowedUser(unfollowedUserId, u.Id);
                return Results.Ok();
            }));
        }
    }
}
