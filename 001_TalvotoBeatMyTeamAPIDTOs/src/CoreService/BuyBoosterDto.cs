/*
 * Pairs a booster purchase request, holding user, booster and quantity, with a result that reports
 * only a status; nothing here checks the quantity's range.
 */
namespace Talvoto.BeatMyTeam.API.DTOs.CoreService
{
    public class BuyBoosterDto
    {
        public long UserId { get; set; }
        public long BoosterId { get; set; }
        public int Quantity { get; set; }
    }

    public class BuyBoosterResult
    {
        public BuyBoosterStatus Status { get; set; }
    }
}
