/*
 * Declares the ad contract: listing ads for a provider type and user, starting an ad request that
 * returns a long id, and completing a request by an external string id or by that id.
 */
using Talvoto.BeatMyTeam.API.DTOs.Ads;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Talvoto.BeatMyTeam.Services.Interfaces
{
    public interface IAdService
    {
        Task<IEnumerable<AdDto>> GetAdsAsync(long adProviderTypeId, long userId);

        Task<long> InitializeAdRequestAsync(CreateAdRequestDto dto);

        Task<AdResponse> CompleteAdRequestAsync(string externalAdId);

        Task<AdResponse> CompleteAdRequestAsync(long id);
    }
}
