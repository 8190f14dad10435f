/*
 * Fetches the game days of one game week from the core REST service, using the configured URL
 * templates and the list helper that ServiceBase provides.
 */
using Talvoto.BeatMyTeam.API.DTOs.Shared;
using Talvoto.BeatMyTeam.Services.Interfaces;
using Talvoto.BeatMyTeam.Services.Services;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Talvoto.BeatMyTeam.Services
{
    public class GameDaysService : ServiceBase, IGameDaysService
    {
        #region Constructers

        public GameDaysService(ServiceConfiguration serviceConfig, INetworkService networkService)
            : base(serviceConfig, networkService)
        {
        }

        #endregion Constructers

        public async Task<IEnumerable<GameDayDto>> Get(long gameWeekId)
        {
            // The relative path fills the placeholder in the RestCoreUrl format string. For
            // example, week 7 gives GameDays/GameWeek/7.
            var url = new Uri(string.Format(_serviceConfig.RestCoreUrl, $"GameDays/GameWeek/{gameWeekId}"));
            return await GetListAsync<GameDayDto>(url);
        }
    }
}
