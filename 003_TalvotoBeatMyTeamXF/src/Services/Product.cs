/*
 * Store-neutral product description filled by both purchase services; MicrosPrice holds the price
 * in millionths of the currency unit, so 0.99 becomes 990000.
 */
using Plugin.InAppBilling;

namespace Talvoto.BeatMyTeam.XF.Services
{
    public class Product
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string CurrencyCode { get; set; }
        public string LocalizedPrice { get; set; }
        public long MicrosPrice { get; set; }
        public string LocalizedIntroductoryPrice { get; set; }
        public long MicrosIntroductoryPrice { get; set; }
        public bool HasIntroductoryPrice { get; set; }
    }
}
