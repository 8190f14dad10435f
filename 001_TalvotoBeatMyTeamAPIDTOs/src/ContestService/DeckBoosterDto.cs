/*
 * Pairs a deck booster id with its inventory booster and optional points.
 */
using Talvoto.BeatMyTeam.API.DTOs.Shared;

namespace Talvoto.BeatMyTeam.API.DTOs.ContestService
{
    public class DeckBoosterDto
    {
        public long Id { get; set; }

        //Inventory booster
        public InventoryBoosterDto InventoryBooster { get; set; }

        //Deck Booster Points
        public int? Points { get; set; }
    }
}
