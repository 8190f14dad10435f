/*
 * Payload of MissionChanged. State uses the API's MissionStates type through the sd alias.
 */
using sd = Talvoto.BeatMyTeam.API.DTOs.MissionService;
namespace Talvoto.BeatMyTeam.XF.SignalR.Models
{
    public class MissionChangedInfo
    {
        public long UserMissionId { get; set; }
        public sd.MissionStates State { get; set; }
        public int Progress { get; set; }
    }
}
