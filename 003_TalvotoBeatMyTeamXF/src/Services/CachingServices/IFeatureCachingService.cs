/*
 * Loads features asynchronously, reports through FeaturesLoaded whether that has happened, and
 * answers FeatureEnabled synchronously for each FeatureType.
 */
using Talvoto.BeatMyTeam.XF.Enums;
using System.Threading.Tasks;

namespace Talvoto.BeatMyTeam.XF.Services.CachingServices
{
    public interface IFeatureCachingService
    {
        Task LoadFeatures();
        bool FeaturesLoaded();
        bool FeatureEnabled(FeatureType featureType);
    }
}
