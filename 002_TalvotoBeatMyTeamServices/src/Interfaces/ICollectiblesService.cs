/*
 * Declares collectible reads and one claim: the active and last inactive collectible, a user's
 * received collectibles or the latest one, and a claim that takes a ClaimRequest and returns a
 * CollectibleDto.
 */
using Talvoto.BeatMyTeam.API.DTOs.CollectiblesService;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Talvoto.BeatMyTeam.Services.Interfaces
{
    public interface ICollectiblesService
    {
        Task<CollectibleDto> GetLastInActiveCollectibleAsync();
        Task<CollectibleDto> GetActiveCollectibleAsync();
        Task<IEnumerable<ReceivedCollectibleDto>> GetReceivedCollectiblesAsync(long userId);
        Task<ReceivedCollectibleDto> GetLastCollectiblesAsync(long userId);

        Task<CollectibleDto> ClaimCollectible(ClaimRequest claimRequest);

    }
}
