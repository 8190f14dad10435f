/*
 * Declares the bundle contract: listing a user's bundle groups for a provider type, and a purchase
 * split into an initiate call and a complete call, each with its own DTO and result type.
 */
using Talvoto.BeatMyTeam.API.DTOs.Bundles;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace Talvoto.BeatMyTeam.Services.Interfaces
{
    public interface IBundleService
    {
        Task<IEnumerable<UserBundleGroupDto>> GetUserBundleGroupsAsync(long userId, long providerTypeId);

        Task<InitiateBundlePurchaseResult> InitiateBundlePurchaseAsync(InitiateBundlePurchaseDto dto);

        Task<CompleteBundlePurchaseResult> CompleteBundlePurchaseAsync(CompleteBundlePurchaseDto dto);
    }
}
