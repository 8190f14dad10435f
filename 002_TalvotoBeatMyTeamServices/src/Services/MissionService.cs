/*
 * Talks to the missions REST service to list a user's active missions, read the skip allowance,
 * and skip or claim a mission. Skip and claim are both bodiless PUTs that set a user mission to a
 * state number given in the path.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Talvoto.BeatMyTeam.API.DTOs.MissionService;
using Talvoto.BeatMyTeam.Services.Interfaces;

namespace Talvoto.BeatMyTeam.Services.Services
{
    public class MissionService : ServiceBase, IMissionService
    {
        public MissionService(ServiceConfiguration serviceConfig, INetworkService networkService) : base(serviceConfig, networkService)
        {
        }

        public async Task<IEnumerable<MissionDto>> GetActiveMissions(MissionDesiredStateRequirementsDto requirements)
        {
            // The user id comes from the requirements object, and that same object is posted as
            // the body, so the path and the body share one UserId.
            var requestUri = new System.Uri(string.Format(_serviceConfig.RestMissionsUrl, $"mission/user/{requirements.UserId}"));            
            return await PostAsync<IEnumerable<MissionDto>>(requestUri, requirements);
        } 

        public async Task<bool> SkipMission(long userId, long userMissionId)
        {
            var requestUri = new System.Uri(string.Format(_serviceConfig.RestMissionsUrl, $"mission/user/{userId}/missions/{userMissionId}/state/3"));
            return await PutAsync(requestUri, null);
        }

        public async Task<int> SkipAllowance(long userId)
        {
            var requestUri = new System.Uri(string.Format(_serviceConfig.RestMissionsUrl, $"mission/skipallowance/user/{userId}"));
            return await GetAsync<int>(requestUri);
        }

        public async  Task<bool> ClaimMission(long userId, long userMissionId)
        {
            // Identical to SkipMission except for the final state segment: 4 here, 3 there.
            var requestUri = new System.Uri(string.Format(_serviceConfig.RestMissionsUrl, $"mission/user/{userId}/missions/{userMissionId}/state/4"));
            return await PutAsync(requestUri, null);
        }
    }
}
