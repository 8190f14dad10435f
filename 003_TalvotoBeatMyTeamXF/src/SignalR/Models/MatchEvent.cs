/*
 * Deserialized from "MatchEventAdded". Minute and MinuteExtra are nullable, and the event type
 * comes both as a MatchEventTypes value and as a string.
 */
namespace Talvoto.BeatMyTeam.XF.SignalR.Models
{
    public class MatchEvent
    {
        public long Id { get; set; }
        public long MatchId { get; set; }
        public long TeamId { get; set; }
        public long PersonId { get; set; }
        public string Name { get; set; }
        public int? Minute { get; set; }
        public int? MinuteExtra { get; set; }
        public MatchEventTypes MatchEventType { get; set; }
        public string MatchEventTypeString { get; set; }
    }
}
