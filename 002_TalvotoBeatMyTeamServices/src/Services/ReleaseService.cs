/*
 * Asks the release endpoint at RestAppCenterUrl for the latest release details of an app, given
 * the version the caller currently runs.
 */
using Talvoto.BeatMyTeam.API.DTOs.ReleaseService;
using Talvoto.BeatMyTeam.Services.Interfaces;
using System.Threading.Tasks;

namespace Talvoto.BeatMyTeam.Services.Services
{
    public class ReleaseService : ServiceBase, IReleaseService
    {
        public ReleaseService(ServiceConfiguration serviceConfig, INetworkService networkService) : base(serviceConfig, networkService)
        {
        }

        public async Task<ReleaseDetailsDto> GetLatestReleaseDetailsAsync(string appId, string currentVersion)
        {
            // appId and currentVersion are both inserted into the path as given.
            var requestUri = new System.Uri(string.Format(_serviceConfig.RestAppCenterUrl, $"Releases/latest/app/{appId}/version/{currentVersion}"));
            return await GetAsync<ReleaseDetailsDto>(requestUri);
        }
    }
}
