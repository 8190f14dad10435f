/*
 * Covers combinations on the core REST service. It joins one, lists a game day's combinations,
 * pages through a user's joined combinations by state, claims medal prizes, and fetches all states
 * at once keyed by status. Where a user is involved, the userId goes in the query string, and the
 * paged calls share one pageSize and pageIndex pattern.
 */
using Talvoto.BeatMyTeam.API.DTOs.ContestService;
using Talvoto.BeatMyTeam.API.DTOs.CoreService;
using Talvoto.BeatMyTeam.API.DTOs.CoreService.Enums;
using Talvoto.BeatMyTeam.API.DTOs.Shared;
using Talvoto.BeatMyTeam.Services.Interfaces;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Talvoto.BeatMyTeam.Services.Services
{
    public class CombinationService : ServiceBase, ICombinationService
    {
        public CombinationService(ServiceConfiguration serviceConfig, INetworkService networkService)
            : base(serviceConfig, networkService)
        {
        }

        public async Task<bool> Join(long combinationId, long userId)
        {
            var url = new Uri(string.Format(_serviceConfig.RestCoreUrl, $"Combinations/Join?userId={userId}&combinationId={combinationId}"));
            // The non-generic PostAsync returns a bool and sends no body; both ids travel in the
            // query string.
            return await PostAsync(url, null);
        }
       

        public async Task<IEnumerable<T>> Get<T>(long gamedDayId)
        {
            // This is the same endpoint as GetCombinations, but the caller chooses the element
            // type requested from GetListAsync.
            var url = new Uri(string.Format(_serviceConfig.RestCoreUrl, $"Combinations/GameDay/{gamedDayId}"));
            return await GetListAsync<T>(url);
        }

        public async Task<IEnumerable<CombinationDto>> GetCombinations(long gamedDayId)
        {
            var url = new Uri(string.Format(_serviceConfig.RestCoreUrl, $"Combinations/GameDay/{gamedDayId}"));
            return await GetListAsync<CombinationDto>(url);
        }

        public async Task<IEnumerable<JoinedCombinationDto>> GetScheduledCombinations(int size, int index, long userId)
        {
            // size and index map to pageSize and pageIndex. For example, size 20 and index 2 for
            // user 9 give JoinedCombinations/Scheduled?userId=9&pageSize=20&pageIndex=2.
            var url = new Uri(string.Format(_serviceConfig.RestCoreUrl, $"JoinedCombinations/Scheduled?userId={userId}&pageSize={size}&pageIndex={index}"));
            return await GetListAsync<JoinedCombinationDto>(url);
        }

        public async Task<IEnumerable<JoinedCombinationDto>> GetStartedCombinations(int size, int index, long userId)
        {
            var url = new Uri(string.Format(_serviceConfig.RestCoreUrl, $"JoinedCombinations/Started?userId={userId}&pageSize={size}&pageIndex={index}"));
            return await GetListAsync<JoinedCombinationDto>(url);
        }

        public async Task<IEnumerable<JoinedCombinationDto>> GetFinishedCombinations(int size, int index, long userId)
        {
            // Finished combinations are served by the Ended route.
            var url = new Uri(string.Format(_serviceConfig.RestCoreUrl, $"JoinedCombinations/Ended?userId={userId}&pageSize={size}&pageIndex={index}"));
            return await GetListAsync<JoinedCombinationDto>(url);
        }

        public async Task<IEnumerable<JoinedCombinationDto>> GetWinningsCombinations(int size, int index, long userId)
        {
            // This route returns ended combinations whose medal prizes are still unclaimed;
            // ClaimWinnigs below claims them one joined combination at a time.
            var url = new Uri(string.Format(_serviceConfig.RestCoreUrl, $"JoinedCombinations/EndedWithUnclaimedMedalPrizes?userId={userId}&pageSize={size}&pageIndex={index}"));
            return await GetListAsync<JoinedCombinationDto>(url);
        }

        public async Task<ClaimMedalPrizesResultDto> ClaimWinnigs(long userId, long joinedCombinationId)
        {
            var url = new Uri(string.Format(_serviceConfig.RestCoreUrl, $"JoinedCombinations/ClaimMedalPrizes?userId={userId}&joinedCombinationId={joinedCombinationId}"));
            return await PostAsync<ClaimMedalPrizesResultDto>(url, null);
        }

        public async Task<Dictionary<JoinedCombinationStatusesDto, IEnumerable<JoinedCombinationDto>>> AllWithStatusTypes(int size, int index, long userId)
        {
            var url = new Uri(string.Format(_serviceConfig.RestCoreUrl, $"JoinedCombinations/AllWithStatusTypes?userId={userId}&pageSize={size}&pageIndex={index}"));
            // A single request returns every status group as a dictionary keyed by status, with
            // the same paging parameters in the query.
            return await GetAsync<Dictionary<JoinedCombinationStatusesDto, IEnumerable<JoinedCombinationDto>>>(url);
        }
    }
}
