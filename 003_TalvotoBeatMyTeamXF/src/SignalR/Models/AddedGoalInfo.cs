/*
 * Carries goal totals and goal points for one deck card, with nullable coach card values, tagged
 * by match and combination.
 */
namespace Talvoto.BeatMyTeam.XF.SignalR.Models
{
    public class AddedGoalInfo
    {
        public long DeckCardId { get; set; }
        public int DeckCardGoals { get; set; }
        public int DeckCardGoalPoints { get; set; }
        public long? CoachDeckCardId { get; set; }
        public int? CoachDeckCardGoalPoints { get; set; }
        public long MatchId { get; set; }
        public long CombinationId { get; set; }
    }
}
