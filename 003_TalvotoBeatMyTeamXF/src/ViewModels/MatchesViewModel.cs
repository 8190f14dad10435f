/*
 * Shows a combination's matches in a popup and keeps them current with live updates. Subscribe
 * wires three messages. SetMatchesPopup runs Init, which fills Model from the contest, loads the
 * matches and then opens a SignalR connection for that combination. UpdateMatchEvent and
 * UpdateMatchState then change the loaded match bindings in place. Model.Matches is the state all
 * three handlers share, and UpdateMatches drops events until Init has set it. Unsubscribe disposes
 * each match binding before detaching the handlers.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Talvoto.BeatMyTeam.API.DTOs.ContestService;
using Talvoto.BeatMyTeam.API.DTOs.Enums;
using Talvoto.BeatMyTeam.XF.BindingModels;
using Talvoto.BeatMyTeam.XF.Events;
using Talvoto.BeatMyTeam.XF.Helpers;
using Talvoto.BeatMyTeam.XF.Models;
using Talvoto.BeatMyTeam.XF.Services;
using Talvoto.BeatMyTeam.XF.Services.CachingServices;
using Talvoto.BeatMyTeam.XF.SignalR.Models;
using Prism.Commands;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Talvoto.BeatMyTeam.XF.ViewModels
{
    public class MatchesViewModel : ViewModelBase
    {
        private readonly ISignalRService _signalRService;
        private readonly ITelemetryService _telemetryService;
        private readonly IMatchesCachingService _matchesCachingService;
        private readonly IContestRequestMapCachingService _crMapCachingService;
        private readonly BMTNavigationService _navigationService;

        public MatchesBindingModel Model { get; }
        public DelegateCommand CloseTappedCommand { get; }

        /// <summary>
        /// Finds the match by id and overwrites its clock and scores as display strings, so minute
        /// 45 becomes "45'". A state for a match not in the list is ignored.
        /// </summary>
        private void UpdateMatchState(MatchState obj)
        {
            var match = Model.Matches.FirstOrDefault(m => m.Id == obj.matchId);
            if (match != null)
            {
                match.Minute = obj.minute + "'";
                match.AwayTeamScore = $"{obj.awayTeamScore}";
                match.HomeTeamScore = $"{obj.homeTeamScore}";
            }
        }

        /// <summary>
        /// Adds one incoming event to its match's detail list, newest first, skipping it if an
        /// identical entry is already there.
        /// </summary>
        private void UpdateMatches(MatchEvent model)
        {
            if (Model.Matches == null)
                return;

            try
            {
                var match = Model.Matches.FirstOrDefault(m => m.Id == model.MatchId);
                if (match != null)
                {
                    // The event's team decides the column: a team equal to the home team fills
                    // HomeTeamPlayer, and any other team fills AwayTeamPlayer.
                    if (match.HomeTeamId == model.TeamId)
                    {
                        // Duplicates are matched on player, formatted minute and converted type.
                        // The minute must use the same "45'" form as the stored entries, or
                        // repeated messages would be inserted twice.
                        if (!match.MatchesDetails.Where(p =>
                                    p.PlayerId == model.PersonId
                                    && p.Minute == $"{model.Minute}'"
                                    && p.Type == Converter.ToLocalMatchEventType(model.MatchEventType))
                                .Any())
                        {
                            // Insert at index 0 keeps the most recent event at the top. IsInDeck
                            // is true only when the player appears among the contest cards; with
                            // no contest map the null-conditional makes the comparison false.
                            match.MatchesDetails.Insert(0, new MatchDetailBindingModel
                            {
                                Type = Converter.ToLocalMatchEventType(model.MatchEventType),
                                Minute = $"{model.Minute}'",
                                HomeTeamPlayer = model.Name,
                                PlayerId = model.PersonId,
                                IsInDeck = Model.ContestExtendedMap?.ContestCards.FirstOrDefault(p => p.PlayerId == model.PersonId) != null
                            });
                        }
                    }
                    else
                    {
                        if (!match.MatchesDetails.Where(p =>
                                p.PlayerId == model.PersonId
                                && p.Minute == $"{model.Minute}'"
                                && p.Type == Converter.ToLocalMatchEventType(model.MatchEventType)).Any())
                        {
                            match.MatchesDetails.Insert(0, new MatchDetailBindingModel

                            {

                                Type = Converter.ToLocalMatchEventType(model.MatchEventType),

                                Minute = $"{model.Minute}'",

                                AwayTeamPlayer = model.Name,

                                PlayerId = model.PersonId,

                                IsInDeck = Model.ContestExtendedMap?.ContestCards.FirstOrDefault(p => p.PlayerId == model.PersonId) != null

                            });
                        }
                    }
                }
            }
            catch (Exception ex)
            {

                // Failures are only reported to telemetry, so one bad event does not stop later
                // updates.
                _telemetryService.TrackException(ex);

            }



        }

        /// <summary>
        /// CanExecute stays false while navigating back, and the close command observes it, so
        /// repeated taps cannot start a second navigation.
        /// </summary>
        private async Task Close()
        {
            CanExecute = false;

            await _navigationService.BackNavigate();
            CanExecute = true;
        }

        /// <summary>
        /// Loads the popup content for one contest, then starts live updates. The SignalR
        /// connection is opened only after Model.Matches is assigned, so incoming events have a
        /// list to update.
        /// </summary>
        private async Task Init(ContestBindingModel obj)
        {
            try
            {
                Model.CombinationId = obj.CombinationId;
                Model.CombinationName = obj.Competition;
                Model.CompetitionArea = obj.CompetitionArea;
                Model.IsLoading = true;
                Model.ContestExtendedMap = obj.ContestRequestMap;

                // The contest map is fetched from the cache only when the contest names a request
                // id and none was passed in.
                if(obj.ContestRequestId > 0 && Model.ContestExtendedMap == null)
                {
                    Model.ContestExtendedMap = await _crMapCachingService.Search(obj.ContestRequestId);
                }
                var matchesBind = new ObservableCollection<MatchBindingModel>();
                var matchDtos = await _matchesCachingService.Get(obj.CombinationId);
                if (matchDtos != null)
                {
                    var matches = matchDtos.ToList();
                    for (var i = 0; i < matches.Count(); i++)
                    {
                        // Upcoming and active combinations get no stored events, and the live
                        // messages supply them instead. Other statuses fetch each match's events
                        // one at a time and also pass the contest map.
                        if (obj.CombinationStatus == CombinationStatus.Upcoming || obj.CombinationStatus == CombinationStatus.Active)
                        {
                            var matchBind = new MatchBindingModel(matches[i], null);
                            matchesBind.Add(matchBind);

                        }
                        else
                        {
                            var events = await _matchesCachingService.GetEvents(matches[i].Id);
                            var matchBind = new MatchBindingModel(matches[i], events, Model.ContestExtendedMap);
                            matchesBind.Add(matchBind);

                        }
                    }
                }

                // The filled collection is assigned in one step, after the loop, rather than being
                // added to while it is bound.
                Model.Matches = matchesBind;

                Model.IsLoading = false;

                await _signalRService.StartConnection(obj.CombinationId);
            }
            catch (Exception ex)
            {
                // On any failure the loading flag is cleared, the error is tracked, and a generic
                // modal message is shown; no SignalR connection is opened.
                Model.IsLoading = false;

                _telemetryService.TrackException(ex);

                MessagingCenter.Send<object, MessageModel>(this, MessagingEvents.SetMessageModal, new MessageModel
                (
                    Translations.Get("Oops"),
                    Translations.Get("Error_Message")
                ));
            }
        }

        public override void Subscribe()
        {
            MessagingCenter.Subscribe<object, MatchEvent>(this, MessagingEvents.UpdateMatchEvent, (s, o) =>
            {
                UpdateMatches(o);
            });

            MessagingCenter.Subscribe<object, MatchState>(this, MessagingEvents.UpdateMatchState, (s, o) =>
            {
                UpdateMatchState(o);
            });
            MessagingCenter.Subscribe<object, ContestBindingModel>(this, MessagingEvents.SetMatchesPopup, async (s, o) =>
            {
                await Init(o);
            });
        }

        /// <summary>
        /// Match bindings are disposed first, then the three handlers registered by Subscribe are
        /// removed.
        /// </summary>
        public override void Unsubscribe()
        {
            Model.Matches.ForEach(x =>
            {
                x.Dispose();
            });
            MessagingCenter.Unsubscribe<object, MatchEvent>(this, MessagingEvents.UpdateMatchEvent);

            MessagingCenter.Unsubscribe<object, MatchState>(this, MessagingEvents.UpdateMatchState);
            MessagingCenter.Unsubscribe<object, ContestBindingModel>(this, MessagingEvents.SetMatchesPopup);
        }

        public MatchesViewModel(
            BMTNavigationService navigationService,
            IContestRequestMapCachingService crMapCachingService,
            ISignalRService signalRService,
            ITelemetryService telemetryService,
            IMatchesCachingService matchesCachingService)
        {
            Model = new MatchesBindingModel();
            _signalRService = signalRService;
            _telemetryService = telemetryService;
            _matchesCachingService = matchesCachingService;
            _crMapCachingService = crMapCachingService;
            _navigationService = navigationService;
            // The close command is enabled only while CanExecute is true, which Close toggles.
            CloseTappedCommand = new DelegateCommand(async () =>
            {
                await Close();
            }).ObservesCanExecute(() => CanExecute);

        }
    }
}
