/*
 * Payload of UpdateContestStatus, pairing an id with a parsed contest status.
 */
using Talvoto.BeatMyTeam.XF.Enums;

namespace Talvoto.BeatMyTeam.XF.SignalR.Models
{
    public class ContestStatusInfo
    {
        public long CombinationId { get; set; }
        public ContestStatuses ContestStatus { get; set; }
    }
}
