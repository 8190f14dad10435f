/*
 * Starts a diamond pack purchase for a user, pack and provider; the result reports success and a
 * nullable purchase id.
 */
using Talvoto.BeatMyTeam.API.DTOs.Shared;

namespace Talvoto.BeatMyTeam.API.DTOs.ShopService
{
    public class InitiateDiamondPackPurchaseDto
    {
        public long UserId { get; set; }
        public long DiamondPackId { get; set; }
        public long ProviderTypeId { get; set; }
    }

    public class InitiateDiamondPackPurchaseResult
    {
        public bool Succeeded { get; set; }
        public long? PurchaseId { get; set; } 
    }
}
