/*
 * Lists active missions from a requirements DTO. Per user, it skips or claims a user mission by
 * id, returning a bool, or reads an int skip allowance.
 */
using Talvoto.BeatMyTeam.API.DTOs.MissionService;
using Talvoto.BeatMyTeam.API.DTOs.Shared;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Talvoto.BeatMyTeam.Services.Interfaces
{
    public interface IMissionService
    {
        Task<IEnumerable<MissionDto>> GetActiveMissions(MissionDesiredStateRequirementsDto requirements);
        Task<bool> SkipMission(long userId, long userMissionId);
        Task<int> SkipAllowance(long userId);
        Task<bool> ClaimMission(long userId, long userMissionId);
    }
}
