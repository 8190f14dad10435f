/*
 * Reads the persons and boosters a user can place in a combination's deck, and saves the chosen
 * ones, all on the core REST service. The selected inventory ids are sent as the POST body, while
 * the user, the combination and the captain go in the query string.
 */
using Talvoto.BeatMyTeam.API.DTOs.ContestService;
using Talvoto.BeatMyTeam.Services.Interfaces;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Talvoto.BeatMyTeam.Services.Services
{
    public class DeckService: ServiceBase, IDeckService
    {
        public DeckService(ServiceConfiguration serviceConfig, INetworkService networkService)
            : base(serviceConfig, networkService)
        {
        }

        public async Task<IEnumerable<DeckPersonDto>> GetPersons(long combinationId, long userId)
        {
            // The combination id goes in the path and the user in the query. For example,
            // combination 12 and user 4 give DeckPersons/Combination/12?userId=4.
            var url = new Uri(string.Format(_serviceConfig.RestCoreUrl, $"DeckPersons/Combination/{combinationId}?userId={userId}"));
            return await GetListAsync<DeckPersonDto>(url);
        }

        public async Task<IEnumerable<DeckBoosterDto>> GetBoosters(long combinationId, long userId)
        {
            var url = new Uri(string.Format(_serviceConfig.RestCoreUrl, $"DeckBoosters/Combination/{combinationId}?userId={userId}"));
            return await GetListAsync<DeckBoosterDto>(url);
        }

        public async Task<bool> SetDeckBooster(long combinationId, long[] inventoryBoosterIds, long userId)
        {
            // The query is built by concatenation. For example, user 4 and combination 12 give
            // Combinations/SetDeckBoosters?userId=4&combinationId=12.
            var url = new Uri(string.Format(_serviceConfig.RestCoreUrl, "Combinations/SetDeckBoosters?" + $"userId={userId}" + $"&combinationId={combinationId}"));
            return await PostAsync(url, inventoryBoosterIds);
        }

        public async Task<bool> SetDeckPerson(long combinationId, long[] inventoryPersonIds, long? captainInventoryPersonId, long userId)
        {
            // A null captain id interpolates as an empty string, so the query then ends in
            // captainInventoryPersonId= with no value.
            var url = new Uri(string.Format(_serviceConfig.RestCoreUrl, "Combinations/SetDeckPersons?" + $"userId={userId}" + $"&combinationId={combinationId}" + $"&captainInventoryPersonId={captainInventoryPersonId}"));
            return await PostAsync(url, inventoryPersonIds);
        }
    }
}
