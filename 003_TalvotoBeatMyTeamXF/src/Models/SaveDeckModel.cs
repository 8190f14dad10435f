/*
 * Request body for saving a deck against a contest request: chosen player and booster cards,
 * auto-picked boosters, optional captain and coach, and the auto-select flag. The lists start out
 * null.
 */
using System.Collections.Generic;

namespace Talvoto.BeatMyTeam.XF.Models
{
    public class SaveDeckModel
    {
        public long ContestRequestId { get; set; }
        public List<long> PlayerCardIds { get; set; }
        public List<long> BoosterCardIds { get; set; }
        public List<long> AutoBoosterCardIds { get; set; }
        public long? CaptainCardId { get; set; }
        public long? CoachCardId { get; set; }
        public bool IsAutoSelect { get; set; }
    }
}
