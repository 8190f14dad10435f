/*
 * Holds the endpoints and client credentials for the services and turns the base URLs into
 * string.Format templates, whose {0} receives the request path and query. Values are set once in
 * the constructor and are read-only afterwards. The gateway and App Center bases stay private and
 * reach callers only through the templates.
 */
using Talvoto.BeatMyTeam.Services.Interfaces;
using Polly;

namespace Talvoto.BeatMyTeam.Services.Services
{
    public class ServiceConfiguration
    {
        public string WebAppUrl { get; }
        private string GatewayUrl { get; }
        public string NFTationalUrl { get; }

        
        public string AuthenticationEndpoint { get; }
        private string AppCenterBaseUrl { get; }
        public string PushNotificationServerUrl { get; }
        /// <summary>
        /// The parameter order differs from the property order: the gateway base comes first and
        /// the web app base second, so positional callers must match this signature.
        /// </summary>
        public ServiceConfiguration(string gateway, string webApp, string appCenterBaseUrl, string _pushNotificationServer, string _nftationalUrl, string _authenticationEndpoint, string _clientId, string _scpoe, string _clientSecret, string appKey)
        {
            WebAppUrl = webApp;
            GatewayUrl = gateway;
            AppCenterBaseUrl = appCenterBaseUrl;
            PushNotificationServerUrl = _pushNotificationServer;
            NFTationalUrl = _nftationalUrl;

            AuthenticationEndpoint = _authenticationEndpoint;
            ClientId = _clientId;
            Scpoe = _scpoe;
            ClientSecret = _clientSecret;
            AppKey = appKey;
        }
        /// <summary>
        /// Each template below is a base URL, a fixed path and a {0} placeholder. With a gateway
        /// base G, RestCoreUrl is G/coreapi/{0}, and string.Format with users yields
        /// G/coreapi/users.
        /// </summary>
        public string CardGameUrl { get { return WebAppUrl + "/account/{0}"; } }
        public string RestShopUrl { get { return GatewayUrl + "/shopapi/{0}"; } }
        public string RestCoreUrl { get { return GatewayUrl + "/coreapi/{0}"; } }
        public string LoginServer { get { return GatewayUrl + "/account/{0}"; } }
        public string RestPackUrl { get { return GatewayUrl + "/packsapi/{0}"; } }
        public string RestBundleUrl { get { return GatewayUrl + "/bundlesapi/{0}"; } }
        public string RestFriendsUrl { get { return GatewayUrl + "/friendsapi/{0}"; } }
        public string RestContestUrl { get { return GatewayUrl + "/contestsapi/{0}"; } }
        public string RestMissionsUrl { get { return GatewayUrl + "/missionsapi/{0}"; } }
        public string AccountServer { get { return GatewayUrl + "/userprofileapi/{0}"; } }
        /// <summary>
        /// No path or slash is inserted here, so the push server base must carry its own trailing
        /// separator if the formatted path needs one.
        /// </summary>
        public string PushNotificationServer { get { return PushNotificationServerUrl + "{0}"; } }
        public string RestLeaderboardUrl { get { return GatewayUrl + "/leaderboardsapi/{0}"; } }
        public string RestAdsUrl { get { return GatewayUrl + "/adsapi/{0}"; } }
        public string RestCollectiblesUrl { get { return GatewayUrl + "/collectiblesapi/{0}"; } }
        public string RestAppCenterUrl { get { return AppCenterBaseUrl + "/api/{0}"; } }
        public string ClientId { get; }
        public string Scpoe { get; }
        public string ClientSecret { get; }
        public string AppKey { get; }

    }
}
