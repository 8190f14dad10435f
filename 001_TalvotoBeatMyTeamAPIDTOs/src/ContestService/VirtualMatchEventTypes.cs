namespace Talvoto.BeatMyTeam.API.DTOs.ContestService
{
    /// <summary>
    /// # WARNING
    /// This enumeration loses its usefulness when looked at without codes from other sources (DB Tables), appropriate care should be taken when handling this or fixed while treating as VirtualMatchEventTypes
    /// </summary>
    public enum VirtualMatchEventTypes
    {
        /// <summary>
        /// DB Reference : CombinationEventTypes Table
        /// </summary>
        Goal = 5,
        /// <summary>
        /// DB Reference : CombinationEventTypes Table
        /// </summary>
        YellowCard = 6,
        /// <summary>
        /// DB Reference : CombinationEventTypes Table
        /// </summary>
        RedCard = 7,
        /// <summary>
        /// DB Reference : CombinationEventTypes Table
        /// </summary>
        SecondYellowCard = 8,
        /// <summary>
        /// DB Reference : CombinationEventTypes Table
        /// </summary>
        SubstituteIn = 9,
        /// <summary>
        /// DB Reference : CombinationEventTypes Table
        /// </summary>
        SubstituteOut = 10
    }
}
