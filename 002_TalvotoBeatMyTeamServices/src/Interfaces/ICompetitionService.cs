/*
 * A single asynchronous, parameterless query returning a sequence of CompetitionDto values.
 */
using Talvoto.BeatMyTeam.API.DTOs.Shared;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Talvoto.BeatMyTeam.Services.Interfaces
{
    public interface ICompetitionService
    {
        Task<IEnumerable<CompetitionDto>> GetInGameCompetitionsAsync();
    }
}
