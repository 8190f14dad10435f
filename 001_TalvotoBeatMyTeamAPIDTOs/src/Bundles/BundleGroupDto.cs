using System;
using System.Collections.Generic;

namespace Talvoto.BeatMyTeam.API.DTOs.Bundles
{
    /// <summary>
    /// A time-limited group of bundles for one auth provider.
    /// </summary>
    public class BundleGroupDto
    {
        //Id property
        public long Id { get; set; }

        //Name property
        public string Name { get; set; }

        //Title property
        public string Title { get; set; }

        //Description property
        public string Description { get; set; }

        //Start date of bundle group
        public DateTime StartDate { get; set; }

        //End date of bundle group
        public DateTime EndDate { get; set; }

        //Auth provider
        public AuthProvider AuthProvider { get; set; }

        //BundleGroupBundle collection property
        public ICollection<BundleGroupBundleDto> BundleGroupBundles { get; set; }

        //UserBundleGroup collection property
        public ICollection<UserBundleGroupDto> UserBundleGroups { get; set; }
    }

   
}
