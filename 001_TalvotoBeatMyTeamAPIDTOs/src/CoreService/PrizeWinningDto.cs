/*
 * PrizeWinningDto carries a prize type, amount and free-form data string, while
 * PrizeWinningResultDto wraps a type-and-amount model with a pack id and quantity.
 */
namespace Talvoto.BeatMyTeam.API.DTOs.CoreService
{
    public class PrizeWinningDto
    {
        public PrizeType PrizeType { get; set; }
        public int Amount { get; set; }
        public string PrizeData { get; set; }
    }

    public class PrizeWinningResultDto
    {
        public long PackId { get; set; }
        public PrizeTypeModel PrizeType { get; set; }
        public int Quantity { get; set; }
    }

    public class PrizeTypeModel
    {
        public PrizeType PrizeType { get; set; }
        public int Amount { get; set; }
    }
}
