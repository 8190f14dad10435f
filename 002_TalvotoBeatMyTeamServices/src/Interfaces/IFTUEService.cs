/*
 * Reads and updates a per-user FtueStatus and lists favourite competitions. The update takes only
 * the user id, so no target status is passed in.
 */
using Talvoto.BeatMyTeam.API.DTOs.Enums;
using Talvoto.BeatMyTeam.API.DTOs.Shared;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Talvoto.BeatMyTeam.Services.Interfaces
{
    public interface IFTUEService
    {
        Task<FtueStatus> GetFtueContestTooltipStatus(long userId);
        Task<FtueStatus> UpateFtueContestTooltipStatus(long userId);
        Task<IEnumerable<CompetitionDto>> GetFavCompetitions();
    }
}
