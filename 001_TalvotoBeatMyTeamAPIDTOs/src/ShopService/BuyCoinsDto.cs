/*
 * Pairs a request to buy a coin amount for a user with a status-only result.
 */
namespace Talvoto.BeatMyTeam.API.DTOs.ShopService
{
    public class BuyCoinsDto
    {
        public long UserId { get; set; }
        public int CoinAmount { get; set; }
    }

    public class BuyCoinsResult
    {
        public BuyCoinsStatus Status { get; set; } 
    }
}
