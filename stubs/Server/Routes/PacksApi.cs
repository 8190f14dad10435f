// Stand-in for the game's server: the routes under /packsapi (the packs a user holds, and the
// packs on sale).
using Microsoft.AspNetCore.Builder;
using Newtonsoft.Json.Linq;

namespace Talvoto.BeatMyTeam.Server.Routes
{
    public static class PacksApi
    {
        public static void Map(WebApplication app, State s)
        {
            var g = app.MapGroup("/packsapi");

            g.MapGet("InventoryPacks/User/{userId:long}/LeagueLevel/{leagueLevel:int}", (long userId, int leagueLevel) =>
                CoreApi.WithUser(s, userId, u => Api.Json(u.PackInventory)));
            g.MapGet("InventoryPacks/{id:long}/leaguelevel/{leagueLevelId:long}", (long id, long leagueLevelId) =>
            {
                lock (s.Sync)
                    return Api.Json(s.Users.Values.SelectMany(u => u.PackInventory).FirstOrDefault(p => p.Id == id));
            });
            g.MapGet("InventoryPacks/packtype/{packTypeId:long}/User/{userId:long}/leaguelevel/{leagueLevelId:long}", (long packTypeId, long userId, long leagueLevelId) =>
                CoreApi.WithUser(s, userId, u => Api.Json(u.PackInventory.Where(p => (long)p.Pack.Type == packTypeId).ToList())));
            g.MapGet("InventoryPacks", () =>
            {
                lock (s.Sync)
                    return Api.Json(s.Users.Values.SelectMany(u => u.PackInventory).ToList());
            });

            // Read both as PackDto and as ShopPersonPackDto: the pack's own fields, the shop item's
            // fields and the pack again under "Pack".
            g.MapGet("PurchasablePacks/LeagueLevel/{leagueLevelId:long}", (long leagueLevelId) =>
                Api.Json(s.Seed.PurchasablePackIds.Select(s.Pack).Select(pack =>
                {
                    var item = JObject.FromObject(pack);
                    item["Quantity"] = 1;
                    item["Discount"] = 0;
                    item["PurchasePriceCurrency"] = (int)(pack.PurchaseCurrency ?? 0);
                    item["OriginalPurchasePrice"] = pack.PurchasePrice ?? 0;
                    item["Pack"] = JObject.FromObject(pack);
                    return item;
                }).ToList()));
        }
    }
}
