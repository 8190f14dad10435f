/*
 * Reads and sets the persons and boosters of a user's deck for a combination, all asynchronously.
 */
using Talvoto.BeatMyTeam.API.DTOs.ContestService;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Talvoto.BeatMyTeam.Services.Interfaces
{
    public interface IDeckService
    {
        Task<IEnumerable<DeckPersonDto>> GetPersons(long combinationId, long userId);
        Task<IEnumerable<DeckBoosterDto>> GetBoosters(long combinationId, long userId);
        Task<bool> SetDeckBooster(long combinationId, long[] inventoryBoosterIds, long userId);
        /// <summary>
        /// Person ids come as an array, and the captain id is long?, so callers may pass null for
        /// it.
        /// </summary>
        Task<bool> SetDeckPerson(long combinationId, long[] inventoryPersonIds, long? captainInventoryPersonId, long userId);
    }
}
