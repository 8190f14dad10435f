/*
 * Pairs a request to buy a coin pack for a user through a numeric provider type with a result that
 * carries only a status.
 */
using Talvoto.BeatMyTeam.API.DTOs.Shared;

namespace Talvoto.BeatMyTeam.API.DTOs.ShopService
{
    public class BuyCoinPackDto
    {
        public long UserId { get; set; }
        public long CoinPackId { get; set; }
        public long ProviderTypeId { get; set; }
    }

    public class BuyCoinPackResult
    {
        public BuyCoinPackStatus Status { get; set; }
    }
}
