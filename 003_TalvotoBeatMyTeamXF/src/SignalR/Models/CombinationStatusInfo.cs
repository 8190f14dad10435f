/*
 * Payload of UpdateCombinationStatus: a combination id and its parsed status.
 */
using Talvoto.BeatMyTeam.XF.Enums;

namespace Talvoto.BeatMyTeam.XF.SignalR.Models
{
    class CombinationStatusInfo
    {
        public long CombinationId { get; set; }
        public CombinationStatuses CombinationStatus { get; set; }
    }
}
