/*
 * Plain settable classes mirroring the nested sections of the app's settings.
 * ConfigurationSettings holds the app id and the AdMob, App Center and service sections; the
 * service section nests the external links and the service authentication details. None of them
 * contains logic or validation, so each value is exactly what was read in, and a section absent
 * from the source stays at its C# default.
 */
using System.Collections.Generic;
using Talvoto.BeatMyTeam.API.DTOs.Enums;
using Talvoto.BeatMyTeam.XF.Enums;

namespace Talvoto.BeatMyTeam.XF.AppSettings
{
    /// <summary>
    /// The app's settings, read once from the embedded appsettings.json.
    /// </summary>
    public class ConfigurationSettings
    {
        public string AppId { get; set; }
        public AdMobSettings AdMob { get; set; }
        public AppCenterSettings AppCenter { get; set; }
        public BeatMyTeamServiceSettings BeatMyTeamService { get; set; }
    }

    public class AdMobSettings
    {
        public string DefaultAdUnitId { get; set; }
    }

    public class AppCenterSettings
    {
        public string ApiKey { get; set; }
    }

    public class BeatMyTeamServiceSettings
    {
        public string ServerBaseUrl { get; set; }
        public string WebAppUrl { get; set; }
        public string AppCenterBaseUrl { get; set; }
        /// <summary>
        /// Ends with '/': the push routes are appended to it as they are.
        /// </summary>
        public string PushNotificationServer { get; set; }
        public string NFTationalUrl { get; set; }
        public string SignalrUrl { get; set; }
        public string AppKey { get; set; }
        public string DefaultCulture { get; set; }
        /// <summary>
        /// This is the enum imported from the app's own namespaces, not System.Environment.
        /// CloudSettings.Init passes its ToString() to the configuration service to pick which
        /// server settings to load.
        /// </summary>
        public Environment Environment { get; set; }
        /// <summary>
        /// The store's name, e.g. GooglePlay or CafeBazaar.
        /// </summary>
        public string ProviderType { get; set; }
        /// <summary>
        /// Nothing in these classes keeps the store name and this id in step; each is read
        /// separately.
        /// </summary>
        public int ProviderTypeId { get; set; }
        public string AdProviderType { get; set; }
        /// <summary>
        /// The same holds for the ad provider's name and id.
        /// </summary>
        public int AdProviderTypeId { get; set; }
        public CollectiblesNetwork CollectiblesNetwork { get; set; }
        public List<LoginProvider> LoginProviders { get; set; }
        public ExternalUrlsSettings ExternalUrls { get; set; }
        public ServiceAuthenticationSettings ServiceAuthentication { get; set; }
    }

    public class ExternalUrlsSettings
    {
        public string Privacy { get; set; }
        public string TermsOfService { get; set; }
    }

    public class ServiceAuthenticationSettings
    {
        public string AuthenticationEndpoint { get; set; }
        public string ClientId { get; set; }
        public string ClientSecret { get; set; }
        public string Scope { get; set; }
    }
}
