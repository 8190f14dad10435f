/*
 * Fetches the feature flags from the feature service into a dictionary and answers whether a given
 * feature is switched on.
 */
using Talvoto.BeatMyTeam.API.DTOs.FeatureService;
using Talvoto.BeatMyTeam.Services.Interfaces;
using Talvoto.BeatMyTeam.XF.Enums;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Talvoto.BeatMyTeam.XF.Services.CachingServices
{
    public class FeatureCachingService : IFeatureCachingService
    {
        private Dictionary<FeatureType, FeatureDto> _dict;
        private readonly IFeatureService _featureService;
        public FeatureCachingService(IFeatureService featureService)
        {
            _featureService = featureService;
        }
        public async Task LoadFeatures()
        {
            // Passes the configured provider type and whether the configured environment is
            // Development.
            var features = await _featureService.GetFeatures(App.ConfigurationSettings.BeatMyTeamService.ProviderType, App.ConfigurationSettings.BeatMyTeamService.Environment == Environment.Development);

            // A null or empty result leaves any previously loaded dictionary in place.
            if (features != null && features.Any())
            {
                _dict = new Dictionary<FeatureType, FeatureDto>();
                foreach (var f in features)
                {
                    // Names are parsed case-insensitively into FeatureType; names with no matching
                    // member are skipped, and two names that parse to the same member make
                    // Dictionary.Add throw.
                    if (System.Enum.TryParse(f.FeatureName, true, out FeatureType featureType))
                    {
                        _dict.Add(featureType, f);
                    }
                }

            }
        }

        public bool FeaturesLoaded()
        {
            return ((_dict != null) && _dict.Any());
        }

        public bool FeatureEnabled(FeatureType featureType)
        {
            // A feature counts as disabled when nothing is loaded or it is not listed.
            return _dict != null && _dict.ContainsKey(featureType) ? _dict[featureType].Enabled : false;
        }
    }

}
