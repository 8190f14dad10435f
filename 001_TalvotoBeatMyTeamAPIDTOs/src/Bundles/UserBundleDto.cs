namespace Talvoto.BeatMyTeam.API.DTOs.Bundles
{
    /// <summary>
    /// A bundle offered to one user within a user bundle group.
    /// </summary>
    public class UserBundleDto
    {
        //Id property
        public long Id { get; set; }

        //Id of the user bundle group
        public long UserBundleGroupId { get; set; }

        //User bundle group object
        public UserBundleGroupDto UserBundleGroup { get; set; }

        //Bundle group bundle id of user bundle
        public long BundleGroupBundleId { get; set; }

        //Bundle group bundle
        public BundleGroupBundleDto BundleGroupBundle { get; set; }

        //Bundle content
        public string BundleContent { get; set; }

        //Users bundle purchase status
        public PurchaseStatus? PurchaseStatus { get; set; }
    }
}
