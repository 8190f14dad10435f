/*
 * Lists feature entries for a provider from the app-center REST service, with a flag that selects
 * the development set.
 */
using Talvoto.BeatMyTeam.API.DTOs.FeatureService;
using Talvoto.BeatMyTeam.Services.Interfaces;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Talvoto.BeatMyTeam.Services.Services
{
    public class FeatureService: ServiceBase, IFeatureService
    {
        public FeatureService(ServiceConfiguration serviceConfig, INetworkService networkService)
            : base(serviceConfig, networkService)
        {
        }

        public async Task<IEnumerable<FeatureDto>> GetFeatures(string provider, bool isDev)
        {
            // bool.ToString gives True or False, so ToLower sends true or false; provider is
            // concatenated as given.
            var url = new Uri(string.Format(_serviceConfig.RestAppCenterUrl, $"Features/GetAllFeatures?provider=" + provider + "&isDev=" + isDev.ToString().ToLower()));
            return await GetListAsync<FeatureDto>(url);
        }
    }
}
