/*
 * Has two states; NoYetConsumed is zero and therefore the default.
 */
namespace Talvoto.BeatMyTeam.XF.Services
{
    public enum ConsumptionState
    {
        NoYetConsumed,
        Consumed
    }
}
