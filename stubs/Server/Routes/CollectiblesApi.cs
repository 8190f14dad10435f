// Stand-in for the game's server: the routes under /collectiblesapi. A collectible that a prize
// reserved for a user is claimed to the user's wallet (the transaction hash is made up here).
using System.Security.Cryptography;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using Talvoto.BeatMyTeam.API.DTOs.CollectiblesService;

namespace Talvoto.BeatMyTeam.Server.Routes
{
    public static class CollectiblesApi
    {
        public static void Map(WebApplication app, State s)
        {
            var g = app.MapGroup("/collectiblesapi");

            g.MapGet("collectibles/active/group/1", () =>
            {
                lock (s.Sync)
                    return Api.Json(s.Seed.Collectibles.FirstOrDefault(c => c.Status == CollectibleStatus.Available || c.Status == CollectibleStatus.Reserved));
            });
            g.MapGet("collectibles/inactive/group/1", () =>
            {
                lock (s.Sync)
                    return Api.Json(s.Seed.Collectibles.LastOrDefault(c => c.Status == CollectibleStatus.Claimed || c.Status == CollectibleStatus.Completed));
            });
            g.MapGet("collectibles/user/{userId:long}/last", (long userId) => CoreApi.WithUser(s, userId, u => Api.Json(u.ReceivedCollectibles.LastOrDefault())));
            g.MapGet("collectibles/user/{userId:long}/received", (long userId) => CoreApi.WithUser(s, userId, u => Api.Json(u.ReceivedCollectibles.ToList())));
            g.MapPost("collectibles/user/claim", async (HttpRequest request) =>
            {
                var claim = await Api.Read<ClaimRequest>(request);
                return CoreApi.WithUser(s, claim?.UserId, u =>
                {
                    // The app names no collectible (the claim follows a mission reward): the one
                    // reserved for the user is meant.
                    var collectible = s.Seed.Collectibles.FirstOrDefault(c => claim.CollectibleInstanceId == 0
                        ? s.CollectibleReservations.TryGetValue(c.CollectibleInstanceId, out var by) && by == u.Id && c.Status == CollectibleStatus.Reserved
                        : c.CollectibleInstanceId == claim.CollectibleInstanceId);
                    if (collectible == null || collectible.Status != CollectibleStatus.Reserved
                        || !s.CollectibleReservations.TryGetValue(collectible.CollectibleInstanceId, out var owner) || owner != u.Id
                        || string.IsNullOrWhiteSpace(claim.UserWalletAddress))
                        return Api.Fail("nothing to claim");
                    collectible.Status = CollectibleStatus.Claimed;
                    var received = JsonConvert.DeserializeObject<ReceivedCollectibleDto>(JsonConvert.SerializeObject(collectible));
                    received.TransactionHash = "0x" + Convert.ToHexString(RandomNumberGenerator.GetBytes(32)).ToLowerInvariant();
                    // Minted to the wallet at once: the user's copy has its receipt.
                    received.Status = CollectibleStatus.MintedInAssetFolder;
                    received.ReceivedDate = DateTime.UtcNow;
                    u.ReceivedCollectibles.Add(received);
                    return Api.Json(collectible);
                });
            });
        }
    }
}
