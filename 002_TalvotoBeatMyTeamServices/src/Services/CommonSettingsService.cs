/*
 * Fetches the shared settings object from the CommonSettings route of the core REST service
 * through the ServiceBase GET helper; the call takes no parameters.
 */
using Talvoto.BeatMyTeam.API.DTOs.CommonSettingsService;
using Talvoto.BeatMyTeam.Services.Interfaces;
using System;
using System.Threading.Tasks;

namespace Talvoto.BeatMyTeam.Services.Services
{
    public class CommonSettingsService : ServiceBase, ICommonSettingsService
    {
        public CommonSettingsService(ServiceConfiguration serviceConfig, INetworkService networkService)
            : base(serviceConfig, networkService)
        {
        }

        public async Task<CommonSettingsDto> GetAsync()
        {
            var url = new Uri(string.Format(_serviceConfig.RestCoreUrl, $"CommonSettings"));
            return await GetAsync<CommonSettingsDto>(url);
        }
    }
}
