/*
 * Counts how many copies of one booster an inventory holds.
 */
namespace Talvoto.BeatMyTeam.API.DTOs.Shared
{
    public class InventoryBoosterDto
    {
        public long Id { get; set; }
        public BoosterDto Booster { get; set; }
        public int Copies { get; set; }
    }
}
