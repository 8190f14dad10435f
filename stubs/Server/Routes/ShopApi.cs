// Stand-in for the game's server: the routes under /shopapi. Coins are bought with diamonds;
// diamonds cost real money, so a diamond purchase completes only with a receipt from the store.
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Talvoto.BeatMyTeam.API.DTOs.Bundles;
using Talvoto.BeatMyTeam.API.DTOs.ShopService;

namespace Talvoto.BeatMyTeam.Server.Routes
{
    public static class ShopApi
    {
        public static void Map(WebApplication app, State s)
        {
            var g = app.MapGroup("/shopapi");

            g.MapGet("Shop/CoinPacks", (long providerTypeId) => Api.Json(s.Seed.CoinPacks));
            g.MapGet("Shop/DiamondPacks", (long userId, long providerTypeId) => CoreApi.WithUser(s, userId, u => Api.Json(s.Seed.DiamondPacks)));

            // Buys the coins a user lacks, at the seed's rate of coins per diamond.
            g.MapPost("Shop/BuyCoins", async (HttpRequest request) =>
            {
                var dto = await Api.Read<BuyCoinsDto>(request);
                return CoreApi.WithUser(s, dto?.UserId, u =>
                {
                    // Priced as the app shows it (Converter.ConvertCoinsToDiamonds: 0.6 * coins^0.7603).
                    var diamonds = (int)(0.6 * Math.Pow(Math.Max(0, dto.CoinAmount), 0.7603));
                    var bought = s.Spend(u, 0, diamonds);
                    if (bought)
                        s.Earn(u, dto.CoinAmount, 0);
                    return Api.Json(new BuyCoinsResult { Status = bought ? BuyCoinsStatus.Succeeded : BuyCoinsStatus.NotEnoughFunds });
                });
            });
            g.MapPost("Shop/BuyCoinPack", async (HttpRequest request) =>
            {
                var dto = await Api.Read<BuyCoinPackDto>(request);
                return CoreApi.WithUser(s, dto?.UserId, u =>
                {
                    var pack = s.Seed.CoinPacks.FirstOrDefault(p => p.Id == dto.CoinPackId);
                    if (pack == null)
                        return Api.Fail("no such coin pack");
                    var bought = s.Spend(u, 0, (int)pack.PurchasePrice);
                    if (bought)
                        s.Earn(u, pack.Quantity, 0);
                    return Api.Json(new BuyCoinPackResult { Status = bought ? BuyCoinPackStatus.Succeeded : BuyCoinPackStatus.NotEnoughFunds });
                });
            });
            g.MapPost("Shop/BuyDiamondPack", async (HttpRequest request) =>
            {
                var dto = await Api.Read<BuyDiamondPackDto>(request);
                return CoreApi.WithUser(s, dto?.UserId, u =>
                {
                    var pack = s.Seed.DiamondPacks.FirstOrDefault(p => p.Id == dto.DiamondPackId);
                    var paid = pack != null && s.TakeReceipt(dto.PurchaseExternalId);
                    if (paid)
                        s.Earn(u, 0, pack.Quantity);
                    return Api.Json(new BuyDiamondPackResult { Succeeded = paid });
                });
            });
            g.MapPost("Shop/InitiateDiamondPackPurchase", async (HttpRequest request) =>
            {
                var dto = await Api.Read<InitiateDiamondPackPurchaseDto>(request);
                return CoreApi.WithUser(s, dto?.UserId, u =>
                {
                    if (s.Seed.DiamondPacks.All(p => p.Id != dto.DiamondPackId))
                        return Api.Json(new InitiateDiamondPackPurchaseResult { Succeeded = false });
                    var purchase = new Purchase { Id = s.NextId(), UserId = u.Id, DiamondPackId = dto.DiamondPackId, Status = PurchaseStatus.Initiated };
                    s.Purchases[purchase.Id] = purchase;
                    return Api.Json(new InitiateDiamondPackPurchaseResult { Succeeded = true, PurchaseId = purchase.Id });
                });
            });
            g.MapPost("Shop/CompleteDiamondPackPurchase", async (HttpRequest request) =>
            {
                var dto = await Api.Read<CompleteDiamondPackPurchaseDto>(request);
                return CoreApi.WithUser(s, dto?.UserId, u =>
                {
                    var purchase = s.Purchases.TryGetValue(dto.PurchaseId, out var p) && p.UserId == u.Id && p.DiamondPackId != 0 && p.Status == PurchaseStatus.Initiated ? p : null;
                    if (purchase == null)
                        return Api.Json(new CompleteDiamondPackPurchaseResult { Succeeded = false });
                    var paid = s.TakeReceipt(dto.PurchaseExternalId);
                    purchase.Status = paid ? PurchaseStatus.Completed : PurchaseStatus.Failed;
                    if (paid)
                        s.Earn(u, 0, s.Seed.DiamondPacks.First(d => d.Id == purchase.DiamondPackId).Quantity);
                    return Api.Json(new CompleteDiamondPackPurchaseResult { Succeeded = paid });
                });
            });
        }
    }
}
