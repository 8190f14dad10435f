namespace Talvoto.BeatMyTeam.XF.SignalR.Models
{
    /// <summary>
    /// Represents the MatchEvent DTO enum type.
    /// </summary>
    public enum MatchEventTypes
    {
        /// <summary>
        /// Values start at 5 and must match the server's numbering.
        /// </summary>
        Goal = 5,
        YellowCard = 6,
        RedCard = 7,
        SecondYellowCard = 8,
        SubstituteIn = 9,
        SubstituteOut = 10
    }
}
