/*
 * Holds optional division level and division ids, either of which may be null.
 */
namespace Talvoto.BeatMyTeam.XF.SignalR.Models
{
    public class PromotionEvent
    {
        public long? DivisionLevelId { get; set; }
        public long? DivisionId { get; set; }
    }
}
