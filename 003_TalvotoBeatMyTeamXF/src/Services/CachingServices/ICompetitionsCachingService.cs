using Talvoto.BeatMyTeam.API.DTOs.Shared;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Talvoto.BeatMyTeam.XF.Services.CachingServices
{
    /// <summary>
    /// Represents the competitions caching service abstraction.
    /// </summary>
    public interface ICompetitionsCachingService
    {
        /// <summary>
        /// Shows whether Init has run; callers can also set it.
        /// </summary>
        bool Initialized { get; set; }
        Task Init();

        /// <summary>
        /// Gets a <see cref="CompetitionDto"/>.
        /// </summary>
        /// <param name="id">A competition id.</param>
        /// <returns><see cref="CompetitionDto"/></returns>
        CompetitionDto Get(long id);

        /// <summary>
        /// Gets a collection of <see cref="CompetitionDto"/> cached.
        /// </summary>
        /// <returns>A collection of <see cref="CompetitionDto"/>.</returns>
        IEnumerable<CompetitionDto> Get();
    }
}
