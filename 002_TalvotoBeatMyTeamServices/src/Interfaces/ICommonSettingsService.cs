/*
 * Exposes one parameterless asynchronous read that yields a CommonSettingsDto.
 */
using Talvoto.BeatMyTeam.API.DTOs.CommonSettingsService;
using System.Threading.Tasks;

namespace Talvoto.BeatMyTeam.Services.Interfaces
{
    public interface ICommonSettingsService
    {
        Task<CommonSettingsDto> GetAsync();
    }
}
