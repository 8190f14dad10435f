/*
 * Drives the screen for one joined contest: it loads the contest request map, lineup scores,
 * matches and leaderboards, then keeps them current from messages pushed while the screen is
 * subscribed. Non-training contests take the SetContestMap path and follow live match events, card
 * totals and leaderboard pushes. Training contests take the SetVirtualContestMap path and replay
 * or stream virtual events through the quick training processor service. Both paths share Model,
 * whose LeaderBoardList, PersonList and MatchesList are edited in place and then re-ranked, and
 * the CanExecute flag that gates the deck commands while work runs. Subscribe must run before any
 * message can reach the handlers, and Unsubscribe removes them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Talvoto.BeatMyTeam.API.DTOs.CommonSettingsService;
using Talvoto.BeatMyTeam.API.DTOs.ContestService;
using Talvoto.BeatMyTeam.API.DTOs.ContestService.Enums;
using Talvoto.BeatMyTeam.API.DTOs.Enums;
using Talvoto.BeatMyTeam.API.DTOs.LeaderboardService;
using Talvoto.BeatMyTeam.API.DTOs.LeaderboardService.Enums;
using Talvoto.BeatMyTeam.Services.Interfaces;
using Talvoto.BeatMyTeam.XF.BindingModels;
using Talvoto.BeatMyTeam.XF.Events;
using Talvoto.BeatMyTeam.XF.Extensions;
using Talvoto.BeatMyTeam.XF.Helpers;
using Talvoto.BeatMyTeam.XF.Enums;
using Talvoto.BeatMyTeam.XF.Interfaces;
using Talvoto.BeatMyTeam.XF.Models;
using Talvoto.BeatMyTeam.XF.Services;
using Talvoto.BeatMyTeam.XF.Services.CachingServices;
using Talvoto.BeatMyTeam.XF.SignalR.Models;
using Talvoto.BeatMyTeam.XF.Views;
using Settings = Talvoto.BeatMyTeam.XF.Helpers.Settings;
using Talvoto.BeatMyTeam.XF.Views.Components;
using Talvoto.BeatMyTeam.XF.Views.Components.JoinContest;
using Prism.Commands;
using Prism.Events;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Talvoto.BeatMyTeam.XF.ViewModels
{
    internal class JoinContestViewModel : ViewModelBase
    {
        private string[] _lineupSortOrder = Enum.GetNames(typeof(PersonRarity));

        /// <summary>
        /// Stores the injected services and builds the commands. The two deck commands observe
        /// CanExecute, so Prism re-queries them whenever that property raises a change, and they
        /// stay disabled while Refresh, SetDeck or Close hold it at false. _pastEvents starts as an
        /// empty list, so code that filters it before any load sees no events rather than null.
        /// </summary>
        public JoinContestViewModel(IQuickTrainingProcessorService virtualContestProcessorService,
            IEventAggregator eventAggregator,
            BMTNavigationService bMTNavigationService,
            IMatchesService matchesService,
            IContestService contestService,
            ILeaderboardService leaderboardService,
            ILeaderboardHandlingService leaderboardHandlingService,
            IContestRequestMapCachingService crMapCachingService,
            ITelemetryService telemetryService,
            ISignalRService signalRService,
            IJoinAnimationService iJoinAnimationService,
            ICommonSettingsCachingService commonSettingsCachingService)
        {
            Model = new JoinContestBindingModel();
            _pastEvents = new List<VirtualContestEventModel>();
            _telemetryService = telemetryService;
            _matchesService = matchesService;
            _contestService = contestService;
            _eventAggregator = eventAggregator;
            _signalRService = signalRService;
            _leaderboardService = leaderboardService;
            _navigationService = bMTNavigationService;
            _crMapCachingService = crMapCachingService;
            _iJoinAnimationService = iJoinAnimationService;
            _leaderboardHandlingService = leaderboardHandlingService;
            _commonSettingsCachingService = commonSettingsCachingService;
            _virtualContestProcessorService = virtualContestProcessorService;

            CloseTappedCommand = new DelegateCommand(async () => { await Close(); });

            JoinMoreContestCommand = new DelegateCommand(async () => { await JoinMoreContest(); });
            FriendsLeaderboardCommand = new DelegateCommand(async () => { await GetFriendsLeaderboard(); });
            // Only flips a flag on the model to show or hide the winnings panel; no service is
            // called.
            WinningsCommand = new DelegateCommand(() => { Model.WinningIsVisible = !Model.WinningIsVisible; });
            DeckPersonCommand = new DelegateCommand(async () => { await SetDeck(false); })
                .ObservesCanExecute(() => CanExecute);
            DeckBoosterCommand = new DelegateCommand(async () => { await SetDeck(true); })
                .ObservesCanExecute(() => CanExecute);
        }

        /// <summary>
        /// Asks the processor for the Ended events of a training combination for the current user
        /// and, if there are any, replays them through ProcessPastEvents. The result replaces
        /// _pastEvents, which SetGoals later consults to decide whether a goal counts toward the
        /// user's own score. Any failure is sent to telemetry and leaves the screen as it was.
        /// </summary>
        private async Task LoadPastEvents(long combinationId)
        {
            try
            {

                _pastEvents = await _virtualContestProcessorService.Initiate(combinationId,
                    Settings.UserInfo.Id, QuickTrainingRequestStatus.Ended);
                if (_pastEvents.Any())
                {
                    await ProcessPastEvents();
                }
            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(ex);
            }
        }

        /// <summary>
        /// Same flow as LoadPastEvents, but with the caller's request status: New when a training
        /// is first set up and Started when an ongoing one is resumed. Whatever the processor
        /// returns for that status is replayed at once.
        /// </summary>
        private async Task SetQuickTrainingContestProcessor(ContestBindingModel model,
            QuickTrainingRequestStatus trainingRequestStatus)
        {
            try
            {
                _pastEvents = await _virtualContestProcessorService.Initiate(model.CombinationId,
                    Settings.UserInfo.Id, trainingRequestStatus);
                if (_pastEvents.Any())
                {
                    await ProcessPastEvents();
                }
            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(ex);
            }
        }

        /// <summary>
        /// Rebuilds scores from scratch. Every leaderboard row's Goals and Value and every lineup
        /// card's Goal and GoalPoints are zeroed, then the events in _pastEvents are replayed in
        /// list order. Zeroing first keeps a second replay, such as the one triggered when a
        /// contest ends, from counting the same goals twice. Dispatch goes by the runtime type
        /// name, so events of any other type are skipped.
        /// </summary>
        private async Task ProcessPastEvents()
        {
            Model.LeaderBoardList.ForEach(g =>
            {
                g.Goals = 0;
                g.Value = 0;
            });
            Model.PersonList.ForEach(g =>
            {
                g.Goal = 0;
                g.GoalPoints = 0;
            });
            Model.PersonButtonText = string.Empty;
            foreach (var tempPastEvent in _pastEvents)
            {
                switch (tempPastEvent.GetType().Name)
                {
                    case nameof(VirtualContestGoalEvent):
                        // Passing true marks the goal as replayed, which is what lets SetGoals add
                        // the current user's own points locally.
                        await SetGoals((VirtualContestGoalEvent)tempPastEvent, true);
                        break;
                    case nameof(VirtualContestStatusEvent):
                        await VirtualContestStatusEventChanged((VirtualContestStatusEvent)tempPastEvent);
                        break;
                }
            }
        }

        /// <summary>
        /// Handles a streamed virtual goal. The loading overlay is hidden first, then SetGoals is
        /// posted to the main thread, where the bound collections are edited, rather than awaited,
        /// so CanExecute is back to true before the goal has been applied.
        /// </summary>
        private async Task VirtualContestGoalEventAdded(VirtualContestGoalEvent model)
        {
            CanExecute = false;
            MessagingCenter.Send<object, bool>(this, MessagingEvents.SetLoading, false);
            Device.BeginInvokeOnMainThread(async () => { await SetGoals(model); });
            CanExecute = true;
        }

        /// <summary>
        /// Reacts to a virtual contest starting or ending; any other status falls through the
        /// switch and changes nothing.
        /// </summary>
        private async Task VirtualContestStatusEventChanged(VirtualContestStatusEvent model)
        {
            try
            {

                switch (model.ContestStatus)
                {
                    // On start, the first-time flow is marked ended, the client-side start and end
                    // dates replace the contest's dates so the progress timer measures against
                    // them, and every match resets to 0-0 and Ongoing before the timer starts.
                    case VirtualContestStatuses.Started:
                        Settings.UserInfo.FtueStatus = FtueStatus.Ended;
                        Model.PersonButtonText = string.Empty;
                        Model.ContestBindingModel.DateStart = model.ClientSideContestStartDate;
                        Model.ContestBindingModel.DateEnd = model.ClientSideContestEndDate;
                        Model.MatchesList.ForEach(m =>
                        {
                            m.Status = MatchStatus.Ongoing;
                            m.AwayTeamScore = "0";
                            m.HomeTeamScore = "0";
                        });
                        SetVirtualContestTimer();
                        break;
                    case VirtualContestStatuses.Ended:
                        Model.CloseIsVisible = true;
                        Model.ContestBindingModel.CombinationStatus = CombinationStatus.Ended;
                        Model.MatchesList.ForEach(m =>
                        {
                            m.Status = MatchStatus.Completed;
                        });
                        Model.SetWinnings();
                        // Tells the leaderboard handling service that this contest's leaderboard
                        // changed, keyed by the contest id as a string.
                        await _leaderboardHandlingService.ContestLeaderboardUpdated(Model.ContestBindingModel
                            .ContestId.ToString());
                        // If the goals counted on the lineup cards fall behind the goals the
                        // leaderboard holds for the current user, the ended events are fetched and
                        // replayed; ProcessPastEvents zeroes the totals first. Example: cards
                        // summing 2 goals against a leaderboard row with 3 triggers the reload,
                        // while 3 against 3 does not.
                        if (Model.PersonList.Sum(g => g.Goal) < Model.LeaderBoardList
                            .Where(lb => lb.UserId == Settings.UserInfo.Id).FirstOrDefault().Goals)
                        {
                            await LoadPastEvents(Model.ContestBindingModel.CombinationId);
                        }

                        // The won or lost popup is queued on the main thread and not awaited, so
                        // the rest of the ended handling runs before it shows.
                        if (model.IsWon)
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await _navigationService.Navigate(new VirtualContestWon(), PageType.Popup, null);
                            });
                        }
                        else
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await _navigationService.Navigate(new VirtualContestLost(), PageType.Popup, null);
                            });
                        }

                        // Replayed goals can set a minute on their match, so minutes are cleared
                        // and matches marked completed once more after the replay.
                        foreach (var match in Model.MatchesList)
                        {
                            match.Minute = string.Empty;
                            match.Status = MatchStatus.Completed;
                        }

                        // Ending a contest during the first-time flow completes that flow in
                        // settings and tells listeners that the division info changed.
                        if (Model.IsFTUE)
                        {
                            Model.IsFTUE = false;
                            Settings.UserInfo.FtueCompleted = true;
                            MessagingCenter.Send<object>(this, MessagingEvents.DivisionInfoUpdated);
                        }

                        break;
                }
            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(ex);
            }
        }

        /// <summary>
        /// Applies one virtual goal to the matches and the leaderboard. The current user's row is
        /// copied before any change so the copy can replace the row later. For a live goal
        /// (isPastEvent false) that copy keeps its old values, so only other scorers gain points in
        /// this method.
        /// </summary>
        private async Task SetGoals(VirtualContestGoalEvent goalEvent, bool isPastEvent = false)
        {
            try
            {
                var currentPersonLeaderBoardBindingModel = Model.LeaderBoardList
                    .Where(l => l.UserId == Settings.UserInfo.Id)
                    .Select(s => new ContestLeaderboardBindingModel()
                    {
                        BoosterUsed = s.BoosterUsed,
                        Value = s.Value,
                        UserId = s.UserId,
                        Goals = s.Goals,
                        ImageUrl = s.ImageUrl,
                        IsCurrentUser = true,
                        Rank = s.Rank,
                        UserName = s.UserName
                    }).FirstOrDefault();
                if (Model.MatchesList != null)
                {
                    // The match must have the event's id and the scoring team on either side; with
                    // no such match, or no match list, the matches are left alone.
                    var match = Model.MatchesList
                        .FirstOrDefault(m => m.Id == goalEvent.MatchId &&
                                             (m.AwayTeamId == goalEvent.TeamId || m.HomeTeamId == goalEvent.TeamId));
                    if (match != null)
                    {
                        match.Minute = $"{goalEvent.GoalMinute}'";
                        match.HomeTeamScore = goalEvent.HomeTeamScore.ToString();
                        match.AwayTeamScore = goalEvent.AwayTeamScore.ToString();
                        // The scorer's name goes on the home or away side by comparing team ids,
                        // and IsInDeck flags goals by people in the user's lineup.
                        var matchGoalEvent = new MatchDetailBindingModel
                        {
                            VirtualGoalId = goalEvent.VirtualGoalId,
                            Type = goalEvent.VirtualMatchEventType.ToLocalMatchEventType(),
                            Minute = goalEvent.GoalMinute.ToString(),
                            HomeTeamPlayer = match.HomeTeamId == goalEvent.TeamId
                                ? goalEvent.PersonName
                                : string.Empty,
                            AwayTeamPlayer = match.AwayTeamId == goalEvent.TeamId
                                ? goalEvent.PersonName
                                : string.Empty,
                            PlayerId = goalEvent.PersonId,
                            IsInDeck = Model.PersonList
                                           .Where(p => p.PersonId == goalEvent.PersonId).Any(),
                        };
                        // VirtualGoalId dedupes the rows, so replaying events already shown does
                        // not add them twice; new rows go to index 0, so the newest goal is listed
                        // first.
                        if (!match.MatchesDetails.Where(mhd =>
                                mhd.VirtualGoalId == matchGoalEvent.VirtualGoalId).Any())
                        {
                            match.MatchesDetails.Insert(0, matchGoalEvent);
                        }

                        // Goals applied after the combination has ended must not leave a running
                        // minute on their match.
                        if (Model.ContestBindingModel.CombinationStatus == CombinationStatus.Ended)
                        {
                            match.Minute = string.Empty;
                            match.Status = MatchStatus.Completed;
                        }
                    }
                }

                // The user's own points are computed locally only for replayed goals, and only
                // when the current user is listed among the scorers and the event's TempId is
                // present in _pastEvents.
                if (isPastEvent)
                {
                    var contestScorrer =
                        goalEvent.ScorerUsersAndBots.Where(sub => sub.UserOrBotId == Settings.UserInfo.Id)
                            .FirstOrDefault();
                    if (contestScorrer != null && _pastEvents.Where(pe => pe.TempId == goalEvent.TempId).Any())
                    {
                        var contestPerson =
                            Model.PersonList.Where(p => p.PersonId == goalEvent.PersonId)
                                .FirstOrDefault();
                        if (contestPerson != null)
                        {
                            // A captain doubles the scorer's GP: a Gp of 5 gives 5, or 10 when the
                            // card is the captain.
                            var value = contestPerson.Captain
                                ? contestScorrer.Gp * 2
                                : contestScorrer.Gp;
                            var coach =
                                Model.PersonList
                                    .Where(pl => pl.Coach)
                                    .FirstOrDefault();
                            // The coach's Average scales each goal's value and the coach card
                            // takes the difference. Math.Round rounds half to even: Average 1.5 on
                            // value 10 gives 15 - 10 = 5; Average 1.25 on value 2 gives Round(2.5)
                            // = 2, so 0 extra.
                            if (coach != null)
                            {
                                coach.GoalPoints +=
                                    (int)Math.Round(coach.Average * (double)value) - value;
                            }

                            contestPerson.Goal += 1;
                            contestPerson.GoalPoints += value;
                            // The user's row gains the value plus the same coach extra that was
                            // added to the coach card; in the 1.5 example the row gains 15 and one
                            // goal.
                            currentPersonLeaderBoardBindingModel.Value +=
                                coach != null
                                    ? value + ((int)Math.Round(coach.Average * (double)value) - value)
                                    : value;
                            currentPersonLeaderBoardBindingModel.Goals += 1;
                        }
                    }
                }

                // Other users and bots with positive GP on this goal are matched to their rows by
                // id, and each gets a new row with its Gp added and one more goal. The current
                // user is filtered out because that row is built above. Scorers without a row are
                // dropped by the join.
                var updatedLeaderBoardBindingModels = Model.LeaderBoardList
                    .Join(goalEvent.ScorerUsersAndBots.Where(us => us.Gp > 0), lst => lst.UserId,
                        uleaderboard =>
                            uleaderboard.UserOrBotId,
                        (lst, uleaderboard) => new
                        {
                            lst,
                            uleaderboard
                        })
                    .Where(a => a.lst.UserId != Settings.UserInfo.Id).Select(a =>
                        new ContestLeaderboardBindingModel
                        {
                            BoosterUsed = a.lst.BoosterUsed,
                            Value = a.lst.Value + a.uleaderboard.Gp,
                            UserId = a.uleaderboard.UserOrBotId,
                            Goals = a.lst.Goals + 1,
                            ImageUrl = a.lst.ImageUrl,
                            IsCurrentUser = a.uleaderboard.UserOrBotId == Settings.UserInfo.Id,
                            Rank = a.lst.Rank,
                            UserName = a.lst.UserName
                        }).ToList();
                updatedLeaderBoardBindingModels.Add(currentPersonLeaderBoardBindingModel);
                // Rows are replaced by remove and add rather than edited, which moves each changed
                // row to the end; the re-rank and sort below restore the order.
                foreach (var updatedItem in updatedLeaderBoardBindingModels)
                {
                    var item = Model.LeaderBoardList.Where(l => l.UserId == updatedItem.UserId)
                        .FirstOrDefault();
                    Model.LeaderBoardList.Remove(item);
                    Model.LeaderBoardList.Add(updatedItem);
                }

                // Dense ranking by Value: equal values share a rank and the next lower value takes
                // the next integer. Values 30, 30, 20 give ranks 1, 1, 2.
                var rankStart = 1;
                foreach (var rank in Model.LeaderBoardList.GroupBy(gp => gp.Value).OrderByDescending(k => k.Key))
                {
                    Model.LeaderBoardList.Where(v => v.Value == rank.Key).ForEach(it =>
                    {
                        it.Rank = rankStart;
                    });
                    rankStart += 1;
                }

                // Reverses the row type's own CompareTo, so the list ends in descending order of
                // whatever that comparison ranks; UpdateHeader then reads the user's new rank.
                Model.LeaderBoardList.Sort((a, b) => b.CompareTo(a));
                UpdateHeader();
            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(ex);
            }
        }

        /// <summary>
        /// Opens the live connection for this combination and contest; both map loaders call it in
        /// their Ongoing case only.
        /// </summary>
        private async Task SetSignalRConnections()
        {
            await _signalRService.StartConnection(Model.ContestBindingModel.CombinationId,
                Model.ContestBindingModel.ContestId);
        }

        /// <summary>
        /// Maps a pushed contest status onto the combination status; Ended also recomputes
        /// winnings, and any other status is ignored.
        /// </summary>
        private async Task ContestStatusInfoChanged(ContestStatusInfo contestStatusInfo)
        {
            try
            {
                switch (contestStatusInfo.ContestStatus)
                {
                    case Enums.ContestStatuses.Started:
                        Model.ContestBindingModel.CombinationStatus = CombinationStatus.Ongoing;
                        break;
                    case Enums.ContestStatuses.Ended:
                        Model.ContestBindingModel.CombinationStatus = CombinationStatus.Ended;
                        Model.SetWinnings();
                        break;
                }
            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(ex);
            }
        }

        /// <summary>
        /// Finds the match by id and lets it apply the pushed state; an unknown id or a missing
        /// match list does nothing.
        /// </summary>
        private async Task UpdateMatches(MatchState model)
        {
            if (Model.MatchesList != null)
            {
                var currentMatch = Model.MatchesList
                    .FirstOrDefault(m => m.Id == model.matchId);
                currentMatch?.Update(model);
            }
        }

        /// <summary>
        /// Handles a live match event. CheckAndRunVcon runs first and can reload the whole contest
        /// through Refresh, so the lookup below works on fresh matches. Only goals are handled; any
        /// other event type returns without change.
        /// </summary>
        private async Task UpdateMatchEvents(MatchEvent model)
        {
            await CheckAndRunVcon();
            try
            {
                if (Model.MatchesList != null)
                {
                    var match = Model.MatchesList
                        .FirstOrDefault(m => m.Id == model.MatchId &&
                                             (m.AwayTeamId == model.TeamId || m.HomeTeamId == model.TeamId));
                    if (match != null)
                    {
                        switch (model.MatchEventType)
                        {
                            case MatchEventTypes.Goal:
                                var matchGoalEvent = new MatchDetailBindingModel
                                {
                                    Type = model.MatchEventType.ToLocalMatchEventType(),
                                    Minute = model.Minute.ToString(),
                                    PlayerId = model.PersonId,
                                    IsInDeck = Model.PersonList
                                                   .Where(p => p.PersonId == model.PersonId).Any(),
                                    HomeTeamPlayer = match.HomeTeamId == model.TeamId ? model.Name : string.Empty,
                                    AwayTeamPlayer = match.AwayTeamId == model.TeamId ? model.Name : string.Empty
                                };
                                // The minute only moves forward, and only when the current one
                                // parses as a number; a blank or non-numeric minute is left as it
                                // is.
                                if (int.TryParse(match.Minute, out int matchMinute))
                                {
                                    if (int.Parse(match.Minute) < model.Minute)
                                    {
                                        match.Minute = model.Minute.ToString();
                                    }
                                }

                                // Scores are held as strings, so each goal parses and increments
                                // the scoring side; any team that is not the away team raises the
                                // home score. Example: an away score of "1" becomes "2".
                                if (match.AwayTeamId == model.TeamId)
                                {
                                    match.AwayTeamScore = (int.Parse(match.AwayTeamScore) + 1).ToString();
                                }
                                else
                                {
                                    match.HomeTeamScore = (int.Parse(match.HomeTeamScore) + 1).ToString();
                                }

                                // IsLeaderboardRefreshing keeps overlapping goal messages from
                                // starting a second refresh while one is still awaiting the cache;
                                // later messages skip the refresh rather than wait for it.
                                if (!Model.IsLeaderboardRefreshing)
                                {
                                    Model.IsLeaderboardRefreshing = true;
                                    await UpdateLeaderBoard();
                                    Model.IsLeaderboardRefreshing = false;
                                }

                                // Live goals carry no goal id, so a row with the same player and
                                // minute is treated as already shown.
                                if (!match.MatchesDetails.Where(mhd =>
                                        mhd.PlayerId == matchGoalEvent.PlayerId && mhd.Minute == matchGoalEvent.Minute)
                                    .Any())
                                {
                                    match.MatchesDetails.Insert(0, matchGoalEvent);
                                }

                                break;
                            default:
                                return;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(ex);
            }
        }

        /// <summary>
        /// Merges a leaderboard snapshot into LeaderBoardList. A pushed list is used as given; with
        /// none, the snapshot comes from the cached contest request map for ContestRequestId. Rows
        /// present in both lists whose server Value is positive are replaced by server copies,
        /// including the server rank; rows missing from the snapshot or at zero keep their local
        /// values.
        /// </summary>
        private async Task
            UpdateLeaderBoard(List<ContestLeaderboardEntry> updatedLeaderboard = null)
        {
            try
            {
                if (updatedLeaderboard == null)
                {
                    var userExtendedInfo = await _crMapCachingService.Search(Model.ContestBindingModel.ContestRequestId);
                    updatedLeaderboard = userExtendedInfo.ContestLeaderboard;
                }

                if (updatedLeaderboard != null)
                {
                    var updatedLeaderBoardBindingModels = Model.LeaderBoardList
                        .Join(updatedLeaderboard, lst => lst.UserId,
                            uleaderboard => uleaderboard.UserId,
                            (lst, uleaderboard) => new
                            {
                                lst,
                                uleaderboard
                            })
                        .Where(a => a.uleaderboard.Value > 0).Select(a =>
                            new ContestLeaderboardBindingModel
                            {
                                BoosterUsed = a.uleaderboard.BoosterUsed,
                                Value = a.uleaderboard.Value,
                                UserId = a.uleaderboard.UserId,
                                Goals = a.uleaderboard.Goals,
                                ImageUrl = a.uleaderboard.ImageUrl,
                                IsCurrentUser = a.uleaderboard.UserId == Settings.UserInfo.Id,
                                Rank = a.uleaderboard.Rank,
                                UserName = a.uleaderboard.UserName
                            }).ToList();
                    foreach (var updatedItem in updatedLeaderBoardBindingModels)
                    {
                        var item = Model.LeaderBoardList.Where(l => l.UserId == updatedItem.UserId)
                            .FirstOrDefault();
                        Model.LeaderBoardList.Remove(item);
                        Model.LeaderBoardList.Add(updatedItem);
                    }

                    // A new ObservableCollection ordered by Value descending replaces the old one,
                    // so bindings receive a fresh collection rather than a series of moves; LINQ
                    // ordering is stable, so ties keep their current order.
                    Model.LeaderBoardList
                        = new ObservableCollection<ContestLeaderboardBindingModel>(Model
                            .LeaderBoardList.OrderByDescending(
                                gp => gp.Value));
                    UpdateHeader();
                    // Non-training contests also reload the friends board after each merge.
                    if (Model.ContestBindingModel.SimpleContestType != ContestBindingModel.SimplifiedContestType.Training)
                    {
                        await GetFriendsLeaderboard();
                    }
                }
                else
                {
                    // A missing snapshot is only reported to telemetry; the board stays as it was.
                    _telemetryService.TrackException(new Exception($"_crMapCachingService.Search  is null for UpdateLeaderBoard userId : {Settings.UserInfo.Id}"));
                }
            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(ex);
            }
        }

        /// <summary>
        /// Applies a pushed lineup card total. The card's Goal and GoalPoints are overwritten with
        /// the totals, not incremented. gpPerGoal is integer division of total GP by goals, so 7 GP
        /// over 2 goals gives 3; a zero goal count throws and ends in telemetry.
        /// </summary>
        private async Task GoalAdded(DeckCardInfo addedGoal)
        {
            try
            {
                var gpPerGoal = (int)addedGoal.GPs / (int)addedGoal.Goals;
                var coachPoints = 0.0;
                // CheckAndRunVcon can reload the contest before the card is looked up, so the card
                // found below belongs to the fresh lineup.
                await CheckAndRunVcon();
                var contestPerson = Model.PersonList.Where(p => p.DeckCardId == addedGoal.ContestDeckId)
                    .FirstOrDefault();
                if (contestPerson != null)
                {
                    contestPerson.Goal = (int)addedGoal.Goals;
                    contestPerson.GoalPoints = (int)addedGoal.GPs;
                }

                // The coach earns the Average-scaled extra on one goal's worth each time a total
                // is pushed: Average 1.5 and gpPerGoal 4 give Round(6) - 4 = 2 added to the coach
                // card.
                var coach = Model.PersonList.Where(pl => pl.Coach).FirstOrDefault();
                if (coach != null)
                {
                    coachPoints = Math.Round(coach.Average * (double)gpPerGoal) - gpPerGoal;
                    coach.GoalPoints += (int)coachPoints;
                }

                // Only training contests rebuild the leaderboard here; other contests rely on
                // leaderboard pushes and UpdateLeaderBoard.
                if (Model.ContestBindingModel.SimpleContestType == ContestBindingModel.SimplifiedContestType.Training)
                {
                    var currentPersonLeaderBoardBindingModel = Model.LeaderBoardList
                        .Where(l => l.UserId == Settings.UserInfo.Id)
                        .Select(s => new ContestLeaderboardBindingModel()
                        {
                            BoosterUsed = s.BoosterUsed,
                            Value = s.Value,
                            UserId = s.UserId,
                            Goals = s.Goals,
                            ImageUrl = s.ImageUrl,
                            IsCurrentUser = true,
                            Rank = s.Rank,
                            UserName = s.UserName
                        }).FirstOrDefault();
                    // The user's row gains one goal's GP plus the coach extra; Ceiling changes
                    // nothing because coachPoints is already rounded. Goals is set to the lineup
                    // sum rather than incremented, so it matches the cards.
                    currentPersonLeaderBoardBindingModel.Value += coach != null
                        ? (int)Math.Ceiling(coachPoints) + gpPerGoal
                        : gpPerGoal;
                    currentPersonLeaderBoardBindingModel.Goals =
                        Model.PersonList.Sum(p => p.Goal);

                    // Other rows that have goals are re-added as unchanged copies, which moves
                    // them beside the user's row before the re-rank.
                    var updatedLeaderBoardBindingModels = Model.LeaderBoardList
                        .Where(lst => lst.UserId != Settings.UserInfo.Id &&
                                      lst.Goals != 0).Select(lst =>
                            new ContestLeaderboardBindingModel
                            {
                                BoosterUsed = lst.BoosterUsed,
                                Value = lst.Value,
                                UserId = lst.UserId,
                                Goals = lst.Goals,
                                ImageUrl = lst.ImageUrl,
                                IsCurrentUser = false,
                                Rank = lst.Rank,
                                UserName = lst.UserName
                            }).ToList();
                    updatedLeaderBoardBindingModels.Add(currentPersonLeaderBoardBindingModel);
                    foreach (var updatedItem in updatedLeaderBoardBindingModels)
                    {
                        var item = Model.LeaderBoardList.Where(l => l.UserId == updatedItem.UserId)
                            .FirstOrDefault();
                        Model.LeaderBoardList.Remove(item);
                        Model.LeaderBoardList.Add(updatedItem);
                    }

                    // Same dense ranking and descending sort as in SetGoals: values 30, 30, 20
                    // give ranks 1, 1, 2.
                    var rankStart = 1;
                    foreach (var rank in Model.LeaderBoardList.GroupBy(gp => gp.Value).OrderByDescending(k => k.Key))
                    {
                        Model.LeaderBoardList.Where(v => v.Value == rank.Key).ForEach(it =>
                        {
                            it.Rank = rankStart;
                        });
                        rankStart += 1;
                    }

                    Model.LeaderBoardList.Sort((a, b) => b.CompareTo(a));
                    UpdateHeader();
                }
            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(ex);
            }
        }

        private async Task CheckAndRunVcon()
        {
            // This condition holds for combination types other than the three listed, and Refresh
            // then runs whenever the virtual timer is not running.
            if (Model.ContestBindingModel.CombinationType != CombinationType.ClassicContestMidweekSat20_23 &&
                Model.ContestBindingModel.CombinationType != CombinationType.VirtualMidweekSat20_23 &&
                Model.ContestBindingModel.CombinationType != CombinationType.VirtualMidweek)
            {
                if (!Model.VirtualStarted)
                {
                    await Refresh();
                }
            }
        }

        /// <summary>
        /// Recomputes the header totals from the lineup cards; null cards and a null list count as
        /// 0. Position takes the current user's leaderboard rank and is left unchanged when the
        /// user has no row.
        /// </summary>
        private void UpdateHeader()
        {
            try
            {
                Model.Goal = Model.PersonList?.Sum(x => x?.Goal) ?? 0;
                Model.GoalPoint = Model.PersonList?.Sum(x => x?.GoalPoints) ?? 0;
                var findPeson
                    = Model.LeaderBoardList?.FirstOrDefault(l =>
                        l.UserId == Settings.UserInfo.Id);
                if (findPeson != null)
                {
                    Model.Position = Convert.ToInt32(findPeson.Rank);
                }
            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(ex);
            }
        }

        /// <summary>
        /// Progress is the elapsed fraction of the contest window: start 10:00, end 10:08 and now
        /// 10:02 give 120 / 480 = 0.25. It is computed once at start and then again on each
        /// one-second tick.
        /// </summary>
        private void SetVirtualContestTimer()
        {
            Model.VirtualStarted = true;
            var dateEnd = Model.ContestBindingModel.DateEnd;
            var dateStart = Model.ContestBindingModel.DateStart;
            Model.Progress = (DateTime.Now - dateStart).TotalSeconds /
                             (dateEnd - dateStart).TotalSeconds;
            // The callback's return value keeps the timer alive. It stops once Progress reaches 1,
            // or on the next tick after VirtualStarted is cleared elsewhere, such as by SetDeck or
            // Unsubscribe.
            Device.StartTimer(TimeSpan.FromSeconds(1), () =>
            {
                Model.Progress = (DateTime.Now - dateStart).TotalSeconds /
                                 (dateEnd - dateStart).TotalSeconds;
                if (Model.Progress >= 1)
                {
                    Model.VirtualStarted = false;
                }

                return Model.VirtualStarted;
            });
        }

        /// <summary>
        /// Decides each automatic booster's Active flag from the lineup, mirrors it into the
        /// booster with the same type in the contest request map, and recomputes booster points
        /// after each one. Boosters of a type with no case below keep their flag.
        /// </summary>
        private void ActivateAutomaticBoosters()
        {
            try
            {
                // These are all filled lineup cards. A card with the Coach flag is the lineup's
                // coach, and the rest are the cards the boosters judge.
                var coaches = Model.PersonList.Where(dp =>
                    dp.CardType == CardType.CompetitionPlayer).ToList();
                foreach (var deckBooster in
                         Model.BoosterList.Where(db => db.Automatic).ToList())
                {
                    switch (deckBooster.Type)
                    {
                        // RookUp is active only when the lineup has at least one non-coach card
                        // and every one of them has Common rarity, compared by name ignoring case.
                        case BoosterType.RookUp:
                            if (coaches.Count == 0 || coaches.All(dp => dp.Coach))
                            {
                                deckBooster.Active = false;
                            }
                            else
                            {
                                deckBooster.Active = coaches.Where(dp => !dp.Coach)
                                    .All(dp => string.Equals(dp.Rarity,
                                        PersonRarity.Common.ToString(),
                                        StringComparison.OrdinalIgnoreCase));
                            }

                            break;
                        // TeamWork is active when no two non-coach cards share a team, compared
                        // ignoring case: teams A, B, C give 3 distinct for 3 cards and turn it on,
                        // while A, B, A give 2 for 3 and turn it off.
                        case BoosterType.TeamWork:
                            if (coaches.Count == 0 || coaches.All(dp => dp.Coach))
                            {
                                deckBooster.Active = false;
                            }
                            else
                            {
                                var distinctTeamsCount = coaches
                                    .Where(dp => !dp.Coach)
                                    .Select(dp => dp.Team)
                                    .Distinct(StringComparer.CurrentCultureIgnoreCase)
                                    .Count();
                                deckBooster.Active = coaches.Count(dp => !dp.Coach) == distinctTeamsCount;
                            }

                            break;
                        case BoosterType.TreasureHunt:
                            // TreasureHunt is switched off by this check whatever the lineup.
                            deckBooster.Active = false;
                            break;
                    }

                    // The map's booster is found by casting its BoosterId to BoosterType.
                    Models.ContestModel.ContestBindingModel.ContestRequestMap.ContestBoosters
                        .Where(cb => (BoosterType)cb.BoosterId == deckBooster.Type).FirstOrDefault()
                        .Active = deckBooster.Active;
                    Model.CalculateBoosterPoints();
                }
            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(ex);
            }
        }

        /// <summary>
        /// Builds match rows straight from the map's match DTOs on the training path; a score
        /// missing on a DTO shows as "0". A null list leaves MatchesList unchanged.
        /// </summary>
        private void SetMatches(List<ContestMatches> matches)
        {
            if (matches != null)
            {
                var matchesBind = new ObservableCollection<MatchBindingModel>();
                for (var i = 0; i < matches.Count(); i++)
                {
                    var matchBind = new MatchBindingModel(matches[i]);
                    matchBind.HomeTeamScore = matchBind.HomeTeamScore ?? "0";
                    matchBind.AwayTeamScore = matchBind.AwayTeamScore ?? "0";
                    matchesBind.Add(matchBind);
                }

                Model.MatchesList = matchesBind;
            }
        }

        /// <summary>
        /// During the first-time flow, closing opens the confirmation popup instead of navigating
        /// back.
        /// </summary>
        public async Task Close()
        {
            CanExecute = false;
            if (Model.IsFTUE)
            {
                await _navigationService.Navigate(new FTUECloseModal(), PageType.Popup, null);
            }
            else
            {
                await _navigationService.BackNavigate();
            }

            CanExecute = true;
        }

        /// <summary>
        /// Reloads the contest from its source, the extended map for training or the cache for
        /// other contests, then the lineup scores; the deck commands stay disabled until both
        /// finish.
        /// </summary>
        private async Task Refresh()
        {
            CanExecute = false;
            if (Model.ContestBindingModel.SimpleContestType == ContestBindingModel.SimplifiedContestType.Training)
            {
                await SetVirtualContestMap();
            }
            else
            {
                await SetContestMap();
            }

            await SetDeckGoals();
            CanExecute = true;
        }

        /// <summary>
        /// Fetches the combination's matches. For non-training contests whose status is past
        /// Upcoming and Scheduled, each match's events are fetched with one awaited call per match,
        /// in sequence, and passed with the request map into the row; otherwise rows start with no
        /// events.
        /// </summary>
        private async Task SetMatches()
        {
            var matches = await _matchesService
                .Get(Model.ContestBindingModel.CombinationId);
            if (matches != null)
            {
                var matchesBind = new ObservableCollection<MatchBindingModel>();
                var matchesForTransformation = matches.ToList();
                for (var i = 0; i < matchesForTransformation.Count(); i++)
                {
                    var matchEvents = new List<MatchEventDto>();
                    if (Model.ContestBindingModel.SimpleContestType !=
                        ContestBindingModel.SimplifiedContestType.Training)
                    {
                        if (Model.ContestBindingModel.CombinationStatus != CombinationStatus.Upcoming &&
                            Model.ContestBindingModel.CombinationStatus != CombinationStatus.Scheduled)
                        {
                            matchEvents = (await _matchesService.GetEvents(matchesForTransformation[i].Id))
                                .ToList();
                        }
                    }

                    var matchBind = new MatchBindingModel(matchesForTransformation[i], matchEvents,
                        Model.ContestBindingModel.ContestRequestMap);
                    matchesBind.Add(matchBind);
                }

                Model.MatchesList = matchesBind;
            }
        }

        /// <summary>
        /// Copies GP and goals from the server deck onto lineup cards, only while the combination
        /// is ongoing. Booster cards are excluded by parsing each InventoryCardType name into
        /// InventoryType; a name that does not parse throws and ends in telemetry. Cards without
        /// GpAmount, and ids with no lineup card, are skipped.
        /// </summary>
        private async Task SetDeckGoals()
        {
            if (Model.ContestBindingModel.CombinationStatus == CombinationStatus.Ongoing)
            {
                try
                {
                    var deck = await _contestService.GetContestDeckWithScores(Model.ContestBindingModel.ContestRequestId);
                    if (deck != null)
                    {
                        var deckWithoutBoosters = deck.Where(d =>
                            (InventoryType)Enum.Parse(typeof(InventoryType), d.InventoryCardType) !=
                            InventoryType.Booster);
                        if (Model.PersonList != null && Model.PersonList.Any())
                        {
                            foreach (var deckCard in deckWithoutBoosters
                                         .Where(p => p.GpAmount.HasValue))
                            {
                                var person = Model.PersonList.Where(p => p.Id == deckCard.InventoryCardId)
                                    ?.FirstOrDefault();
                                if (person != null)
                                {
                                    person.GoalPoints = deckCard.GpAmount ?? 0;
                                    person.Goal = deckCard.Goals ?? 0;
                                }
                            }
                        }
                        else
                        {
                            _telemetryService.TrackException(new Exception($"Person is empty for Contestrequest {Model.ContestBindingModel.ContestRequestId}."));
                        }
                    }
                    else
                    {
                        _telemetryService.TrackException(new Exception($" GetContestDeckWithScores is null ContestRequestId : {Model.ContestBindingModel.ContestRequestId}"));
                    }
                }
                catch (Exception ex)
                {
                    _telemetryService.TrackException(ex);
                }
            }
        }

        /// <summary>
        /// Loads a non-training contest: request map from the cache, contest id, lineup scores,
        /// status-specific buttons and boosters, leaderboards, matches, then header and winnings.
        /// The order matters: ContestId must be set before GetConstestLeaderboard, and the map
        /// before SetMatches, which hands it to each match row. A null ContestId becomes 0. Any
        /// failure shows the error modal and closes the page.
        /// </summary>
        private async Task SetContestMap()
        {
            try
            {
                Model.ContestBindingModel.ContestRequestMap = await _crMapCachingService.Search(Model.ContestBindingModel.ContestRequestId);
                Model.ContestBindingModel.ContestId = Models.ContestModel.ContestBindingModel.ContestRequestMap.ContestId.GetValueOrDefault();
                var deck = await _contestService.GetContestDeckWithScores(Model.ContestBindingModel.ContestRequestId);
                if (deck != null)
                {
                    var deckWithoutBoosters = deck.Where(d =>
                        (InventoryType)Enum.Parse(typeof(InventoryType), d.InventoryCardType) != InventoryType.Booster);
                    if (deckWithoutBoosters != null)
                    {
                        if (Model.PersonList != null && Model.PersonList.Any())
                        {
                            // Unlike SetDeckGoals, every non-booster card is applied, missing GP
                            // or goals count as 0, and a card with no lineup match is reported to
                            // telemetry.
                            foreach (var deckCard in deckWithoutBoosters)
                            {
                                var person = Model.PersonList.FirstOrDefault(pl => pl.Id == deckCard.InventoryCardId);
                                if (person != null)
                                {
                                    person.GoalPoints = deckCard.GpAmount ?? 0;
                                    person.Goal = deckCard.Goals ?? 0;
                                }
                                else
                                {
                                    _telemetryService.TrackException(new Exception($"Card with id {deckCard.InventoryCardId} was not found for contestrequest {Model.ContestBindingModel.ContestRequestId}."));
                                }
                            }
                        }
                        else
                        {
                            _telemetryService.TrackException(new Exception($"Person is empty for Contestrequest {Model.ContestBindingModel.ContestRequestId}."));
                        }
                    }
                }

                switch (Model.ContestBindingModel.CombinationStatus)
                {
                    case CombinationStatus.Ongoing:
                        // The cost shown is for the next edit: after 2 edits the entry with Edits
                        // 3 is used, and with no such entry the edit costs 0.
                        var lineupEdits =
                            _commonSettingsCachingService.CachedCommonSettings.EditCosts
                                .Where(ec => ec.Edits == Model.ContestBindingModel.ContestRequestMap.LineUpEditCount + 1)
                                .FirstOrDefault();
                        Model.EditCost = lineupEdits == null ? 0 : lineupEdits.Diamonds;
                        Model.PersonButtonText = Models.ContestModel.ContestBindingModel.ContestRequestMap.ContestCards.Count() == 0
                            ? Translations.Get("ADD")
                            : Translations.Get("EDIT");
                        Model.BoosterButtonText = string.Empty;
                        // Ongoing contests open the live connection and then evaluate the
                        // automatic boosters; booster editing is hidden by the empty button text.
                        await SetSignalRConnections();
                        ActivateAutomaticBoosters();
                        break;
                    case CombinationStatus.Ended:
                        ActivateAutomaticBoosters();
                        break;
                    default:
                        Model.PersonButtonText = Models.ContestModel.ContestBindingModel.ContestRequestMap.ContestCards.Count() == 0
                            ? Translations.Get("ADD")
                            : Translations.Get("EDIT");
                        Model.BoosterButtonText = Models.ContestModel.ContestBindingModel.ContestRequestMap.ContestBoosters
                                                      .Count() == 0
                            ? Translations.Get("ADD")
                            : Translations.Get("EDIT");
                        break;
                }

                // Uses the numeric order of CombinationStatus: any status at or above Ongoing
                // loads the contest board and then the friends board, and Ongoing alone also shows
                // the contest info modal.
                if (Model.ContestBindingModel.CombinationStatus >= CombinationStatus.Ongoing)
                {
                    await GetConstestLeaderboard();
                    await GetFriendsLeaderboard();
                    if (Model.ContestBindingModel.CombinationStatus == CombinationStatus.Ongoing)
                    {
                        MessagingCenter.Send<object>(this, MessagingEvents.SetContestInfoModal);
                    }
                }

                await SetMatches();
                UpdateHeader();
                Model.SetWinnings();
            }
            catch (Exception ex)
            {
                MessagingCenter.Send<object, MessageModel>(this, MessagingEvents.SetMessageModal,
                    new MessageModel(Translations.Get("Oops"),
                        Translations.Get("Error_Message"),
                        false, true));
                _telemetryService.TrackException(ex);
                await Close();
            }
        }

        private async Task JoinMoreContest()
        {
        }

        /// <summary>
        /// Loads a training contest from GetExtended rather than the cache and rebuilds
        /// LeaderBoardList from the map, using "avatar_male01" when a row has no image.
        /// isInitialised is true only on the RunTraining path; it stops the training animation and
        /// flags the virtual contest as started.
        /// </summary>
        private async Task SetVirtualContestMap(bool isInitialised = false)
        {
            try
            {
                Model.ContestBindingModel.ContestRequestMap = await _contestService
                    .GetExtended(Model.ContestBindingModel.ContestRequestId);
                Model.ContestBindingModel.ContestId = Model.ContestBindingModel.ContestRequestMap.ContestId.GetValueOrDefault();
                var leaderBoards = new ObservableCollection<ContestLeaderboardBindingModel>();
                foreach (var ul in Model.ContestBindingModel.ContestRequestMap.ContestLeaderboard)
                {
                    leaderBoards.Add(new ContestLeaderboardBindingModel
                    {
                        Rank = ul.Rank,
                        Value = ul.Value,
                        Goals = ul.Goals,
                        UserId = ul.UserId,
                        UserName = ul.UserName,
                        BoosterUsed = ul.BoosterUsed,
                        ImageUrl = ul.ImageUrl ?? "avatar_male01",
                        IsCurrentUser = ul.UserId == Settings.UserInfo.Id
                    });
                }

                Model.LeaderBoardList = leaderBoards;
                if (isInitialised)
                {
                    await _iJoinAnimationService.StopTraining();
                    Model.VirtualStarted = true;
                }

                SetMatches(Model.ContestBindingModel.ContestRequestMap.Matches);
                UpdateHeader();
                Model.SetWinnings();
                switch (Model.ContestBindingModel.CombinationStatus)
                {
                    case CombinationStatus.Ongoing:
                        await SetSignalRConnections();
                        break;
                    case CombinationStatus.Ended:
                        Model.PersonButtonText = string.Empty;
                        break;
                    default:
                        Model.PersonButtonText = Model.ContestBindingModel.ContestRequestMap.ContestCards.Count() == 0
                            ? Translations.Get("ADD")
                            : Translations.Get("EDIT");
                        break;
                }

                // The loading overlay is hidden on success here and in the catch block on failure,
                // which also shows the error modal and closes the page.
                MessagingCenter.Send<object, bool>(this, MessagingEvents.SetLoading, false);
            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(ex);
                await _iJoinAnimationService.StopTraining();
                MessagingCenter.Send<object, bool>(this, MessagingEvents.SetLoading, false);
                MessagingCenter.Send<object, MessageModel>(this, MessagingEvents.SetMessageModal,
                    new MessageModel(Translations.Get("Oops"),
                        Translations.Get("Error_Message"),
                        false, true));
                await Close();
            }
        }

        /// <summary>
        /// Opens the lineup or booster editor. Clearing VirtualStarted stops the progress timer on
        /// its next tick. In an ongoing contest the lineup change is charged first; if the charge
        /// is refused, the not-enough-diamonds message shows, the commands are re-enabled and no
        /// editor opens.
        /// </summary>
        private async Task SetDeck(bool isBooster)
        {
            CanExecute = false;
            Model.VirtualStarted = false;
            Model.ContestBindingModel.IsBooster = isBooster;
            if (Model.ContestBindingModel.CombinationStatus == CombinationStatus.Ongoing)
            {
                MessagingCenter.Send<object, bool>(this, MessagingEvents.SetLoading, true);
                var isGemChecked = await _contestService.ChargeLineUpChange(Settings.UserInfo.Id,
                    Model.ContestBindingModel.ContestRequestId);
                if (!isGemChecked)
                {
                    MessagingCenter.Send<object, MessageModel>(this, MessagingEvents.SetMessageModal,
                        new MessageModel(Translations.Get("Oops"),
                            Translations.Get("No_Enough_Dimond"),
                            true, true));
                    MessagingCenter.Send<object, bool>(this, MessagingEvents.SetLoading, false);
                    CanExecute = true;
                    return;
                }
            }

            // Training and other contests open different deck pages; after navigation the editor
            // receives the contest through the EditDeckContest message.
            if (Model.ContestBindingModel.SimpleContestType == ContestBindingModel.SimplifiedContestType.Training)
            {
                await _navigationService.Navigate(new DeckTraining(), PageType.Page, null);
            }
            else
            {
                await _navigationService.Navigate(new Deck(), PageType.Page, null);
            }

            await _navigationService.BackNavigate("JoinContest");
            MessagingCenter.Send<object, ContestBindingModel>(this, MessagingEvents.EditDeckContest,
                Model.ContestBindingModel);
            CanExecute = true;
        }

        /// <summary>
        /// Loads the friends board for the combination, not the contest; null entries give an empty
        /// board that is still shown.
        /// </summary>
        private async Task GetFriendsLeaderboard()
        {
            try
            {
                var friendsLeaderboardModel = await _leaderboardService.Get(
                    LeaderboardUpdateType.SocialLow,
                    Model.ContestBindingModel.CombinationId, Settings.UserInfo.Id, 30);
                var leaderBoardList = new List<ContestLeaderboardBindingModel>();
                if (friendsLeaderboardModel.LeaderboardEntry != null)
                {
                    foreach (var ul in friendsLeaderboardModel.LeaderboardEntry)
                    {
                        leaderBoardList.Add(new ContestLeaderboardBindingModel(ul));
                    }
                }

                Model.FriendsLeaderboardIsVisble = true;
                Model.FriendLeaderBoardList = new ObservableCollection<ContestLeaderboardBindingModel>(leaderBoardList);
            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(ex);
            }
        }


        /// <summary>
        /// Replaces LeaderBoardList with the board for ContestId, so ContestId must already be set
        /// from the request map.
        /// </summary>
        private async Task GetConstestLeaderboard()
        {
            try
            {
                var leaderboardModel = await _leaderboardService.Get(
                    LeaderboardUpdateType.ContestLow,
                    Model.ContestBindingModel.ContestId, Settings.UserInfo.Id, 30);
                var leaderBoardList = new List<ContestLeaderboardBindingModel>();
                foreach (var ul in leaderboardModel.LeaderboardEntry)
                {
                    leaderBoardList.Add(new ContestLeaderboardBindingModel(ul));
                }

                Model.LeaderBoardList =
                    new ObservableCollection<ContestLeaderboardBindingModel>(leaderBoardList);
            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(ex);
            }
        }

        /// <summary>
        /// Entry for a newly set contest: the model is stored first, then training goes through
        /// InitialiseTraining and other contests through SetContestMap.
        /// </summary>
        private async Task SetContest(ContestBindingModel model)
        {
            Model.ContestBindingModel = model;
            if (model.SimpleContestType == ContestBindingModel.SimplifiedContestType.Training)
            {
                await InitialiseTraining();
            }
            else
            {
                await SetContestMap();
            }
        }

        /// <summary>
        /// Entry for a contest already started: the current ContestBindingModel is kept, and the
        /// passed model only chooses the path.
        /// </summary>
        private async Task SetStartedContest(ContestBindingModel model)
        {
            if (model.SimpleContestType == ContestBindingModel.SimplifiedContestType.Training)
            {
                await ContinueTraining();
            }
            else
            {
                await SetContestMap();
            }
        }

        /// <summary>
        /// Starts a training run. It navigates to the page, fires RunVirtual on a long-running task
        /// without awaiting it, marks the combination ongoing and sets a local end time 8 minutes
        /// ahead for Premium or 1 for Standard; other types keep their end date. The map and
        /// processor are then initialised with New status, StartTraining is broadcast, and
        /// CanExecute is left false.
        /// </summary>
        private async Task RunTraining(JoinContest joinContest)
        {
            Model.PersonButtonText = string.Empty;
            Model.BoostersVisible = false;
            Model.IsTrainigWinnings = true;
            await _navigationService.Navigate(joinContest, PageType.Page, new List<string>() { nameof(Deck) });
            Task.Factory.StartNew(
                async () =>
                    await _contestService.RunVirtual(
                        Model.ContestBindingModel.CombinationId),
                TaskCreationOptions.LongRunning);
            Model.ContestBindingModel.CombinationStatus = CombinationStatus.Ongoing;
            if (Model.ContestBindingModel.ContestTypeId == (long)ContestTypes.Premium)
            {
                Model.ContestBindingModel.DateEnd = DateTime.Now + TimeSpan.FromMinutes(8);
            }
            else if (Model.ContestBindingModel.ContestTypeId == (long)ContestTypes.Standard)
            {
                Model.ContestBindingModel.DateEnd = DateTime.Now + TimeSpan.FromMinutes(1);
            }

            await InitialiseTraining(true);
            MessagingCenter.Send(this, MessagingEvents.StartTraining, Model.ContestBindingModel);
            Models.ContestModel.ContestBindingModel.IsAnimation = false;
            MessagingCenter.Send<object>(this, MessagingEvents.SetTrainingInfoModal);
            CanExecute = false;
        }

        /// <summary>
        /// Map first, then processor: the processor is keyed by the map's combination, and any
        /// events it returns are replayed against the leaderboard the map has just built.
        /// </summary>
        private async Task InitialiseTraining(bool isInitialised = false)
        {
            Model.BoostersVisible = false;
            await SetVirtualContestMap(isInitialised);
            await SetQuickTrainingContestProcessor(Model.ContestBindingModel,
                QuickTrainingRequestStatus.New);
        }

        /// <summary>
        /// Resumes a training after the map loads. Ongoing runs set every match ongoing and resume
        /// the processor with Started; ended runs set matches completed and replay the ended
        /// events; other statuses stop after the map.
        /// </summary>
        private async Task ContinueTraining()
        {
            Model.BoostersVisible = false;
            await SetVirtualContestMap();
            try
            {
                if (Model.ContestBindingModel.CombinationStatus == CombinationStatus.Ongoing)
                {
                    Model.MatchesList.ForEach(m =>
                    {
                        m.Status = MatchStatus.Ongoing;
                    });
                    await SetQuickTrainingContestProcessor(Model.ContestBindingModel,
                        QuickTrainingRequestStatus.Started);
                }
                else if (Model.ContestBindingModel.CombinationStatus == CombinationStatus.Ended)
                {
                    Model.MatchesList.ForEach(m =>
                    {
                        m.Status = MatchStatus.Completed;
                    });
                    await LoadPastEvents(Model.ContestBindingModel.CombinationId);
                }
            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(ex);
            }
        }


        /// <summary>
        /// Shows a renamed user in both boards by editing the current user's rows in place; a board
        /// without such a row is left alone.
        /// </summary>
        private async Task UpdateUserName(string o)
        {
            var currentLeaderBoardItem =
                Model.LeaderBoardList.FirstOrDefault(lp => lp.UserId == Settings.UserInfo.Id);
            if (currentLeaderBoardItem != null)
            {
                currentLeaderBoardItem.UserName = o;
            }

            var currentFriendLeaderBoardItem =
                Model.FriendLeaderBoardList.FirstOrDefault(lp => lp.UserId == Settings.UserInfo.Id);
            if (currentFriendLeaderBoardItem != null)
            {
                currentFriendLeaderBoardItem.UserName = o;
            }
        }

        /// <summary>
        /// Same in-place edit as UpdateUserName, applied to the avatar image of the current user's
        /// rows.
        /// </summary>
        private async Task UpdateUserImage(string o)
        {
            var currentLeaderBoardItem =
                Model.LeaderBoardList.FirstOrDefault(lp => lp.UserId == Settings.UserInfo.Id);
            if (currentLeaderBoardItem != null)
            {
                currentLeaderBoardItem.ImageUrl = o;
            }

            var currentFriendLeaderBoardItem =
                Model.FriendLeaderBoardList.FirstOrDefault(lp => lp.UserId == Settings.UserInfo.Id);
            if (currentFriendLeaderBoardItem != null)
            {
                currentFriendLeaderBoardItem.ImageUrl = o;
            }
        }

        /// <summary>
        /// Following changes who appears on the friends board, so the board is reloaded; the user
        /// id is not used.
        /// </summary>
        private async Task FollowedUser(long userId)
        {
            await GetFriendsLeaderboard();
        }

        private async Task UnfollowedUser(long userId)
        {
            await GetFriendsLeaderboard();
        }

        #region overrides

        /// <summary>
        /// Registers message handlers once; a second call returns at once because IsSubscribed is
        /// already set. A user who has not completed the first-time flow puts both the model and
        /// settings into it. Live match, match event and leaderboard pushes are wired only for
        /// non-training contests, while training starts its music instead. The handlers are async
        /// lambdas, so the sender does not wait for them to finish.
        /// </summary>
        public override void Subscribe()
        {
            if (IsSubscribed)
            {
                return;
            }

            IsSubscribed = true;

            if (!Settings.UserInfo.FtueCompleted)
            {
                Model.IsFTUE = true;
                Settings.IsFTUE = true;
            }
            if (Model.ContestBindingModel.SimpleContestType != ContestBindingModel.SimplifiedContestType.Training)
            {
                MessagingCenter.Subscribe<object, MatchState>(this,
                    MessagingEvents.UpdateMatchState,
                    async (sender, obj) => { await UpdateMatches(obj); });
                MessagingCenter.Subscribe<object, MatchEvent>(this,
                    MessagingEvents.UpdateMatchEvent,
                    async (sender, obj) => { await UpdateMatchEvents(obj); });
                MessagingCenter.Subscribe<object, List<ContestLeaderboardEntry>>(this,
                    MessagingEvents.ContestLeaderboardUpdated,
                    async (s, o) =>
                    {
                        await UpdateLeaderBoard(o);
                    });
            }
            else
            {
                DependencyService.Get<IAudio>().StartTrainingMusic(true);
            }

            MessagingCenter.Subscribe<object, DeckCardInfo>(this,
                MessagingEvents.GoalAdded,
                async (sender, obj) => { await GoalAdded(obj); });
            MessagingCenter.Subscribe<object, ContestStatusInfo>(this,
                MessagingEvents.UpdateContestStatus,
                async (sender, obj) => { await ContestStatusInfoChanged(obj); });
            MessagingCenter.Subscribe<object, ContestBindingModel>(this,
                MessagingEvents.SetJoinContest,
                async (s, o) => { await SetContest(o); });
            MessagingCenter.Subscribe<object, ContestBindingModel>(this,
                MessagingEvents.SetStartedContest,
                async (sender, obj) => { await SetStartedContest(obj); });
            MessagingCenter.Subscribe<object, JoinContest>(this, MessagingEvents.RunTraining,
                async (sender, obj) => { await RunTraining(obj); });
            MessagingCenter.Subscribe<object, VirtualContestGoalEvent>(this, MessagingEvents.VirtualContestGoalAdded,
                async (sender, obj) => { await VirtualContestGoalEventAdded(obj); });
            MessagingCenter.Subscribe<object, VirtualContestStatusEvent>(this,
                MessagingEvents.VirtualContestStatusChanged,
                async (sender, obj) => { await VirtualContestStatusEventChanged(obj); });
            MessagingCenter.Subscribe<object, long>(this, MessagingEvents.FollowedUser, async (s, o) =>
            {
                await FollowedUser(o);
            });
            MessagingCenter.Subscribe<object, long>(this, MessagingEvents.UnfollowedUser, async (s, o) =>
            {
                await UnfollowedUser(o);
            });
            MessagingCenter.Subscribe<object, string>(this, MessagingEvents.UpdateAvatar, async (s, o) =>
            {
                await UpdateUserImage(o);
            });
            MessagingCenter.Subscribe<object, string>(this, MessagingEvents.UpdateUserName, async (s, o) =>
            {
                await UpdateUserName(o);
            });
        }

        /// <summary>
        /// Stops training music, clears the star and timer flags, disposes the match rows and
        /// removes the handlers registered in Subscribe. Training also disposes the processor
        /// service. If the first-time flag is set in settings, leaving the page triggers the
        /// special offers and the starter bundle.
        /// </summary>
        public override void Unsubscribe()
        {
            if (Model.ContestBindingModel.SimpleContestType == ContestBindingModel.SimplifiedContestType.Training)
            {
                var audio = DependencyService.Get<IAudio>();

                audio.StartTrainingMusic(false);
            }

            Model.IsStarsIn = false;
            Model.VirtualStarted = false;
            Model.MatchesList.ForEach(x => x.Dispose());
            MessagingCenter.Unsubscribe<object, MatchState>(this, MessagingEvents.UpdateMatchState);
            MessagingCenter.Unsubscribe<object, MatchEvent>(this, MessagingEvents.UpdateMatchEvent);
            MessagingCenter.Unsubscribe<object, List<ContestLeaderboardEntry>>(this,
                MessagingEvents.ContestLeaderboardUpdated);
            MessagingCenter.Unsubscribe<object, DeckCardInfo>(this, MessagingEvents.GoalAdded);
            MessagingCenter.Unsubscribe<object, ContestStatusInfo>(this, MessagingEvents.UpdateContestStatus);
            MessagingCenter.Unsubscribe<object, ContestBindingModel>(this, MessagingEvents.SetJoinContest);
            MessagingCenter.Unsubscribe<object, ContestBindingModel>(this, MessagingEvents.SetStartedContest);
            MessagingCenter.Unsubscribe<object, JoinContest>(this, MessagingEvents.RunTraining);
            MessagingCenter.Unsubscribe<object, VirtualContestGoalEvent>(this, MessagingEvents.VirtualContestGoalAdded);
            MessagingCenter.Unsubscribe<object, VirtualContestStatusEvent>(this,
                MessagingEvents.VirtualContestStatusChanged);

            if (Model.ContestBindingModel.SimpleContestType == ContestBindingModel.SimplifiedContestType.Training)
            {
                _virtualContestProcessorService.Dispose();
            }

            if (Settings.IsFTUE)
            {
                MessagingCenter.Send<object>(this, MessagingEvents.SetSpecialOffers);
                MessagingCenter.Send<object>(this, MessagingEvents.ShowStarterBundle);
            }
            MessagingCenter.Unsubscribe<object, long>(this, MessagingEvents.FollowedUser);
            MessagingCenter.Unsubscribe<object, long>(this, MessagingEvents.UnfollowedUser);
            MessagingCenter.Unsubscribe<object, string>(this, MessagingEvents.UpdateAvatar);
            MessagingCenter.Unsubscribe<object, string>(this, MessagingEvents.UpdateUserName);
        }

        #endregion overrides

        #region Properties and Commands

        /// <summary>
        /// Shared state bound by the page; created once in the constructor and never replaced,
        /// though its collections are.
        /// </summary>
        public JoinContestBindingModel Model { get; }

        public DelegateCommand WinningsCommand { get; }
        public DelegateCommand DeckPersonCommand { get; }
        public DelegateCommand CloseTappedCommand { get; }
        public DelegateCommand DeckBoosterCommand { get; }
        public DelegateCommand JoinMoreContestCommand { get; }
        public DelegateCommand FriendsLeaderboardCommand { get; }
        /// <summary>
        /// Holds the last event list returned by the processor; SetGoals checks it to decide
        /// whether a replayed goal counts for the current user.
        /// </summary>
        private List<VirtualContestEventModel> _pastEvents;

        #endregion Properties and Commands

        #region Services

        private readonly IContestService _contestService;
        private readonly ISignalRService _signalRService;
        private readonly IMatchesService _matchesService;
        private readonly IEventAggregator _eventAggregator;
        private readonly ITelemetryService _telemetryService;
        private readonly ILeaderboardService _leaderboardService;
        private readonly BMTNavigationService _navigationService;
        private readonly IJoinAnimationService _iJoinAnimationService;
        private readonly IContestRequestMapCachingService _crMapCachingService;
        private readonly ILeaderboardHandlingService _leaderboardHandlingService;
        private readonly ICommonSettingsCachingService _commonSettingsCachingService;
        private readonly IQuickTrainingProcessorService _virtualContestProcessorService;

        #endregion Services
    }
}
