/*
 * Given an app id and current version string, asynchronously returns a ReleaseDetailsDto.
 */
using Talvoto.BeatMyTeam.API.DTOs.ReleaseService;
using System.Threading.Tasks;

namespace Talvoto.BeatMyTeam.Services.Interfaces
{
    public interface IReleaseService
    {
        Task<ReleaseDetailsDto> GetLatestReleaseDetailsAsync(string appId, string currentVersion);
    }
}
