/*
 * Holds one inventory card for a contest deck, with optional GP and goal counts and a card type
 * string.
 */
namespace Talvoto.BeatMyTeam.API.DTOs.ContestService
{
    public class ContestDeckDto
    {
        public long InventoryCardId { get; set; }
        public int? GpAmount { get; set; }
        public int? Goals { get; set; }
        public string InventoryCardType { get; set; }
    }
}
