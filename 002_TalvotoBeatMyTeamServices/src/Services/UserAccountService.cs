/*
 * Builds login URIs on the user profile template and sends them through ServiceBase. Guest and
 * name/password logins go as GET query strings, and social logins as a JSON POST of the given
 * object. Each method returns the deserialized LoginResultDto, or default when the base helper
 * gets a non-200 status or the host cannot be resolved.
 */
using Talvoto.BeatMyTeam.API.DTOs.CoreService;
using Talvoto.BeatMyTeam.Services.Interfaces;
using System;
using System.Threading.Tasks;

namespace Talvoto.BeatMyTeam.Services.Services
{
    public class UserAccountService : ServiceBase, IUserAccountService
    {
        /// <summary>
        /// Holds the same configuration object the base keeps in _serviceConfig; the methods read
        /// AppKey from it.
        /// </summary>
        private readonly ServiceConfiguration serviceConfig;

        public UserAccountService(ServiceConfiguration serviceConfig, INetworkService networkService) : base(serviceConfig, networkService)
        {
            this.serviceConfig = serviceConfig;
        }

        public async Task<LoginResultDto> Login(string guestId, string culture, string providerType)
        {
            // Null arguments become empty strings before escaping, while AppKey is appended
            // unescaped; for example guestId null and culture en US give guestid=&culture=en%20US.
            var uri = new Uri(string.Format(_serviceConfig.AccountServer, "loginguest?guestid=" + Uri.EscapeDataString(guestId ?? string.Empty) + "&culture=" + Uri.EscapeDataString(culture ?? string.Empty) + "&providerType=" + Uri.EscapeDataString(providerType ?? string.Empty) + "&appkey=" + serviceConfig.AppKey));
            return await GetAsync<LoginResultDto>(uri);
        }

        public async Task<LoginResultDto> Login(string userName, string password)
        {
            // Credentials travel escaped in the query string of a GET, and null name or password
            // becomes an empty value.
            var uri = new Uri(string.Format(_serviceConfig.AccountServer, "login?username=" + Uri.EscapeDataString(userName ?? string.Empty) + "&password=" + Uri.EscapeDataString(password ?? string.Empty) + "&appkey=" + serviceConfig.AppKey));
            return await GetAsync<LoginResultDto>(uri);
        }

        public async Task<LoginResultDto> LoginSocial(object registerViewmodel)
        {
            var uri = new Uri(string.Format(_serviceConfig.AccountServer, "loginsocial?appkey=" + serviceConfig.AppKey));
            return await PostAsync<LoginResultDto>(uri, registerViewmodel);
        }

        public async Task<LoginResultDto> LoginSocial(object registerViewmodel, long userId)
        {
            // Uses the same endpoint as the one-argument overload with userId added to the query;
            // the view model is serialized as the POST body.
            var uri = new Uri(string.Format(_serviceConfig.AccountServer, $"loginsocial?appkey={serviceConfig.AppKey}&userId={userId}"));
            return await PostAsync<LoginResultDto>(uri, registerViewmodel);
        }
    }
}
