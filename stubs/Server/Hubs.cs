// Stand-in for the game's server: its SignalR hubs at /hubs/{name} and the messages it sends when
// its state changes. Payloads use SignalR's default JSON (camelCase names, enums as numbers).
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.DependencyInjection;

namespace Talvoto.BeatMyTeam.Server
{
    /// <summary>
    /// Every hub lets a connection join a group (a combination or contest id); a connection that
    /// comes with ?hubUserId= is put in that user's group.
    /// </summary>
    public abstract class GameHub : Hub
    {
        public Task JoinGroup(string groupName) => Groups.AddToGroupAsync(Context.ConnectionId, groupName);

        public override async Task OnConnectedAsync()
        {
            // A reconnecting app appends the query again (?hubUserId=1?hubUserId=1): the leading
            // digits are the id.
            var value = Context.GetHttpContext()?.Request.Query["hubUserId"].ToString() ?? "";
            var digits = new string(value.TakeWhile(char.IsDigit).ToArray());
            if (long.TryParse(digits, out var userId))
                await Groups.AddToGroupAsync(Context.ConnectionId, HubMessages.UserGroup(userId));
            await base.OnConnectedAsync();
        }
    }

    public class UserHub : GameHub { }
    public class FriendsHub : GameHub { }
    public class MissionHub : GameHub { }
    public class MatchHub : GameHub { }
    public class ContestHub : GameHub { }
    public class DeckCardHub : GameHub { }
    public class BellHub : GameHub { }
    public class CombinationHub : GameHub { }
    public class LeaderboardHub : GameHub { }

    /// <summary>matchHub MatchEventAdded payload.</summary>
    public class MatchEvent
    {
        public long Id { get; set; }
        public long MatchId { get; set; }
        public long TeamId { get; set; }
        public long PersonId { get; set; }
        public string Name { get; set; }
        public int? Minute { get; set; }
        public int? MinuteExtra { get; set; }
        /// <summary>Goal = 5, YellowCard = 6, RedCard = 7, SecondYellowCard = 8, SubstituteIn = 9, SubstituteOut = 10.</summary>
        public int MatchEventType { get; set; }
        public string MatchEventTypeString { get; set; }
    }

    /// <summary>matchHub MatchInfoChanged payload (lower-case names as the app's model has them).</summary>
    public class MatchState
    {
        public long matchId { get; set; }
        public long? optaId { get; set; }
        public long homeTeamScore { get; set; }
        public long awayTeamScore { get; set; }
        public string minute { get; set; }
        /// <summary>FirstHalf = 1, HalfTime = 2, SecondHalf = 3, … FullTime = 8.</summary>
        public int matchPeriodId { get; set; }
        public long homeTeamId { get; set; }
        public long awayTeamId { get; set; }
    }

    /// <summary>deckCardHub DeckCardInfoChanged payload.</summary>
    public class DeckCardInfo
    {
        public long ContestDeckId { get; set; }
        public long Goals { get; set; }
        public long Number { get; set; }
        public long GPs { get; set; }
        public long MatchId { get; set; }
        public long CombinationId { get; set; }
        public long ContestId { get; set; }
    }

    /// <summary>
    /// Sends the hub messages; sends are not awaited, so callers may hold the state lock.
    /// </summary>
    public class HubMessages
    {
        private readonly IServiceProvider _services;

        public HubMessages(IServiceProvider services) => _services = services;

        public static string UserGroup(long userId) => "user:" + userId;

        public static void Map(WebApplication app)
        {
            app.MapHub<UserHub>("/hubs/userHub");
            app.MapHub<FriendsHub>("/hubs/friendsHub");
            app.MapHub<MissionHub>("/hubs/missionHub");
            app.MapHub<MatchHub>("/hubs/matchHub");
            app.MapHub<ContestHub>("/hubs/contestHub");
            app.MapHub<DeckCardHub>("/hubs/deckCardHub");
            app.MapHub<BellHub>("/hubs/bellHub");
            app.MapHub<CombinationHub>("/hubs/combinationHub");
            app.MapHub<LeaderboardHub>("/hubs/leaderboardHub");
        }

        private void Send<THub>(string group, string method, params object[] args) where THub : Hub
        {
            var clients = _services.GetRequiredService<IHubContext<THub>>().Clients.Group(group);
            _ = clients.SendCoreAsync(method, args);
        }

        public void GoldOrDiamondsChanged(long userId) => Send<UserHub>(UserGroup(userId), "GoldOrDiamondsChanged");

        public void NotificationsChanged(long userId, int newCount)
        {
            Send<UserHub>(UserGroup(userId), "NotificationsChanged");
            Send<BellHub>(UserGroup(userId), "NotificationReceived", newCount);
        }

        public void FollowedUser(long followedUserId, long byUserId) => Send<FriendsHub>(UserGroup(followedUserId), "FollowedUser", byUserId);
        public void UnFollowedUser(long unfollowedUserId, long byUserId) => Send<FriendsHub>(UserGroup(unfollowedUserId), "UnFollowedUser", byUserId);

        public void MissionChanged(long userId, long userMissionId, int progress, int state) =>
            Send<MissionHub>(UserGroup(userId), "MissionChanged", userMissionId, progress, state);

        public void MatchEventAdded(long combinationId, MatchEvent matchEvent) => Send<MatchHub>(combinationId.ToString(), "MatchEventAdded", matchEvent);
        public void MatchInfoChanged(long combinationId, MatchState state) => Send<MatchHub>(combinationId.ToString(), "MatchInfoChanged", state);

        /// <summary>contestHub StatusChanged("Started"/"Ended") to the contest's group; the app reads the id as the combination's.</summary>
        public void StatusChanged(long contestId, long combinationId, string status)
        {
            Send<ContestHub>(contestId.ToString(), "StatusChanged", combinationId, status);
            Send<CombinationHub>(combinationId.ToString(), "StatusChanged", combinationId, status);
        }

        public void LeaderboardUpdated(long contestId) => Send<ContestHub>(contestId.ToString(), "LeaderboardUpdated", contestId.ToString());
        public void DeckCardInfoChanged(long contestId, DeckCardInfo info) => Send<DeckCardHub>(contestId.ToString(), "DeckCardInfoChanged", info);
        public void ContestScoreChanged(long userId, long totalContestGp) => Send<LeaderboardHub>(UserGroup(userId), "ContestScoreChanged", userId, totalContestGp);
    }
}
