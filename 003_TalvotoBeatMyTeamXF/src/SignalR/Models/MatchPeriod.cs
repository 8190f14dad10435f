namespace Talvoto.BeatMyTeam.XF.SignalR.Models
{
    /// <summary>
    /// Represents the MatchEvent DTO enum period.
    /// </summary>
    public enum MatchPeriod
    {
        /// <summary>
        /// Numbers must match the server; Unknown is 9, not zero.
        /// </summary>
        FirstHalf = 1,
        HalfTime = 2,
        SecondHalf = 3,
        ExtraTimeFirstHalf = 4,
        ExtraTimeBreak = 5,
        ExtraTimeSecondHalf = 6,
        PenaltyShootout = 7,
        /// <summary>
        /// FullTime comes after PenaltyShootout, so the numbers sort in match order.
        /// </summary>
        FullTime = 8,
        Unknown = 9
    }
}
