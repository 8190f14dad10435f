/*
 * Talks to the collectibles REST service. It claims a collectible, reads the active collectible
 * and the last inactive one for group 1, and reads what a given user has received. Every URL comes
 * from the RestCollectiblesUrl format string and goes through the ServiceBase GET and POST
 * helpers.
 */
using Talvoto.BeatMyTeam.API.DTOs.CollectiblesService;
using Talvoto.BeatMyTeam.Services.Interfaces;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Talvoto.BeatMyTeam.Services.Services
{
    public class CollectiblesService : ServiceBase, ICollectiblesService
    {
        public CollectiblesService(ServiceConfiguration serviceConfig, INetworkService networkService)
            : base(serviceConfig, networkService)
        {
        }

        public async Task<CollectibleDto> ClaimCollectible(ClaimRequest claimRequest)
        {
            var url = new Uri(string.Format(_serviceConfig.RestCollectiblesUrl, "collectibles/user/claim"));
            // The claim request object is the POST body, and no user id appears in the path,
            // unlike the per-user reads below.
            return await PostAsync<CollectibleDto>(url, claimRequest);
        }
        
        public async Task<CollectibleDto> GetActiveCollectibleAsync()
        {
            var url = new Uri(string.Format(_serviceConfig.RestCollectiblesUrl, "collectibles/active/group/1"));
            // Group 1 is fixed in the path here, as it is in the inactive lookup below.
            return await GetAsync<CollectibleDto>(url);
        }

        public async Task<CollectibleDto> GetLastInActiveCollectibleAsync()
        {
            var url = new Uri(string.Format(_serviceConfig.RestCollectiblesUrl, "collectibles/inactive/group/1"));
            return await GetAsync<CollectibleDto>(url);
        }

        public async Task<IEnumerable<ReceivedCollectibleDto>> GetReceivedCollectiblesAsync(long userId)
        {
            var url = new Uri(string.Format(_serviceConfig.RestCollectiblesUrl, $"collectibles/user/{userId}/received"));
            // Requests the collection through GetAsync with an IEnumerable type argument instead
            // of GetListAsync.
            return await GetAsync<IEnumerable<ReceivedCollectibleDto>>(url);
        }

        public async Task<ReceivedCollectibleDto> GetLastCollectiblesAsync(long userId)
        {
            var url = new Uri(string.Format(_serviceConfig.RestCollectiblesUrl, $"collectibles/user/{userId}/last"));
            return await GetAsync<ReceivedCollectibleDto>(url);
        }
    }
}
