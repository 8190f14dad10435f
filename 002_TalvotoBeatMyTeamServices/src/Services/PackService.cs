/*
 * Buys packs and lists inventory and purchasable packs. Buying POSTs a BuyPackDto to RestCoreUrl.
 * Both reads use GET on RestPackUrl, so each template receives its path in its {0} placeholder.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Talvoto.BeatMyTeam.API.DTOs.CoreService;
using Talvoto.BeatMyTeam.Services.Interfaces;

namespace Talvoto.BeatMyTeam.Services.Services
{
    public class PackService : ServiceBase, IPackService
    {
        public PackService(ServiceConfiguration serviceConfig, INetworkService networkService) : base(serviceConfig, networkService)
        {
        }

        public async Task<BuyPackResult> BuyPackAsync(BuyPackDto dto)
        {
            var requestUri = new System.Uri(string.Format(_serviceConfig.RestCoreUrl, "Packs/Buy"));
            return await PostAsync<BuyPackResult>(requestUri, dto);
        }

        public async Task<IEnumerable<InventoryPackDto>> Get()
        {
            // The interpolated string has no holes, so the path is always the fixed
            // InventoryPacks, with no user or league filter.
            var requestUri = new System.Uri(string.Format(_serviceConfig.RestPackUrl, $"InventoryPacks"));
            return await GetListAsync<InventoryPackDto>(requestUri);
        }

        public async Task<IEnumerable<PackDto>> GetPurchasable(long leagueLevelId)
        {
            var requestUri = new System.Uri(string.Format(_serviceConfig.RestPackUrl, $"PurchasablePacks/LeagueLevel/{leagueLevelId}"));
            return await GetListAsync<PackDto>(requestUri);
        }
    }
}
