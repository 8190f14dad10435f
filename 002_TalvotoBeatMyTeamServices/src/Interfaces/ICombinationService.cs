/*
 * Async operations on combinations: join one, call ClaimWinnigs on a joined one for a
 * ClaimMedalPrizesResultDto, list those of a game day, and list a user's joined combinations by
 * status.
 */
using Talvoto.BeatMyTeam.API.DTOs.CoreService;
using Talvoto.BeatMyTeam.API.DTOs.CoreService.Enums;
using Talvoto.BeatMyTeam.API.DTOs.Shared;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Talvoto.BeatMyTeam.Services.Interfaces
{
    public interface ICombinationService
    {
        Task<bool> Join(long combinationId, long userId);
        Task<ClaimMedalPrizesResultDto> ClaimWinnigs(long userId, long joinedCombinationId);
        Task<IEnumerable<CombinationDto>> GetCombinations(long gamedDayId);
        Task<IEnumerable<JoinedCombinationDto>> GetStartedCombinations(int size, int index, long userId);
        Task<IEnumerable<JoinedCombinationDto>> GetFinishedCombinations(int size, int index, long userId);
        Task<IEnumerable<JoinedCombinationDto>> GetWinningsCombinations(int size, int index, long userId);
        Task<IEnumerable<JoinedCombinationDto>> GetScheduledCombinations(int size, int index, long userId);
        /// <summary>
        /// Returns one sequence per JoinedCombinationStatusesDto key. It takes the same size, index
        /// and userId parameters, in the same order, as the four single-status getters above.
        /// </summary>
        Task<Dictionary<JoinedCombinationStatusesDto, IEnumerable<JoinedCombinationDto>>> AllWithStatusTypes(int size, int index, long userId);
    }
}
