/*
 * Keeps one cached copy of the common settings: Init just calls Refresh, which fetches through
 * GetAsync and overwrites CachedCommonSettings, so the cache stays null until the first fetch
 * completes.
 */
using Talvoto.BeatMyTeam.API.DTOs.CommonSettingsService;
using Talvoto.BeatMyTeam.Services.Interfaces;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Talvoto.BeatMyTeam.XF.Services.CachingServices
{
    /// <summary>
    /// Keeps the common settings that the server sends, read at start-up and on Refresh.
    /// </summary>
    public class CommonSettingsCachingService : ICommonSettingsCachingService
    {
        private readonly ICommonSettingsService _commonSettingsService;

        public CommonSettingsDto CachedCommonSettings { get; set; }

        public List<DivisionLevelMappingsDto> DivisionLevelMappings { get; set; }

        public CommonSettingsCachingService(ICommonSettingsService commonSettingsService)
        {
            _commonSettingsService = commonSettingsService;
        }

        public async Task Init()
        {
            await Refresh();
        }

        public async Task<CommonSettingsDto> Refresh()
        {
            // Whatever the fetch returns, null included, replaces the cache; if GetAsync throws,
            // the assignment is skipped and the earlier value stays.
            CachedCommonSettings = await _commonSettingsService.GetAsync();
            return CachedCommonSettings;
        }
    }
}
