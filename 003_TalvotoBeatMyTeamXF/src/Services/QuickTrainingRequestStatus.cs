/*
 * Declares request states in the order New, Started, Ended; New is zero and the default.
 */
namespace Talvoto.BeatMyTeam.XF.Services
{
    public enum QuickTrainingRequestStatus
    {
        New,
        Started,
        Ended
    }
}
