/*
 * Pairs a request to set a user's favourite competition by id with a result that carries only a
 * status.
 */
namespace Talvoto.BeatMyTeam.API.DTOs.CoreService
{
    public class ChangeFavoriteCompetitionDto
    {
        public long UserId { get; set; }
        public long FavoriteCompetitionId { get; set; }
    }

    public class ChangeFavoriteCompetitionResult
    {
        public ChangeFavoriteCompetitionStatus Status { get; set; }
    }
}
