/*
 * Wraps the shop and pack REST endpoints as typed async calls. Each method builds an absolute Uri
 * from a relative path and a configured base URL, then passes it to an inherited GetListAsync or
 * PostAsync helper that turns the response into the named DTO type. Listing methods put their
 * arguments in the query string or path. Purchase methods send the caller's DTO as the request
 * body. The class keeps no state of its own, so the calls can be made in any order.
 */
using Talvoto.BeatMyTeam.API.DTOs.CoreService;
using Talvoto.BeatMyTeam.API.DTOs.ShopService;
using Talvoto.BeatMyTeam.Services.Interfaces;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Talvoto.BeatMyTeam.Services.Services
{
    public class ShopService : ServiceBase, IShopService
    {
        public ShopService(ServiceConfiguration serviceConfig, INetworkService networkService) : base(serviceConfig, networkService)
        {
        }

        public async Task<IEnumerable<ShopCoinPackDto>> GetCoinPacksAsync(long providerTypeId)
        {
            // RestShopUrl is used as a composite format string, and the relative path fills its
            // placeholder; for example, providerTypeId 3 gives "Shop/CoinPacks?providerTypeId=3".
            var uriGetBank = new Uri(string.Format(_serviceConfig.RestShopUrl, string.Format($"Shop/CoinPacks?providerTypeId={providerTypeId}")));
            return await GetListAsync<ShopCoinPackDto>(uriGetBank);
        }

        public async Task<IEnumerable<ShopDiamondPackDto>> GetDiamondPacksAsync(long userId, long providerTypeId)
        {
            var uriGetPacks = new Uri(string.Format(_serviceConfig.RestShopUrl, string.Format($"Shop/DiamondPacks?userId={userId}&providerTypeId={providerTypeId}")));
            return await GetListAsync<ShopDiamondPackDto>(uriGetPacks);
        }

        public async Task<BuyCoinsResult> BuyCoinsAsync(BuyCoinsDto dto)
        {
            var uriBuyCoins = new Uri(string.Format(_serviceConfig.RestShopUrl, string.Format($"Shop/BuyCoins")));
            return await PostAsync<BuyCoinsResult>(uriBuyCoins, dto);
        }

        public async Task<BuyCoinPackResult> BuyCoinPackAsync(BuyCoinPackDto dto)
        {
            var uriBuyCoins = new Uri(string.Format(_serviceConfig.RestShopUrl, string.Format($"Shop/BuyCoinPack")));
            return await PostAsync<BuyCoinPackResult>(uriBuyCoins, dto);
        }

        public async Task<BuyDiamondPackResult> BuyDiamondPackAsync(BuyDiamondPackDto dto)
        {
            var uriBuyPack = new Uri(string.Format(_serviceConfig.RestShopUrl, string.Format($"Shop/BuyDiamondPack")));
            return await PostAsync<BuyDiamondPackResult>(uriBuyPack, dto);
        }

        /// <summary>
        /// Initiate and complete are two separate requests, and this class keeps nothing between
        /// them, so anything that links the two must be carried in their DTOs.
        /// </summary>
        public async Task<InitiateDiamondPackPurchaseResult> InitiateDiamondPackPurchaseAsync(InitiateDiamondPackPurchaseDto dto)
        {
            var uriBuyPack = new Uri(string.Format(_serviceConfig.RestShopUrl, string.Format($"Shop/InitiateDiamondPackPurchase")));
            return await PostAsync<InitiateDiamondPackPurchaseResult>(uriBuyPack, dto);
        }

        public async Task<CompleteDiamondPackPurchaseResult> CompleteDiamondPackPurchaseAsync(CompleteDiamondPackPurchaseDto dto)
        {
            var uriBuyPack = new Uri(string.Format(_serviceConfig.RestShopUrl, string.Format($"Shop/CompleteDiamondPackPurchase")));
            return await PostAsync<CompleteDiamondPackPurchaseResult>(uriBuyPack, dto);
        }

        public async Task<IEnumerable<ShopPersonPackDto>> GetPersonPacksAsync(long leagueLevelId)
        {
            // This call uses RestPackUrl rather than RestShopUrl, so person packs come from a
            // different base address. The league level goes in the path, so 7 gives
            // "PurchasablePacks/LeagueLevel/7".
            var uri = new Uri(string.Format(_serviceConfig.RestPackUrl, $"PurchasablePacks/LeagueLevel/{leagueLevelId}"));
            return await GetListAsync<ShopPersonPackDto>(uri);
        }
    }
}
