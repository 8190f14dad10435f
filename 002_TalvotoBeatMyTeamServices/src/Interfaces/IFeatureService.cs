/*
 * Lists FeatureDto entries asynchronously for a provider string and an isDev flag.
 */
using Talvoto.BeatMyTeam.API.DTOs.FeatureService;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Talvoto.BeatMyTeam.Services.Interfaces
{
    public interface IFeatureService
    {
        Task<IEnumerable<FeatureDto>> GetFeatures(string provider, bool isDev);
    }
}
