/*
 * One prize in a contest's winnings: medal type, prize type id and name, and amount.
 */
namespace Talvoto.BeatMyTeam.API.DTOs.ContestService
{
    public class ContestWinningsInfo
    {
        public long MedalTypeId { get; set; }
        public long PrizeTypeId { get; set; }
        public string PrizeType { get; set; }
        public int Amount { get; set; }
    }
}
