/*
 * Represents a pack held in a user's inventory with an optional unlock date, unlock currency and
 * unlock price.
 */
using System;

namespace Talvoto.BeatMyTeam.API.DTOs.CoreService
{
    public class InventoryPackDto
    {
        public long Id { get; set; }
        public PackDto Pack { get; set; }
        public DateTime? UnlockDate { get; set; }
        public PackUnlockCurrency? UnlockCurrency { get; set; }
        public double? UnlockPrice { get; set; }
        /// <summary>
        /// Locked only while UnlockDate is set and still after DateTime.UtcNow, so it is recomputed
        /// on each read and expects a UTC date; null means unlocked.
        /// </summary>
        public bool IsLocked => UnlockDate.HasValue ? UnlockDate > DateTime.UtcNow : false;
    }
}
