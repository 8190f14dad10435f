/*
 * Loads server-held settings at start-up. Init asks the configuration service for the key/value
 * pairs of the environment named in the app's configuration. It then copies the two keys it knows
 * into Settings and CollectiblesSettings, which are created once and kept, so holders of these
 * objects see the new values once Init completes.
 */
using System.Globalization;
using System.Threading.Tasks;
using Talvoto.BeatMyTeam.Services.Interfaces;

namespace Talvoto.BeatMyTeam.XF.AppSettings
{
    /// <summary>
    /// Settings the server holds for the app's environment, read by Init at start-up as
    /// "Section:Name" keys. A key the server does not send keeps its default.
    /// </summary>
    public class CloudSettings
    {
        private readonly IConfigurationService _configurationService;

        public CloudGeneralSettings Settings { get; } = new CloudGeneralSettings();
        public CollectiblesSettings CollectiblesSettings { get; } = new CollectiblesSettings();

        public CloudSettings(IConfigurationService configurationService)
        {
            _configurationService = configurationService;
        }

        public async Task Init()
        {
            var values = await _configurationService.GetKeyValuePairs(App.ConfigurationSettings.BeatMyTeamService.Environment.ToString());

            if (values.TryGetValue("Settings:MaxInactivityDays", out var maxInactivityDays))
                Settings.MaxInactivityDays = int.Parse(maxInactivityDays, CultureInfo.InvariantCulture);
            if (values.TryGetValue("CollectiblesSettings:CollectiblesMarketplaceLink", out var marketplaceLink))
                CollectiblesSettings.CollectiblesMarketplaceLink = marketplaceLink;
        }
    }

    public class CloudGeneralSettings
    {
        /// <summary>
        /// Stays int.MaxValue until Init finds the key on the server.
        /// </summary>
        public int MaxInactivityDays { get; set; } = int.MaxValue;
    }

    public class CollectiblesSettings
    {
        public string CollectiblesMarketplaceLink { get; set; }
    }
}
