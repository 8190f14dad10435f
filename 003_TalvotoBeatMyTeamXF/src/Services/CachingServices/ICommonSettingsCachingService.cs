using Talvoto.BeatMyTeam.API.DTOs.CommonSettingsService;
using System.Collections.Generic;
using System.Threading.Tasks;
using static Talvoto.BeatMyTeam.API.DTOs.CommonSettingsService.CommonSettingsDto;

namespace Talvoto.BeatMyTeam.XF.Services.CachingServices
{
    /// <summary>
    /// Represents the common settings caching service abstraction.
    /// </summary>
    public interface ICommonSettingsCachingService
    {
        /// <summary>
        /// Gets or sets the cached common settings.
        /// </summary>
        CommonSettingsDto CachedCommonSettings { get; set; }

        /// <summary>
        /// Gets or sets the cached division level mappings.
        /// </summary>
        List<DivisionLevelMappingsDto> DivisionLevelMappings { get; set; }

        /// <summary>
        /// Loads the settings before the cached properties are read.
        /// </summary>
        Task Init();

        /// <summary>
        /// Refreshes the common settings.
        /// </summary>
        /// <returns><see cref="CommonSettingsDto"/></returns>
        Task<CommonSettingsDto> Refresh();
    }
}
