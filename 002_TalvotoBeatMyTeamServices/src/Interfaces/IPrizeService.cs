/*
 * Claims mission winnings for a user and reads prize types. GetPrizeType alone is synchronous,
 * returning PrizeTypeDto directly rather than a Task.
 */
using Talvoto.BeatMyTeam.API.DTOs.CoreService;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Talvoto.BeatMyTeam.Services.Interfaces
{
    public interface IPrizeService
    {
        Task<List<PrizeWinningResultDto>> ClaimMissionWinnings(long userId, IEnumerable<PrizeWinningDto> prizeWinnings);
        Task<IEnumerable<PrizeTypeDto>> GetPrizeTypes();
        PrizeTypeDto GetPrizeType(long Id);
    }
}
