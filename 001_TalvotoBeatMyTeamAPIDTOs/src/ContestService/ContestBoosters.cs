/*
 * Describes one booster attached to a contest deck card: its ids, its type as an id and as a
 * string, automatic and active flags, and an optional winning value.
 */
namespace Talvoto.BeatMyTeam.API.DTOs.ContestService
{
    public class ContestBoosters
    {
        public long CardDeckId { get; set; }
        public bool Automatic { get; set; }
        public bool Active { get; set; }
        public long InventoryCardId { get; set; }
        public long BoosterId { get; set; }
        public long BoosterTypeId { get; set; }
        public string BoosterType { get; set; }
        public long? Winning { get; set; }
    }
}
