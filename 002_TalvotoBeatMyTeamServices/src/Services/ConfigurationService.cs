/*
 * Reads every configuration key-value pair for one environment label from the app-center REST
 * service and returns them as a string dictionary.
 */
using Talvoto.BeatMyTeam.Services.Interfaces;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Talvoto.BeatMyTeam.Services.Services
{
    public class ConfigurationService : ServiceBase, IConfigurationService
    {
        public ConfigurationService(ServiceConfiguration serviceConfig, INetworkService networkService)
             : base(serviceConfig, networkService)
        {
        }
        public async Task<IDictionary<string, string>> GetKeyValuePairs(string env)
        {
            // env is appended to the path as given. For example, "dev" gives
            // configuration/all/label/dev.
            var url = new Uri(string.Format(_serviceConfig.RestAppCenterUrl, $"configuration/all/label/" + env));
            return await GetDictionaryAsync<string, string>(url);
        }
    }
}
