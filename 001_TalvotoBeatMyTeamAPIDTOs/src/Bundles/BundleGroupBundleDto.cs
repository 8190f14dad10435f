using System.Collections.Generic;

namespace Talvoto.BeatMyTeam.API.DTOs.Bundles
{
    /// <summary>
    /// Join between bundles and bundle groups. It holds back references, so serializing it can loop
    /// through Bundle and BundleGroup.
    /// </summary>
    public class BundleGroupBundleDto
    {
        //Id property
        public long Id { get; set; }

        //BundleGroup id property
        public long BundleGroupId { get; set; }

        //BundleGroup property
        public BundleGroupDto BundleGroup { get; set; }

        //Bundle id property
        public long BundleId { get; set; }

        //Bundle property
        public BundleDto Bundle { get; set; }

        //If it is the best value for groups
        public bool IsBestValue { get; set; }

        //UserBundles collection property
        public ICollection<UserBundleDto> UserBundles { get; set; }
    }
}
