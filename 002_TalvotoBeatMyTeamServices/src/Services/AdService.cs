/*
 * Wraps the ads REST endpoints: listing ads for a provider and user, opening an ad request, and
 * completing a request either by its external ad id or by its numeric id. Each call builds its
 * address from the RestAdsUrl format string and hands it to the shared ServiceBase GET or POST
 * helpers.
 */
using Talvoto.BeatMyTeam.API.DTOs.Ads;
using Talvoto.BeatMyTeam.Services.Interfaces;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Talvoto.BeatMyTeam.Services.Services
{
    public class AdService : ServiceBase, IAdService
    {
        #region Constructors

        public AdService(ServiceConfiguration serviceConfig, INetworkService networkService)
            : base(serviceConfig, networkService)
        {
        }

        #endregion Constructors

        /// <summary>
        /// Gets ads List.
        /// </summary>
        /// <param name="adProviderTypeId">Ad provider type.</param>
        /// <param name="userId">Selected user.</param>
        /// <returns>Returns ads List.</returns>
        public async Task<IEnumerable<AdDto>> GetAdsAsync(long adProviderTypeId, long userId)
        {
            // Both ids go in the path. For example, provider 2 and user 9 give
            // Main/AdTypes/provider/2/user/9.
            var url = new Uri(string.Format(_serviceConfig.RestAdsUrl, $"Main/AdTypes/provider/{adProviderTypeId}/user/{userId}"));
            return await GetListAsync<AdDto>(url);
        }

        /// <summary>
        ///  Initialize ad request.
        /// </summary>
        public async Task<long> InitializeAdRequestAsync(CreateAdRequestDto dto)
        {
            // The path is fixed, and the dto is sent as the request body; the long result comes
            // from PostAsync<long>.
            var url = new Uri(string.Format(_serviceConfig.RestAdsUrl, $"Main/Initialize"));
            return await PostAsync<long>(url, dto);
        }

        /// <summary>
        ///  Complete ad request.
        /// </summary>
        public async Task<AdResponse> CompleteAdRequestAsync(string externalAdId)
        {
            var url = new Uri(string.Format(_serviceConfig.RestAdsUrl, $"Main/Complete/externalad/{externalAdId}"));
            // Completion sends no body. The external id goes only into the path and is inserted as
            // given, so it must form a valid path segment.
            return await PostAsync<AdResponse>(url, null);
        }

        /// <summary>
        ///  Complete ad request.
        /// </summary>
        public async Task<AdResponse> CompleteAdRequestAsync(long id)
        {
            // This overload addresses the request by its numeric id under Main/Complete/{id}, and
            // it also posts an empty body.
            var url = new Uri(string.Format(_serviceConfig.RestAdsUrl, $"Main/Complete/{id}"));
            return await PostAsync<AdResponse>(url, null);
        }
    }
}
