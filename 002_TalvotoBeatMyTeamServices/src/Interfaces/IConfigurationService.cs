/*
 * Maps an environment string asynchronously to a dictionary of string keys and values.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Talvoto.BeatMyTeam.Services.Interfaces
{
    public interface IConfigurationService
    {
        Task<IDictionary<string, string>> GetKeyValuePairs(string env);
    }
}
