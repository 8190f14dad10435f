/*
 * Lists coin, diamond and person packs by provider type or league level, and buys coins or packs.
 * Each purchase takes a request DTO and yields its own result type.
 */
using Talvoto.BeatMyTeam.API.DTOs.CoreService;
using Talvoto.BeatMyTeam.API.DTOs.ShopService;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Talvoto.BeatMyTeam.Services.Interfaces
{
    public interface IShopService
    {
        Task<IEnumerable<ShopCoinPackDto>> GetCoinPacksAsync(long providerTypeId);
        Task<IEnumerable<ShopDiamondPackDto>> GetDiamondPacksAsync(long userId, long providerTypeId);
        Task<BuyCoinsResult> BuyCoinsAsync(BuyCoinsDto dto);
        Task<BuyCoinPackResult> BuyCoinPackAsync(BuyCoinPackDto dto);
        Task<BuyDiamondPackResult> BuyDiamondPackAsync(BuyDiamondPackDto dto);
        /// <summary>
        /// Initiate and Complete form a separate pair of diamond pack calls beside
        /// BuyDiamondPackAsync, each with its own DTO and result.
        /// </summary>
        Task<InitiateDiamondPackPurchaseResult> InitiateDiamondPackPurchaseAsync(InitiateDiamondPackPurchaseDto dto);
        Task<CompleteDiamondPackPurchaseResult> CompleteDiamondPackPurchaseAsync(CompleteDiamondPackPurchaseDto dto);
        Task<IEnumerable<ShopPersonPackDto>> GetPersonPacksAsync(long leagueLevelId);
    }
}
