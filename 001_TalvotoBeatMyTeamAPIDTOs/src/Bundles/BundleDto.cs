using System;
using System.Collections.Generic;

namespace Talvoto.BeatMyTeam.API.DTOs.Bundles
{
    /// <summary>
    /// A purchasable bundle. Its content is an opaque string interpreted by the consumer.
    /// </summary>
    public class BundleDto
    {
        //Id property
        public long Id { get; set; }

        //Bundle name property
        public string Name { get; set; }

        //Bundle display name property
        public string DisplayName { get; set; }

        //Bundle type property
        public BundleType Type { get; set; }

        //Bundle content property        
        public string Content { get; set; }
        
        //Is bundle free property
        public bool IsFree { get; set; }

        //Bundle purchase currency property
        public BundlePurchaseCurrency? PurchaseCurrency { get; set; }

        //Bundle purchase price property
        public double? PurchasePrice { get; set; }


        // Bundle original purchase price property
        public double? OriginalPurchasePrice { get; set; }


        // Bundle discount property
        public double? Discount { get; set; }

        //Bundle auth provider property
        public AuthProvider? AuthProvider { get; set; }

        //BundleGroupBundle list
        public ICollection<BundleGroupBundleDto> BundleGroupBundles { get; set; }
    }

}
