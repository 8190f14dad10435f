/*
 * Names ten SignalR hub kinds in camel case, so ToString yields strings such as matchHub exactly
 * as written.
 */
namespace Talvoto.BeatMyTeam.XF.SignalR
{
    public enum HubTypes
    {
        matchHub,
        deckCardHub,
        contestHub,
        combinationHub,
        userHub,
        leaderboardHub,
        bellHub,
        promotionHub,
        missionHub,
        friendsHub
    }
}
