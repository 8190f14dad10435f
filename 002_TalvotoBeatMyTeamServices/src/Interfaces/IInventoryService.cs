/*
 * Inventory operations: opening packs, buying boosters and upgrading persons through DTO-in,
 * result-out calls, plus reads of boosters, packs and persons by user, id or pack type.
 */
using Talvoto.BeatMyTeam.API.DTOs.CoreService;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Talvoto.BeatMyTeam.Services.Interfaces
{
    public interface IInventoryService
    {
        Task<OpenPackResult> OpenStarterPackAsync(OpenPackDto dto);
        Task<OpenPackResult> OpenPackAsync(OpenPackDto dto);
        Task<BuyBoosterResult> BuyBoosterAsync(BuyBoosterDto dto);
        Task<UpgradeInventoryPersonResult> UpgradePersonAsync(UpgradeInventoryPersonDto dto);
        /// <summary>
        /// Boosters, GetBooster and GetBoosterByIdAsync are generic only in their return type, so
        /// C# cannot infer T and every call must name it.
        /// </summary>
        Task<IEnumerable<T>> Boosters<T>();
        Task<IEnumerable<T>> GetBooster<T>(long userId);
        Task<IEnumerable<InventoryPackDto>> GetPacks(long userId, int leagueLevel);
        /// <summary>
        /// Defaults are 20, 0 and null; calls made through this interface use these, not any
        /// defaults on the implementing class.
        /// </summary>
        Task<List<InventoryPersonDto>> GetPersons(long userId, int pageSize = 20, int pageIndex = 0, string ids = null);
        Task<InventoryPersonDto> GetPersonByIdAsync(long id);
        Task<InventoryPackDto> GetPackByIdAsync(long id, long leagueLevelId);
        Task<IEnumerable<InventoryPackDto>> GetPackByPackTypeAsync(long packTypeId, long userId, long leagueLevelId);
        Task<T> GetBoosterByIdAsync<T>(long id);
        Task<UpgradeInventoryPersonsToMaxResult> UpgradePersonsToMaxAsync(UpgradeInventoryPersonsToMaxDto dto);
        Task<int> UpgradePersonsToMaxAmountAsync(UpgradeInventoryPersonsToMaxDto dto);
    }
}
