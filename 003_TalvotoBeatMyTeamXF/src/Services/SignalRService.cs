/*
 * Connects the app's SignalR hubs in groups: user-scoped hubs keyed by the current profile's user
 * id, match hubs keyed by combination ids, and contest plus deck card hubs keyed by contest ids.
 * The hubs come in through the constructor and are kept for the service's lifetime. Each group
 * starts all of its connects together and awaits them with Task.WhenAll. A caller's await
 * therefore finishes only after every connect in the group has finished, and a failing connect
 * surfaces as the awaited exception.
 */
using Talvoto.BeatMyTeam.XF.Services;
using Talvoto.BeatMyTeam.XF.SignalR;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Talvoto.BeatMyTeam.XF.Services
{
    public class SignalRService : ISignalRService
    {
        private readonly UserProfileService _userProfileService;
        private readonly UserHub _userHub;
        private readonly FriendsHub _friendsHub;
        private readonly BellHub _bellHub;
        private readonly CombinationHub _combinationHub;
        private readonly ContestHub _contestHub;
        private readonly DeckCardHub _deckCardHub;
        private readonly LeaderBoardHub _leaderBoardHub;
        private readonly MatchHub _matchHub;
        private readonly MissionHub _missionHub;

        public SignalRService(UserProfileService userProfileService, UserHub userHub, FriendsHub friendsHub, BellHub bellHub, CombinationHub combinationHub, ContestHub contestHub, DeckCardHub deckCardHub, LeaderBoardHub leaderBoardHub, MatchHub matchHub, MissionHub missionHub)
        {
            _userProfileService = userProfileService;
            _userHub = userHub;
            _friendsHub = friendsHub;
            _bellHub = bellHub;
            _combinationHub = combinationHub;
            _contestHub = contestHub;
            _deckCardHub = deckCardHub;
            _leaderBoardHub = leaderBoardHub;
            _matchHub = matchHub;
            _missionHub = missionHub;
        }

        /// <summary>
        /// Needs a saved profile, because CurrentProfile is read for each of the three connects.
        /// Its first read may block on secure storage.
        /// </summary>
        public async Task SetUserBasedConnections()
        {
            await Task.WhenAll(new List<Task> {
                _userHub.Connect(_userProfileService.CurrentProfile.UserId),
                _friendsHub.Connect(_userProfileService.CurrentProfile.UserId),
                _missionHub.Connect(_userProfileService.CurrentProfile.UserId)
            });
        }

        /// <summary>
        /// Either list may be null and is then skipped. Example: combinations {5, 6} and contests
        /// {9} give three StartConnection tasks and four hub connects: match 5, match 6, contest 9
        /// and deck card 9.
        /// </summary>
        public async Task SetCombinationBasedConnections(IList<long> combinationIds, IList<long> contestIds)
        {
            List<Task> connectionTasks = new List<Task>();

            if (combinationIds != null)
            {
                foreach (long combinationId in combinationIds)
                {
                    connectionTasks.Add(StartConnection(combinationId));
                }
            }

            if(contestIds != null)
            {
                foreach (long contestId in contestIds)
                {
                    connectionTasks.Add(StartConnection(null, contestId));
                }
            }

            if (connectionTasks.Any())
            {
                await Task.WhenAll(connectionTasks);
            }
        }

        /// <summary>
        /// Both ids are optional. With both null the list stays empty and Task.WhenAll on it
        /// completes at once. A contest id drives two hubs with the same value.
        /// </summary>
        public async Task StartConnection(long? combinationId, long? contestId = null)
        {
            List<Task> connectionTasks = new List<Task>();
            if (combinationId != null)
            {
                connectionTasks.Add(_matchHub.Connect(combinationId.Value));
            }

            if (contestId != null)
            {
                connectionTasks.Add(_contestHub.Connect(contestId.Value));
                connectionTasks.Add(_deckCardHub.Connect(contestId.Value));
            }

            await Task.WhenAll(connectionTasks);
        }
    }
}
