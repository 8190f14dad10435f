/*
 * Fetches game-week data from the core API: GetThisWeek and GetNextWeek each send a GET to a fixed
 * path under RestCoreUrl and turn the response into a GameWeekDto, with no arguments or state
 * involved.
 */
using Talvoto.BeatMyTeam.API.DTOs.Shared;
using Talvoto.BeatMyTeam.Services.Interfaces;
using System;
using System.Threading.Tasks;


namespace Talvoto.BeatMyTeam.Services.Services
{
    public class WeekService : ServiceBase, IWeekService
    {
        public WeekService(ServiceConfiguration serviceConfig, INetworkService networkService) : base(serviceConfig, networkService)
        {
        }

        public async Task<GameWeekDto> GetThisWeek()
        {
            return await GetAsync<GameWeekDto>(new Uri(string.Format(_serviceConfig.RestCoreUrl, $"GameWeeks/This")));
        }

        public async Task<GameWeekDto> GetNextWeek()
        {
            return await GetAsync<GameWeekDto>(new Uri(string.Format(_serviceConfig.RestCoreUrl, $"GameWeeks/Next")));
        }
    }
}
