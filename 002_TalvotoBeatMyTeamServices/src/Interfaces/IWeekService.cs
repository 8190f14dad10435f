/*
 * Returns the current and next GameWeekDto, both asynchronous and parameterless.
 */
using Talvoto.BeatMyTeam.API.DTOs.Shared;
using System.Threading.Tasks;

namespace Talvoto.BeatMyTeam.Services.Interfaces
{
    public interface IWeekService
    {
        Task<GameWeekDto> GetThisWeek();
        Task<GameWeekDto> GetNextWeek();
    }
}
