/*
 * Collects a contest type's boolean rules: lineup and booster edits, winning all medals, how goals
 * and GP count toward leaderboards, remaining-time display, friends, anytime start and virtual
 * play.
 */
namespace Talvoto.BeatMyTeam.API.DTOs.Shared
{
    public class ContestTypeRulesDto
    {
        public bool CanEditLineup { get; set; }
        public bool CanAddBoosters { get; set; }
        public bool CanWinAllMedals { get; set; }
        public bool CountGoalsTowardsLb { get; set; }
        public bool CountGoalsAsVirtual { get; set; }
        public bool CountGpTowardsLb { get; set; }
        public bool ShowRemainingTime { get; set; }
        public bool CompeteWithFriends { get; set; }
        public bool CanBeStartedAnytime { get; set; }
        public bool IsVirtual { get; set; }
    }
}
