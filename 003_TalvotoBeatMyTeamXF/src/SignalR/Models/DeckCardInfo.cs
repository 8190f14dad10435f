/*
 * Deserialized from "DeckCardInfoChanged" and sent as GoalAdded. Every field is a long, keyed by
 * contest deck, match, combination and contest.
 */
namespace Talvoto.BeatMyTeam.XF.SignalR.Models
{
    public class DeckCardInfo
    {
        public long ContestDeckId { get; set; }
        public long Goals { get; set; }
        public long Number { get; set; }
        public long GPs { get; set; }
        public long MatchId { get; set; }
        public long CombinationId { get; set; }
        public long ContestId { get; set; }
    }

}
