/*
 * Buys a pack from a BuyPackDto, lists InventoryPackDto values with no arguments, and lists
 * purchasable PackDto values for a league level id.
 */
using Talvoto.BeatMyTeam.API.DTOs.CoreService;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Talvoto.BeatMyTeam.Services.Interfaces
{
    public interface IPackService
    {
        Task<BuyPackResult> BuyPackAsync(BuyPackDto dto);
        Task<IEnumerable<InventoryPackDto>> Get();
        Task<IEnumerable<PackDto>> GetPurchasable(long leagueLevelId);
    }
}
