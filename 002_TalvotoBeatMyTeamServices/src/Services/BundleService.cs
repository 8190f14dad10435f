/*
 * Reads a user's bundle groups and drives a two-step bundle purchase against the core REST
 * service. Initiation and completion are separate POSTs, each with its own DTO and its own result
 * type, and they go through the shared ServiceBase helpers.
 */
using Talvoto.BeatMyTeam.API.DTOs.Bundles;
using Talvoto.BeatMyTeam.Services.Interfaces;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Talvoto.BeatMyTeam.Services.Services
{
    public class BundleService : ServiceBase, IBundleService
    {
        #region Constructors

        public BundleService(ServiceConfiguration serviceConfig, INetworkService networkService)
            : base(serviceConfig, networkService)
        {
        }

        #endregion Constructors

        public async Task<IEnumerable<UserBundleGroupDto>> GetUserBundleGroupsAsync(long userId, long providerTypeId)
        {
            // userId goes in the path and providerTypeId in the query string. For example, user 5
            // and provider 2 give Bundles/UserBundleGroups/User/5?providerTypeId=2.
            var url = new Uri(string.Format(_serviceConfig.RestCoreUrl, $"Bundles/UserBundleGroups/User/{userId}?providerTypeId={providerTypeId}"));
            return await GetListAsync<UserBundleGroupDto>(url);
        }

        public async Task<InitiateBundlePurchaseResult> InitiateBundlePurchaseAsync(InitiateBundlePurchaseDto dto)
        {
            var url = new Uri(string.Format(_serviceConfig.RestCoreUrl, $"Bundles/InitiateBundlePurchase"));
            // The route has no parameters; everything the server needs travels in the posted dto.
            return await PostAsync<InitiateBundlePurchaseResult>(url, dto);
        }

        public async Task<CompleteBundlePurchaseResult> CompleteBundlePurchaseAsync(CompleteBundlePurchaseDto dto)
        {
            var url = new Uri(string.Format(_serviceConfig.RestCoreUrl, $"Bundles/CompleteBundlePurchase"));
            return await PostAsync<CompleteBundlePurchaseResult>(url, dto);
        }
    }
}
