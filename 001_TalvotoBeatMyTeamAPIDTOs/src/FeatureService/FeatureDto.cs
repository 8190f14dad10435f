/*
 * Reports whether a named feature is enabled.
 */
namespace Talvoto.BeatMyTeam.API.DTOs.FeatureService
{

    public class FeatureDto
    {
        public string FeatureName { get; set; }
        public bool Enabled { get; set; }
    }
}
