// Stand-in for the game's server: the routes under /leaderboardsapi. Boards are ranked from the
// users' totals (goal points, goals, medals) or, for a contest, from its entries.
using Microsoft.AspNetCore.Builder;
using Talvoto.BeatMyTeam.API.DTOs.Enums;
using Talvoto.BeatMyTeam.API.DTOs.LeaderboardService;
using Talvoto.BeatMyTeam.API.DTOs.LeaderboardService.Enums;

namespace Talvoto.BeatMyTeam.Server.Routes
{
    public static class LeaderboardsApi
    {
        public static void Map(WebApplication app, State s)
        {
            var g = app.MapGroup("/leaderboardsapi");

            g.MapGet("Leaderboard", (int leaderboardType, long id, int? pageSize, long? userId) =>
            {
                lock (s.Sync)
                    return Api.Json(Board(s, Enum.GetName(typeof(LeaderboardUpdateType), leaderboardType), id, pageSize ?? 30, userId ?? 0));
            });
            // The type comes by name here; the reply holds the user's own row.
            g.MapGet("Leaderboard/UserRank", (string leaderboardType, long id, long userId) =>
            {
                lock (s.Sync)
                {
                    var board = Board(s, leaderboardType, id, int.MaxValue, userId);
                    board.LeaderboardEntry = board.LeaderboardEntry.Where(e => e.UserId == userId).ToList();
                    return Api.Json(board);
                }
            });
            g.MapGet("leaderboard/hof/user/{userId:long}", (long userId) => CoreApi.WithUser(s, userId, u => Api.Json(u.LeagueLevel == LeagueLevel.HallOfFame)));
        }

        /// <summary>
        /// The board a type names (by its name in 001's LeaderboardUpdateType): a contest's, a
        /// combination's, friends', a division's, goals, medals, the hall of fame, or all users by
        /// goal points. The first pageSize rows, and the user's own row if it falls below them.
        /// </summary>
        public static LeaderboardDto Board(State s, string type, long id, int pageSize, long userId)
        {
            var user = s.User(userId);
            var friends = s.Follows.Where(f => f.UserId == userId).Select(f => f.FollowedUserId).Append(userId).ToHashSet();
            List<LeaderboardEntryDto> rows;
            switch (type)
            {
                case "Contest":
                case "ContestLeaderboard":
                case "ContestLow":
                case "Combination":
                case "SocialLow":
                    var c = type == "Combination" || type == "SocialLow"
                        ? s.Combination(id)
                        : s.Combinations.Values.FirstOrDefault(x => x.ContestId == id);
                    rows = c == null ? new List<LeaderboardEntryDto>() : s.ContestBoard(c)
                        .Where(e => type != "SocialLow" || friends.Contains(e.UserId))
                        .Select(e => Row(s, s.Users[e.UserId], e.Value, e.Goals, userId)).ToList();
                    return Ranked(new LeaderboardDto { LeaderboardId = id, CombinationId = c?.Id }, rows, pageSize, userId);
                case "Friends":
                case "LifeTimeFriends":
                    rows = Rows(s, s.Users.Values.Where(u => friends.Contains(u.Id)), u => u.GPs, userId);
                    break;
                case "Division":
                case "TopLeaders":
                    var division = id != 0 ? id : user?.DivisionId ?? 0;
                    rows = Rows(s, s.Users.Values.Where(u => u.DivisionId == division), u => u.GPs, userId);
                    break;
                case "WeeklyTopScorer":
                case "WeeklyGoals":
                case "TopScorers":
                    rows = Rows(s, s.Users.Values, u => u.Goals, userId);
                    break;
                case "WeeklyMedals":
                    rows = Rows(s, s.Users.Values, u => s.Medals(u), userId);
                    break;
                case "HallOfFame":
                    rows = Rows(s, s.Users.Values.Where(u => u.LeagueLevel == LeagueLevel.HallOfFame), u => u.GPs, userId);
                    break;
                default:
                    rows = Rows(s, s.Users.Values, u => u.GPs, userId);
                    break;
            }
            return Ranked(new LeaderboardDto { LeaderboardId = id }, rows, pageSize, userId);
        }

        private static List<LeaderboardEntryDto> Rows(State s, IEnumerable<User> users, Func<User, int> value, long userId) =>
            users.Select(u => Row(s, u, value(u), u.Goals, userId)).OrderByDescending(r => r.Value).ThenByDescending(r => r.Goals).ThenBy(r => r.UserId).ToList();

        private static LeaderboardEntryDto Row(State s, User u, int value, int goals, long userId) => new LeaderboardEntryDto
        {
            Value = value, Goals = goals, UserId = u.Id, CurrentUser = u.Id == userId, UserName = u.Name, ImageUrl = u.ImageUrl,
            GoldMedals = u.GoldMedals, SilverMedals = u.SilverMedals, BronzeMedals = u.BronzeMedals, SumMedals = s.Medals(u),
            Month = DateTime.UtcNow.Month, Movement = RankMovement.NoChange
        };

        private static LeaderboardDto Ranked(LeaderboardDto board, List<LeaderboardEntryDto> rows, int pageSize, long userId)
        {
            for (var i = 0; i < rows.Count; i++)
                rows[i].Rank = i + 1;
            board.LeaderboardEntry = rows.Take(pageSize).Concat(rows.Skip(pageSize).Where(r => r.UserId == userId)).ToList();
            return board;
        }
    }
}
