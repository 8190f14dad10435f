/*
 * Names which pack screen to show; Default is zero and so is the default value.
 */
namespace Talvoto.BeatMyTeam.XF.Models
{
    public enum PackPage
    {
        Default,
        PackInfo,
        StarterPack
    }
}
