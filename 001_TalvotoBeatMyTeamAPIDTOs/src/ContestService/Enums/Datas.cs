namespace Talvoto.BeatMyTeam.API.DTOs.ContestService.Enums
{
    /// <summary>
    /// Player and Person share 1, so a switch can hold only one of them, and 1 may print as either
    /// name.
    /// </summary>
    public enum InventoryType { Player = 1, Person = 1, Booster = 2 }
    /// <summary>
    /// Production Reference: list of ids is statically defined in VirtualContestStatuses Table
    /// </summary>
    public enum VirtualContestStatuses
    {
        /// <summary>
        /// Cancelled is 4 here but 5 in CombinationStatus.
        /// </summary>
        Scheduled = 1,
        Started = 2,
        Ended = 3,
        Cancelled = 4,
        GameStarted = Started
    }
}
