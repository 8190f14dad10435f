/*
 * Returns the GameDayDto sequence for one game week id, asynchronously.
 */
using Talvoto.BeatMyTeam.API.DTOs.Shared;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Talvoto.BeatMyTeam.Services.Interfaces
{
    public interface IGameDaysService
    {
        Task<IEnumerable<GameDayDto>> Get(long gameWeekId);
    }
}
