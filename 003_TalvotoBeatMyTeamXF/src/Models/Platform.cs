/*
 * Numbers start at 1, so default(Platform), which is zero, matches neither member.
 */
namespace Talvoto.BeatMyTeam.XF.Models
{
    public enum Platform
    {
        iOS = 1,
        Android = 2
    }
}
