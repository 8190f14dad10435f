/*
 * Lists a collectible's states, with Available at 0 as the default value.
 */
namespace Talvoto.BeatMyTeam.API.DTOs.CollectiblesService
{
    public enum CollectibleStatus
    {
        Available = 0,
        Reserved = 1,
        Claimed = 2,
        Completed = 3,
        Creating = 4,
        MintedInAssetFolder = 5,
        Collected = 6
    }
}
