/*
 * Keeps the signed-in user's contests in a carousel whose pages hold running, upcoming, finished
 * and winnings contests, and moves entries between those pages as contests start, end or are
 * claimed. Init loads every list from one combination-service call. Each Set method then turns its
 * list into ContestBindingModel items, adding date headers and looking up contest request maps in
 * the cache. Page order matters: the running page is kept at index 0, and the winnings page is
 * looked for as the last page. Subscribe, run from the constructor, links MessagingCenter events
 * and a one-second countdown timer to navigation and to the moves between pages, with collection
 * changes queued through Device.BeginInvokeOnMainThread. Most methods catch exceptions and pass
 * them to the telemetry service instead of rethrowing.
 */
using Talvoto.BeatMyTeam.API.DTOs.ContestService;
using Talvoto.BeatMyTeam.API.DTOs.CoreService;
using Talvoto.BeatMyTeam.API.DTOs.CoreService.Enums;
using Talvoto.BeatMyTeam.API.DTOs.Enums;
using Talvoto.BeatMyTeam.Resources;
using Talvoto.BeatMyTeam.Services.Interfaces;
using Talvoto.BeatMyTeam.XF.BindingModels;
using Talvoto.BeatMyTeam.XF.Enums;
using Talvoto.BeatMyTeam.XF.Events;
using Talvoto.BeatMyTeam.XF.Extensions;
using Talvoto.BeatMyTeam.XF.Helpers;
using Talvoto.BeatMyTeam.XF.Models;
using Talvoto.BeatMyTeam.XF.Services;
using Talvoto.BeatMyTeam.XF.Services.CachingServices;
using Talvoto.BeatMyTeam.XF.SignalR.Models;
using Talvoto.BeatMyTeam.XF.Views;
using Settings = Talvoto.BeatMyTeam.XF.Helpers.Settings;
using Talvoto.BeatMyTeam.XF.Views.Components.MyContest;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using static Talvoto.BeatMyTeam.XF.BindingModels.ContestBindingModel;
using static Talvoto.BeatMyTeam.XF.Enums.CombinationStatuses;
using static Talvoto.BeatMyTeam.XF.Events.MessagingEvents;

namespace Talvoto.BeatMyTeam.XF.ViewModels
{
    internal class ContestsViewModel : ViewModelBase
    {
        private readonly IContestService _contestService;
        /// <summary>
        /// Supplies contest request maps in three ways. Sync refreshes the entries for started
        /// combinations during Init. Search looks a map up by id while list items are built. Get
        /// filters cached maps with a predicate when a status change or the countdown needs the
        /// current status.
        /// </summary>
        private readonly IContestRequestMapCachingService _crMapCachingService;
        private readonly BMTNavigationService _navigationService;
        private readonly ITelemetryService _telemetryService;
        private readonly ICombinationService _combinationService;
        /// <summary>
        /// Opens the live connections for combination and contest ids; SetRunningContests and
        /// SetNewRunningContest reach it through the two SetSignalRConnections overloads.
        /// </summary>
        private readonly ISignalRService _signalRService;

        /// <summary>
        /// Holds the carousel pages and the tab flags, header text, loading and status flags the
        /// view binds to; it is created once in the constructor and never replaced.
        /// </summary>
        public ContestsBindingModel Model { get; }

        public DelegateCommand ShowRealContestsTappedCommand { get; }
        public DelegateCommand ShowStartedContestsTappedCommand { get; }
        public DelegateCommand ShowVirtualContestsTappedCommand { get; }
        public DelegateCommand ShowFinishedContestsTappedCommand { get; }
        public DelegateCommand ShowWinningsContestsTappedCommand { get; }
        public DelegateCommand ShowScheduledContestsTappedCommand { get; }
        public DelegateCommand ShowMoreEndedContestsTappedCommand { get; }
        /// <summary>
        /// Receives the page object the carousel has moved to and hands it to
        /// CarouselPositionChanged, which reads its runtime type.
        /// </summary>
        public DelegateCommand<object> CarouselPositionChangedCommand { get; }

        /// <summary>
        /// List form: passes all upcoming combination ids and started contest ids in one call;
        /// SetRunningContests uses it with only started contest ids.
        /// </summary>
        private async Task SetSignalRConnections(List<long> upcomingCombinationIds, List<long> startedContestIds = null)
        {
            await _signalRService.SetCombinationBasedConnections(upcomingCombinationIds, startedContestIds);
        }

        /// <summary>
        /// Single-id form, used by SetNewRunningContest with just the combination id of the contest
        /// that moved from upcoming to running.
        /// </summary>
        private async Task SetSignalRConnections(long? upcomingCombinationId, long? startedContestId = null)
        {
            await _signalRService.StartConnection(upcomingCombinationId, startedContestId);
        }

        /// <summary>
        /// Only the Ended status is handled; any other status leaves the switch without effect. The
        /// ended contest is matched to a running entry by combination id and handed to
        /// ProgressTimeEnd, which removes it from the running page and reloads the finished and
        /// winnings pages from the service.
        /// </summary>
        private async Task UpdateRunningContestStatusChanged(ContestStatusInfo contestStatusInfo)
        {
            try
            {
                switch (contestStatusInfo.ContestStatus)
                {
                    case ContestStatuses.Ended:
                        var startedContests = Model.RunningCarouselBindingModel;

                        // With no running page there is nothing to end, so the case is reported to
                        // telemetry and the method returns.
                        if (startedContests == null)
                        {
                            _telemetryService.TrackException(new Exception($"No Running Contest found to end for CombinationId {contestStatusInfo.CombinationId}"));
                            return;
                        }

                        var radio = startedContests.Contests.Where(c => c.CombinationId == contestStatusInfo.CombinationId).FirstOrDefault();
                        // A status for a combination that is not on the running page is ignored.
                        if (radio != null)
                        {
                            await ProgressTimeEnd(radio);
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
        /// Chooses the tab to show by priority: winnings first, then running, then upcoming. If
        /// none of the three pages exists, nothing changes.
        /// </summary>
        private void TabActions()
        {
            if (Model.WinningsCarouselBindingModel != null)
            {
                // The winnings branch asks listeners to show the claim prompt and sets only the
                // tab flags and header. Unlike the other two branches, it does not move
                // CarouseViewPosition or send ChangeContestTab.
                MessagingCenter.Send<object>(this, MessagingEvents.ShowClaimWinnings);
                CarouselPositionChanged(Model.WinningsCarouselBindingModel);
            }
            else if (Model.RunningCarouselBindingModel != null)
            {
                ShowStartedContestsTapped();
            }
            else if (Model.UpcommingCarouselBindingModel != null)
            {
                ShowUpcommingContestsTapped();
            }
        }
        private void UpdateMenuContestCount()
        {
            // The menu count is the number of non-header winnings entries; with no winnings page
            // or no Contests, the null checks fall through to 0. A page holding one date header
            // and two entries sends 2.
            MessagingCenter.Send<object, int>(this, MessagingEvents.SetMenuContestCount, Model.WinningsCarouselBindingModel?.Contests?.Count(c => !c.IsHeader) ?? 0);
        }

        /// <summary>
        /// The four Show...Tapped methods share one pattern and run on the main thread because they
        /// change bound state. Each finds its page in the carousel; when IndexOf finds it (index
        /// above -1), it moves the carousel there and tells listeners with ChangeContestTab. For a
        /// page that does not exist, IndexOf gets null and returns -1 as long as the carousel holds
        /// no null page. The position then stays, and CarouselPositionChanged returns at once on
        /// the null page.
        /// </summary>
        private void ShowStartedContestsTapped()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    var index = Model.CarouselBindingModel.IndexOf(Model.RunningCarouselBindingModel);

                    if (index > -1)
                    {
                        Model.CarouseViewPosition = index;
                        MessagingCenter.Send<object, int>(this, MessagingEvents.ChangeContestTab, Model.CarouseViewPosition);
                    }

                    CarouselPositionChanged(Model.RunningCarouselBindingModel);
                }
                catch (Exception ex)
                {
                    _telemetryService.TrackException(ex);
                }
            });

        }

        private void ShowFinishedContestsTapped()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    var index = Model.CarouselBindingModel.IndexOf(Model.EndedCarouselBindingModel);

                    if (index > -1)
                    {
                        Model.CarouseViewPosition = index;
                        MessagingCenter.Send<object, int>(this, MessagingEvents.ChangeContestTab, Model.CarouseViewPosition);
                    }
                    CarouselPositionChanged(Model.EndedCarouselBindingModel);
                }
                catch (Exception ex)
                {
                    _telemetryService.TrackException(ex);
                }
            });
        }

        /// <summary>
        /// Unlike the other three, this checks for the page first, so a missing winnings page
        /// leaves the flags and header untouched.
        /// </summary>
        private void ShowWinningsContestsTapped()
        {
            Device.BeginInvokeOnMainThread(() =>
             {
                 try
                 {
                     if (Model.WinningsCarouselBindingModel != null)
                     {
                         var index = Model.CarouselBindingModel.IndexOf(Model.WinningsCarouselBindingModel);

                         if (index > -1)
                         {
                             Model.CarouseViewPosition = index;
                             MessagingCenter.Send<object, int>(this, MessagingEvents.ChangeContestTab, Model.CarouseViewPosition);
                         }
                         CarouselPositionChanged(Model.WinningsCarouselBindingModel);
                     }
                 }
                 catch (Exception ex)
                 {
                     _telemetryService.TrackException(ex);
                 }
             });

        }

        private void ShowUpcommingContestsTapped()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    var index = Model.CarouselBindingModel.IndexOf(Model.UpcommingCarouselBindingModel);

                    if (index > -1)
                    {
                        Model.CarouseViewPosition = index;
                        MessagingCenter.Send<object, int>(this, MessagingEvents.ChangeContestTab, Model.CarouseViewPosition);
                    }
                    CarouselPositionChanged(Model.UpcommingCarouselBindingModel);
                }
                catch (Exception ex)
                {
                    _telemetryService.TrackException(ex);
                }
            });
        }

        /// <summary>
        /// Clears all four tab flags, then sets the one matching the page along with its translated
        /// header. The test is on the exact runtime type, so any other object, including a subclass
        /// of one of these pages, leaves every flag false and the header as it was. Null returns
        /// before the flags are cleared.
        /// </summary>
        private void CarouselPositionChanged(object obj)
        {
            if (obj == null) return;

            Model.WinningsContestIsActive = false;
            Model.StartedContestsIsActive = false;
            Model.FinishedContestsIsActive = false;
            Model.ScheduledContestsIsActive = false;

            if (obj.GetType() == typeof(ContestRunningCarouselBindingModel))
            {
                Model.StartedContestsIsActive = true;
                Model.Header = Translations.Get("RUNNING CONTESTS");
            }
            else if (obj.GetType() == typeof(ContestUpcommingCarouselBindingModel))
            {
                Model.ScheduledContestsIsActive = true;
                Model.Header = Translations.Get("UPCOMING CONTESTS");
            }
            else if (obj.GetType() == typeof(ContestEndedCarouselBindingModel))
            {
                Model.FinishedContestsIsActive = true;
                Model.Header = Translations.Get("FINISHED CONTESTS");
            }
            else if (obj.GetType() == typeof(ContestWinningsCarouselBindingModel))
            {
                Model.WinningsContestIsActive = true;
                Model.Header = Translations.Get("WINNINGS CONTESTS");
            }
        }

        /// <summary>
        /// For the given contest, the matching finished entry is refreshed through Update. The
        /// winnings entry with the same combination id is removed, along with its date header when
        /// it is the only entry on that date. Both lookups run before the main-thread block, so
        /// that block works on what the page held at call time.
        /// </summary>
        public void UpdateClaimWinnigs(ContestBindingModel model)
        {
            try
            {

                var endedContestToUpdate = Model.EndedCarouselBindingModel.Contests.FirstOrDefault(c => c.CombinationId == model.CombinationId);

                if (endedContestToUpdate != null)
                {
                    endedContestToUpdate.Update();
                }

                // Holds every winnings entry sharing the contest's start date, header included.
                var removingHeader = Model.WinningsCarouselBindingModel.Contests.Where(c => c.DateStart.Date == model.DateStart.Date).ToList();
                var removeClaim = Model.WinningsCarouselBindingModel.Contests.FirstOrDefault(c => c.CombinationId == model.CombinationId);

                Device.BeginInvokeOnMainThread(() =>
                {
                    // A count of two means the date header plus this entry, and index 0 is taken
                    // as the header, so no header is left without entries under it. A header with
                    // two entries on that date gives three, and the header stays.
                    if (removingHeader != null && removingHeader.Count() == 2)
                        Model.WinningsCarouselBindingModel.Contests.Remove(removingHeader[0]);

                    if (removeClaim != null)
                        Model.WinningsCarouselBindingModel.Contests.Remove(removeClaim);

                    if (Model.WinningsCarouselBindingModel != null)
                    {
                        // Counts entries that are not headers and have IsClaimed set. When none
                        // are left, IsWinning is cleared, the menu count goes to 0, and the
                        // winnings page is removed, but only when it is the last carousel page.
                        if (Model.WinningsCarouselBindingModel.Contests.Where(c => !c.IsHeader && c.IsClaimed).Count() == 0)
                        {
                            Model.IsWinning = false;
                            MessagingCenter.Send<object, int>(this, MessagingEvents.SetMenuContestCount, 0);
                            if (Model.CarouselBindingModel.Last() == Model.WinningsCarouselBindingModel)
                            {
                                Model.CarouselBindingModel.Remove(Model.CarouselBindingModel.Last());
                            }
                        }
                        else
                        {
                            // Otherwise listeners get AddClaimWinnigs, and the menu count becomes
                            // the number of remaining non-header entries with IsClaimed set.
                            MessagingCenter.Send(this, MessagingEvents.AddClaimWinnigs);
                            MessagingCenter.Send<object, int>(this, MessagingEvents.SetMenuContestCount, Model.WinningsCarouselBindingModel.Contests.Where(c => !c.IsHeader && c.IsClaimed).Count());
                        }
                    }
                });
            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(ex);
            }
        }

        /// <summary>
        /// Sent by a DeckViewModel. The matching contest's button shows EDIT when the deck holds at
        /// least one Person card that is not a coach, and ADD PLAYERS otherwise. A coach and two
        /// players give count 2 and EDIT; a coach alone gives 0 and ADD PLAYERS.
        /// </summary>
        private void UpdateDynamicButtonText(DeckViewModel deckModel)
        {
            try
            {
                // The running page is searched only when no upcoming page exists. When an upcoming
                // page exists but lacks the contest, running entries are not checked.
                if (Model.UpcommingCarouselBindingModel != null)
                {
                    var contest = Model.UpcommingCarouselBindingModel.Contests.FirstOrDefault(c => c.CombinationId == deckModel.Model.ContestBindingModel.CombinationId);
                    if (contest != null)
                    {
                        var count = deckModel.Model.PersonCarouselModel.DeckPersons.Where(p => p.CardType == CardType.Person && p.Coach == false).ToList().Count;
                        contest.ButtonDynamicText = count > 0 ? Translations.Get("EDIT") : Translations.Get("ADD PLAYERS");
                    }
                }
                else if (Model.RunningCarouselBindingModel != null)
                {
                    var contest = Model.RunningCarouselBindingModel.Contests.FirstOrDefault(c => c.CombinationId == deckModel.Model.ContestBindingModel.CombinationId);
                    if (contest != null)
                    {
                        var count = deckModel.Model.PersonCarouselModel.DeckPersons.Where(p => p.CardType == CardType.Person && p.Coach == false).ToList().Count;
                        contest.ButtonDynamicText = count > 0 ? Translations.Get("EDIT") : Translations.Get("ADD PLAYERS");
                    }
                }
            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(ex);
            }
        }

        /// <summary>
        /// Joins the finished, upcoming and running entries, in that order, into one new list, with
        /// date headers included and winnings left out. Missing pages or Contests are skipped, so
        /// the result can be empty but is never null. Callers take the first match, so an id found
        /// on more than one page resolves to the finished entry.
        /// </summary>
        private IEnumerable<ContestBindingModel> GetTotalContestBindingModel()
        {
            var list = new List<ContestBindingModel>();

            if (Model?.EndedCarouselBindingModel?.Contests != null)
            {
                list.AddRange(Model.EndedCarouselBindingModel.Contests);
            }

            if (Model?.UpcommingCarouselBindingModel?.Contests != null)
            {
                list.AddRange(Model.UpcommingCarouselBindingModel.Contests);
            }

            if (Model?.RunningCarouselBindingModel?.Contests != null)
            {
                list.AddRange(Model.RunningCarouselBindingModel.Contests);
            }

            return list;
        }

        /// <summary>
        /// Loads the first part of every list from one call that returns the user's combinations
        /// keyed by status, ListSize entries each from offset 0. The Set calls run in this order so
        /// the pages that get created appear as running, upcoming, finished, winnings, which is the
        /// order ProgressTimeEnd and UpdateClaimWinnigs depend on. A status missing from the result
        /// is passed as null, and that Set method then fetches its own list.
        /// </summary>
        public async Task Init()
        {
            try
            {
                var allContestsWithTypes = await _combinationService.AllWithStatusTypes(Model.ListSize, 0, Settings.UserInfo.Id);

                if (allContestsWithTypes != null)
                {
                    // Each started combination's cached map is synced first, because
                    // SetRunningContests drops any started combination whose map it cannot find in
                    // the cache.
                    if (allContestsWithTypes.TryGetValue(JoinedCombinationStatusesDto.Started, out var sc))
                    {
                        foreach (var c in sc)
                        {
                            await _crMapCachingService.Sync(c.Id);
                        }
                    }
                    await SetRunningContests(allContestsWithTypes.TryGetValue(JoinedCombinationStatusesDto.Started, out var source) ? source : null);
                    await SetUpcomingContests(allContestsWithTypes.TryGetValue(JoinedCombinationStatusesDto.Upcoming, out var source2) ? source2 : null);
                    await SetFinishedContests(allContestsWithTypes.TryGetValue(JoinedCombinationStatusesDto.Finished, out var source3) ? source3 : null);
                    await SetWinningsContests(allContestsWithTypes.TryGetValue(JoinedCombinationStatusesDto.Won, out var source4) ? source4 : null);
                }
                else
                {
                    // A null result is reported with the user id, and no page is built.
                    _telemetryService.TrackException(new Exception($"ConstestViewModel.Init() => allContestsWithTypes() is null : User ID : {Settings.UserInfo.Id}"));
                }
            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(ex);
            }
        }

        /// <summary>
        /// Acts only when the cached map still shows ScheduledDto or UpcomingDto and the new status
        /// is Started. The matching upcoming entry, skipping headers and training contests, loses
        /// its countdown text and is handed to RemainingTimeEnd on the main thread. That call moves
        /// it to the running page when the entry's own status is Scheduled or Started. A
        /// combination absent from the cache is ignored.
        /// </summary>
        private async Task CombinationStatusChanged(object s, CombinationStatusInfo combinationStatusInfo)
        {
            var combination = _crMapCachingService.Get(a => a.CombinationId == combinationStatusInfo.CombinationId).FirstOrDefault();

            if (combination != null)
            {
                if (combination.CombinationStatusId == (int)ScheduledDto || combination.CombinationStatusId == (int)UpcomingDto)
                {
                    if (combinationStatusInfo.CombinationStatus == Started)
                    {
                        var upcommingCombination = Model.UpcommingCarouselBindingModel.Contests.Where(
                           c => c.SimpleContestType != SimplifiedContestType.Training
                           && !c.IsHeader
                           && c.CombinationId == combination.CombinationId).FirstOrDefault();

                        if (upcommingCombination != null)
                        {
                            upcommingCombination.RemainingTime = null;

                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await RemainingTimeEnd(upcommingCombination);
                            });
                        }

                    }
                }
            }

        }

        /// <summary>
        /// Appends the next batch of finished contests. Existing entries are copied into a new
        /// collection, which replaces Contests in one assignment at the end, and show-more is
        /// hidden while loading.
        /// </summary>
        private async Task ShowMoreEndedContest()
        {
            var endedContests = Model.EndedCarouselBindingModel;
            var contests = new ObservableCollection<ContestBindingModel>(endedContests.Contests);
            endedContests.IsShowMore = false;
            Model.LoadingVisible = true;

            // PageIndex is read and then incremented, so a PageIndex of 1 requests page 1 of ten
            // entries and leaves 2 for the next tap.
            var combinationFromService = await _combinationService.GetFinishedCombinations(10, endedContests.PageIndex++, Settings.UserInfo.Id);

            if (combinationFromService != null)
            {
                Device.BeginInvokeOnMainThread(async () =>
               {
                   var finishedCombination = combinationFromService.ToList();

                   for (int i = 0; i < finishedCombination.Count(); i++)
                   {
                       // A fetched combination is skipped when an existing entry has a
                       // ContestRequestId equal to its Id, so entries already on the page are not
                       // added twice.
                       if (contests.FirstOrDefault(c => c.ContestRequestId == finishedCombination[i].Id) == null)
                       {
                           // The constructor taking the whole list and an index is used only to
                           // learn whether position i opens a new date group; when it does, that
                           // header goes in ahead of the entry.
                           var templateModel = new ContestBindingModel(finishedCombination, i);

                           if (templateModel.IsHeader)
                               contests.Add(templateModel);

                           contests.Add(new ContestBindingModel(finishedCombination[i], await _crMapCachingService.Search(finishedCombination[i].Id), true));
                       }
                   }

                   Model.LoadingVisible = false;
                   endedContests.Contests = contests;
                   // Show-more comes back only when a full batch of ten arrived; fewer leaves it
                   // hidden.
                   endedContests.IsShowMore = finishedCombination.Count == 10;
               });
            }
            else
            {
                _telemetryService.TrackException(new Exception($"combinationFromService is null for ShowMoreEndedContest() ==> userId : {Settings.UserInfo.Id}"));
            }
        }

        /// <summary>
        /// Picks a contest and sends it with EditDeckContest. It takes the second upcoming entry
        /// when the upcoming page has more than one, otherwise the first running entry, otherwise
        /// the second finished entry. Index 1 passes over entry 0, which the Set methods fill with
        /// a date header when the first contest opens a group. The chosen contest's map is
        /// refreshed from the cache. If no branch applies, the message carries whatever
        /// Models.ContestModel.ContestBindingModel already held.
        /// </summary>
        private async Task GetFirstJoinedTraining()
        {
            try
            {
                if (Model.UpcommingCarouselBindingModel.Contests.Count > 1)
                {
                    if (Model.UpcommingCarouselBindingModel.Contests[1] is ContestBindingModel model)
                    {
                        Models.ContestModel.ContestBindingModel = model;
                        Models.ContestModel.ContestBindingModel.ContestRequestMap = await _crMapCachingService.Search(model.ContestRequestId);
                    }
                }
                else if (Model.RunningCarouselBindingModel != null)
                {
                    var model = Model.RunningCarouselBindingModel.Contests[0];
                    if (model != null)
                    {
                        Models.ContestModel.ContestBindingModel = model;
                        Models.ContestModel.ContestBindingModel.ContestRequestMap = await _crMapCachingService.Search(model.ContestRequestId);
                    }
                }
                else if (Model.EndedCarouselBindingModel != null && Model.EndedCarouselBindingModel.Contests.Count > 1)
                {
                    var model = Model.EndedCarouselBindingModel.Contests[1];
                    if (model != null)
                    {
                        Models.ContestModel.ContestBindingModel = model;
                        Models.ContestModel.ContestBindingModel.ContestRequestMap = await _crMapCachingService.Search(model.ContestRequestId);
                    }
                }
                MessagingCenter.Send<object, ContestBindingModel>(this, MessagingEvents.EditDeckContest, Models.ContestModel.ContestBindingModel);
            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(ex);
            }
        }

        /// <summary>
        /// Navigates back, and only after that completes checks whether a winnings page still
        /// exists; without one, the AllWinningsClaimed popup is shown.
        /// </summary>
        private async Task CheckIsLastClaimWinnings()
        {
            await _navigationService.BackNavigate();
            if (Model.WinningsCarouselBindingModel == null)
            {
                await _navigationService.Navigate(new AllWinningsClaimed(), PageType.Popup);
            }
        }

        /// <summary>
        /// Looks the contest up by ContestId on the finished, upcoming and running pages; an
        /// unknown id does nothing. The entry is stored in Models.ContestModel.ContestBindingModel,
        /// and the JoinContest page is opened before SetStartedContest is sent. Any subscriber
        /// created with that page is therefore registered when the message goes out.
        /// </summary>
        private async Task NavigateSpecificContest(long contestId)
        {
            var combination = GetTotalContestBindingModel().Where(s => s.ContestId == contestId).FirstOrDefault();

            if (combination != null)
            {
                Models.ContestModel.ContestBindingModel = combination;
                await _navigationService.Navigate(new JoinContest(), PageType.Page);
                MessagingCenter.Send<object, ContestBindingModel>(this, SetStartedContest, combination);
            }
        }

        /// <summary>
        /// Follows the same order of store, navigate, then message, for the Deck page with
        /// JoinDeckContest; the entry is refreshed with Update once the message has gone out.
        /// </summary>
        private async Task NavigateJoinDeck(ContestBindingModel o)
        {
            Models.ContestModel.ContestBindingModel = o;
            await _navigationService.Navigate(new Deck(), PageType.Page);
            MessagingCenter.Send<object, ContestBindingModel>(this, JoinDeckContest, o);
            o.Update();
        }

        /// <summary>
        /// Takes an ended contest off the running page, provided an entry with the same
        /// ContestRequestId is there. The removal runs on the main thread. When it empties the
        /// running page, IsRunning goes false and carousel page 0 is removed, which depends on the
        /// running page being first: Init adds it first and SetNewRunningContest inserts it at 0.
        /// </summary>
        private async Task ProgressTimeEnd(ContestBindingModel obj)
        {
            try
            {
                if (Model.RunningCarouselBindingModel != null)
                {
                    if (Model.RunningCarouselBindingModel.Contests.Where(p => p.ContestRequestId == obj.ContestRequestId).Any())
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            try
                            {
                                Model.RunningCarouselBindingModel.Contests.Remove(obj);
                                if (Model.RunningCarouselBindingModel.Contests.Count == 0)
                                {
                                    Model.IsRunning = false;
                                    Model.CarouselBindingModel.RemoveAt(0);
                                }
                                // Both Set methods fetch from the service when given no list, then
                                // either replace the contents of an existing page or add the page.
                                await SetFinishedContests();
                                await SetWinningsContests();
                            }
                            catch (Exception ex)
                            {
                                _telemetryService.TrackException(ex);
                            }
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(ex);
            }
        }

        /// <summary>
        /// Scheduled or upcoming contests with a positive ContestRequestId open their deck for
        /// editing, using the training deck for training contests. Every other case, such as a
        /// started contest or one with ContestRequestId 0, opens JoinContest with
        /// SetStartedContest. The contest is stored before either navigation.
        /// </summary>
        private async Task NavigateEditContest(ContestBindingModel o)
        {
            Models.ContestModel.ContestBindingModel = o;

            if ((o.CombinationStatus == CombinationStatus.Scheduled || o.CombinationStatus == CombinationStatus.Upcoming) && o.ContestRequestId > 0)
            {

                if (o.SimpleContestType == SimplifiedContestType.Training)
                {
                    await _navigationService.Navigate(new DeckTraining(), PageType.Page);
                }
                else
                {
                    await _navigationService.Navigate(new Deck(), PageType.Page);
                }
                MessagingCenter.Send<object, ContestBindingModel>(this, EditDeckContest, o);
            }
            else
            {
                await _navigationService.Navigate(new JoinContest(), PageType.Page);
                MessagingCenter.Send<object, ContestBindingModel>(this, SetStartedContest, o);
            }

        }

        /// <summary>
        /// Only contests whose status is Scheduled or Started move to the running page; any other
        /// status is ignored.
        /// </summary>
        private async Task RemainingTimeEnd(ContestBindingModel model)
        {
            try
            {
                switch (model.CombinationStatus)
                {
                    case CombinationStatus.Scheduled:
                    case CombinationStatus.Started:
                        await SetNewRunningContest(model);
                        break;
                }
            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(ex);
            }
        }

        /// <summary>
        /// Opens the claim popup, then initialises the popup's view model with the contest. If the
        /// current binding context is not a ClaimWinningsViewModel, the as-cast gives null and the
        /// call throws. Any failure navigates back, is reported, and shows a translated error
        /// message.
        /// </summary>
        private async Task NavigateClaimWinnings(ContestBindingModel o)
        {
            try
            {
                await _navigationService.Navigate(new ClaimWinnings(), PageType.Popup);
                await (_navigationService.CurrentBindingContext as ClaimWinningsViewModel).Init(o);
            }
            catch (Exception ex)
            {
                await _navigationService.BackNavigate();
                _telemetryService.TrackException(ex);
                MessagingCenter.Send<object, MessageModel>(this, SetMessageModal, new MessageModel(Translations.Get("Oops"), Translations.Get("Error_Message")));
            }

        }

        /// <summary>
        /// Moves a contest from the upcoming page to the running page, doing nothing when its
        /// combination id is not on the upcoming page. The work is queued on the main thread, so
        /// the LoadingVisible reset at the end runs as soon as the work is queued, not when it
        /// finishes.
        /// </summary>
        private async Task SetNewRunningContest(ContestBindingModel obj)
        {
            Model.LoadingVisible = true;
            try
            {
                var upcommingCombination = Model.UpcommingCarouselBindingModel.Contests.FirstOrDefault(c => c.CombinationId == obj.CombinationId);

                if (upcommingCombination != null)
                {

                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        try
                        {
                            Model.IsRunning = true;

                            // A contest already on the running page ends the call early, so
                            // repeated start signals do not add it twice.
                            if (Model.RunningCarouselBindingModel != null)
                            {
                                if (Model.RunningCarouselBindingModel.Contests.FirstOrDefault(c => c.CombinationId == obj.CombinationId) != null)
                                {
                                    return;
                                }
                            }
                            else
                            {
                                // With no running page yet, one is inserted at index 0 so that
                                // running contests stay on the first carousel page, where
                                // ProgressTimeEnd expects them.
                                Model.CarouselBindingModel.Insert(0, new ContestRunningCarouselBindingModel()
                                {
                                    Contests = new ObservableCollection<ContestBindingModel>()
                                }
                                    );
                                Model.RunningCarouselBindingModel.Contests = new ObservableCollection<ContestBindingModel>();
                            }

                            // The running page gets a copy built from obj and is then sorted with
                            // CompareTo, before the upcoming entry is removed.
                            var running = new ContestBindingModel(obj);
                            Model.RunningCarouselBindingModel.Contests.Add(running);

                            Model.RunningCarouselBindingModel.Contests.Sort((a, b) => a.CompareTo(b));
                            Model.UpcommingCarouselBindingModel.Contests.Remove(upcommingCombination);

                            // Finds dates with a single upcoming entry left, which after the
                            // removal catches a date header whose only contest has just moved. For
                            // example, if upcoming holds a Mon header, A, a Tue header, B and C,
                            // moving A leaves Mon with one entry, so the Mon header goes. At most
                            // one such entry is removed per call.
                            var otherSameDateUpcomings = Model.UpcommingCarouselBindingModel.Contests
                                .GroupBy(c => c.DateStart.Date)
                                .Where(cc => cc.Count() == 1)
                                .Select(s => s.Key);

                            if (otherSameDateUpcomings.Any())
                            {
                                var item = Model.UpcommingCarouselBindingModel.Contests.FirstOrDefault(c => otherSameDateUpcomings.Contains(c.DateStart.Date));
                                Model.UpcommingCarouselBindingModel.Contests.Remove(item);
                            }

                            // Opens the live connection for the moved combination alone.
                            await SetSignalRConnections(upcomingCombinationId: upcommingCombination.CombinationId);
                        }
                        catch (Exception ex)
                        {
                            _telemetryService.TrackException(ex);
                        }
                    });
                }
            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(ex);
            }

            Model.LoadingVisible = false;
        }

        /// <summary>
        /// Works the same way as NavigateSpecificContest but matches on ContestRequestId.
        /// </summary>
        private async Task NavigateSpecificContestRequest(long contestRequestId)
        {
            var combination = GetTotalContestBindingModel()
                    .Where(s => s.ContestRequestId == contestRequestId)
                    .FirstOrDefault();

            if (combination != null)
            {
                Models.ContestModel.ContestBindingModel = combination;
                await _navigationService.Navigate(new JoinContest(), PageType.Page);
                MessagingCenter.Send<object, ContestBindingModel>(this, SetStartedContest, combination);
            }
        }

        /// <summary>
        /// Adds a contest to the upcoming page, or with no argument only re-sorts it, after
        /// switching every entry's IsTimer off. On the main thread, an absent Contests collection
        /// is created first. A contest already present by combination id ends the call. Otherwise a
        /// date header is added when none exists for its start date, and a copy of the contest goes
        /// in.
        /// </summary>
        private async Task SetNewUpcommingContest(ContestBindingModel model = null)
        {
            try
            {
                Model.LoadingVisible = true;
                Model.UpcommingCarouselBindingModel.Contests.ForEach(c => c.IsTimer = false);

                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        if (Model.UpcommingCarouselBindingModel.Contests == null)
                        {
                            Model.UpcommingCarouselBindingModel.Contests = new ObservableCollection<ContestBindingModel>();
                        }

                        if (model != null)
                        {
                            if (Model.UpcommingCarouselBindingModel.Contests.FirstOrDefault(c => c.CombinationId == model.CombinationId) != null)
                            {
                                return;
                            }
                            if (Model.UpcommingCarouselBindingModel.Contests.Where(ih => ih.IsHeader && ih.DateStart.Date == model.DateStart.Date).Any() == false)
                                Model.UpcommingCarouselBindingModel.Contests.Add(new ContestBindingModel() { IsHeader = true, DateStart = model.DateStart });

                            Model.UpcommingCarouselBindingModel.Contests.Add(new ContestBindingModel(model));
                        }

                        // New entries are appended at the end, so this CompareTo sort is what puts
                        // them in place.
                        Model.UpcommingCarouselBindingModel.Contests.Sort((a, b) => a.CompareTo(b));
                        Model.LoadingVisible = false;


                    }
                    catch (Exception ex)
                    {
                        _telemetryService.TrackException(ex);
                    }
                });
            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(ex);
            }
        }

        /// <summary>
        /// Builds the running page from the given list or, when that is null or empty, from a fetch
        /// of up to 100 started combinations. Entries are ordered by start date and marked Started.
        /// A combination whose map is not in the cache is skipped and reported as a telemetry event
        /// with the user id and request id.
        /// </summary>
        private async Task SetRunningContests(IEnumerable<JoinedCombinationDto> combinationFromService = null)
        {
            Model.LoadingVisible = true;

            try
            {
                if (combinationFromService == null || !combinationFromService.Any())
                {
                    combinationFromService = await _combinationService.GetStartedCombinations(100, 0, Settings.UserInfo.Id);
                }

                var combinations = combinationFromService.OrderBy(c => c.Combination.StartDate).ToList();
                var StartedContests = new ObservableCollection<ContestBindingModel>();

                for (int i = 0; i < combinations.Count(); i++)
                {
                    var combination = combinations[i];
                    var map = await _crMapCachingService.Search(combination.Id);

                    if (map != null)
                    {
                        var running = new ContestBindingModel(combination, map);
                        running.CombinationStatus = CombinationStatus.Started;
                        StartedContests.Add(running);
                    }
                    else
                    {
                        _telemetryService.TrackEvent("Contest request map (running) was not found in cache",
                            new Dictionary<string, string>
                            {
                                { "userid", Settings.UserInfo.Id.ToString() },
                                { "contestrequestid", combination.Id.ToString() }
                            });
                    }
                }

                // The connection task is not awaited, so the page is built without waiting for it,
                // and an exception inside that call does not reach the catch below. Only entries
                // whose map has a ContestId contribute an id.
                if (combinations.Any())
                {
                    //HubConnection signalR connection
                    SetSignalRConnections(
                        upcomingCombinationIds: null,
                        startedContestIds: StartedContests
                            .Where(ss => ss.ContestRequestMap.ContestId.HasValue)
                            .Select(s => s.ContestRequestMap.ContestId.Value)
                            .ToList());
                }

                // The page is added only when at least one entry was built, and the carousel moves
                // to position 0. LoadingVisible is left on here; during Init it is cleared at the
                // end of SetWinningsContests, the last step.
                Model.IsRunning = StartedContests.Count > 0;

                if (Model.IsRunning)
                {
                    Model.CarouselBindingModel.Add(new ContestRunningCarouselBindingModel() { Contests = StartedContests });
                    Model.CarouseViewPosition = 0;
                }
            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(ex);
            }
        }

        /// <summary>
        /// Builds the upcoming page from the given list or from a fetch of 11 scheduled
        /// combinations, one more than the ten shown. With 11 results only the first ten are used;
        /// with 7, all seven are.
        /// </summary>
        private async Task SetUpcomingContests(IEnumerable<JoinedCombinationDto> combinationFromService = null)
        {
            Model.LoadingVisible = true;

            if (combinationFromService == null || !combinationFromService.Any())
            {
                // The fetch sits outside the try, so a service exception propagates to the caller,
                // where Init reports it.
                combinationFromService = await _combinationService.GetScheduledCombinations(11, 0, Settings.UserInfo.Id);
            }

            try
            {
                var ScheduledContests = new ObservableCollection<ContestBindingModel>();
                var combinations = combinationFromService.OrderBy(c => c.Combination.StartDate).ToList();
                var index = combinations.Count == 11 ? 10 : combinations.Count;

                for (int i = 0; i < index; i++)
                {
                    var templateModel = new ContestBindingModel(combinations, i);

                    if (templateModel.IsHeader)
                        ScheduledContests.Add(templateModel);

                    // Entries whose map is missing from the cache are left out; the rest get the
                    // map's contest card count and are marked Scheduled.
                    var map = await _crMapCachingService.Search(combinations[i].Id);

                    if (map != null)
                    {
                        var amapContestCards = map.ContestCards.Count();
                        var upcoming = new ContestBindingModel(combinations[i], map, amapContestCards);
                        upcoming.CombinationStatus = CombinationStatus.Scheduled;
                        ScheduledContests.Add(upcoming);
                    }
                }

                var countAll = ScheduledContests.Where(c => !c.IsHeader).Count();

                // This page is added even when empty, unlike the running and winnings pages.
                Model.CarouselBindingModel.Add(new ContestUpcommingCarouselBindingModel() { Contests = ScheduledContests, IsShowMore = index == 11 });
            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(ex);
            }
        }

        /// <summary>
        /// Builds the finished page, newest first, from the given list or from a fetch of ten
        /// finished combinations. Each map lookup has its own try, so a failure drops only that
        /// entry. The first call adds the page; later calls, such as those from ProgressTimeEnd,
        /// replace the existing page's Contests.
        /// </summary>
        private async Task SetFinishedContests(IEnumerable<JoinedCombinationDto> combinationFromService = null)
        {
            if (combinationFromService == null || !combinationFromService.Any())
            {
                combinationFromService = await _combinationService.GetFinishedCombinations(10, 0, Settings.UserInfo.Id);
            }

            if (combinationFromService != null && combinationFromService.Any())
            {
                combinationFromService = combinationFromService.OrderByDescending(o => o.Combination.StartDate);
            }

            try
            {
                var FinishedContests = new ObservableCollection<ContestBindingModel>();
                var combinations = combinationFromService.ToList();

                for (int i = 0; i < combinations.Count(); i++)
                {
                    var templateModel = new ContestBindingModel(combinations, i);

                    if (templateModel.IsHeader)
                        FinishedContests.Add(templateModel);

                    var combination = combinations[i];

                    try
                    {
                        var map = await _crMapCachingService.Search(combination.Id);
                    
                        if (map != null)
                        {
                            var finished = new ContestBindingModel(combination, map, true);
                            finished.CombinationStatus = CombinationStatus.Finished;
                            FinishedContests.Add(finished);
                        }
                    }
                    catch (Exception ex)
                    {
                        _telemetryService.TrackException(ex);
                    }
                }
                
                if (Model.EndedCarouselBindingModel == null)
                {
                    // The count includes date headers, so ten contests over three dates give 13
                    // entries and turn show-more on.
                    Model.CarouselBindingModel.Add(new ContestEndedCarouselBindingModel() { Contests = FinishedContests, IsShowMore = FinishedContests.Count > 10 });
                }
                else
                {
                    Model.EndedCarouselBindingModel.Contests = FinishedContests;
                }
            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(ex);
            }
        }

        /// <summary>
        /// Builds the winnings page from the given list or from a fetch of ListSize winning
        /// combinations, using the combination data only, with no map lookup. IsWinning reflects
        /// whether any entry was built. The page is then added or its contents replaced, and the
        /// menu count gets the number of non-header entries, or 0.
        /// </summary>
        private async Task SetWinningsContests(IEnumerable<JoinedCombinationDto> combinationFromService = null)
        {
            var WinnigsContests = new ObservableCollection<ContestBindingModel>();

            if (combinationFromService == null || !combinationFromService.Any())
            {
                combinationFromService = await _combinationService.GetWinningsCombinations(Model.ListSize, 0, Settings.UserInfo.Id);
            }

            try
            {
                var combinations = combinationFromService.ToList();

                for (int i = 0; i < combinations.Count(); i++)
                {
                    var templateModel = new ContestBindingModel(combinations, i);

                    if (templateModel.IsHeader)
                        WinnigsContests.Add(templateModel);

                    var winning = new ContestBindingModel(combinations[i]);
                    WinnigsContests.Add(winning);
                }

                Model.IsWinning = WinnigsContests.Count > 0;

                if (Model.IsWinning)
                {
                    if (Model.WinningsCarouselBindingModel == null)
                    {
                        Model.CarouselBindingModel.Add(new ContestWinningsCarouselBindingModel() { Contests = WinnigsContests });
                    }
                    else
                    {
                        Model.WinningsCarouselBindingModel.Contests = WinnigsContests;
                    }
                    MessagingCenter.Send<object, int>(this, MessagingEvents.SetMenuContestCount, WinnigsContests.Where(c => !c.IsHeader).Count());
                }
                else
                {
                    MessagingCenter.Send<object, int>(this, MessagingEvents.SetMenuContestCount, 0);
                }
            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(ex);
            }
            // This sits outside the try, so loading ends even after a failure; it clears the
            // loading state set by the earlier Set methods in Init and ProgressTimeEnd.
            Model.LoadingVisible = false;
        }

        /// <summary>
        /// The IsSubscribed guard keeps a second call from registering every handler, and the
        /// timer, twice.
        /// </summary>
        public override void Subscribe()
        {
            if (IsSubscribed)
                return;

            IsSubscribed = true;

            // Back navigation, then the all-claimed popup when no winnings page is left.
            MessagingCenter.Subscribe<object>(this, ClaimWinningsEnded, async o =>
            {
                await CheckIsLastClaimWinnings();
            });

            MessagingCenter.Subscribe<object>(this, ContestTabsAction, s =>
            {
                TabActions();
            });

            // The DeckViewModel that sends the message is itself the argument.
            MessagingCenter.Subscribe<DeckViewModel>(this, MessagingEvents.UpdateDynamicButtonText, UpdateDynamicButtonText);

            MessagingCenter.Subscribe<object>(this, GetFirstTraining, async o =>
            {
                await GetFirstJoinedTraining();
            });

            MessagingCenter.Subscribe<ContestBindingModel>(this, MessagingEvents.NavigateJoinDeck, async o =>
            {
                await NavigateJoinDeck(o);
            });
            MessagingCenter.Subscribe<ContestBindingModel>(this, MessagingEvents.ProgressTimeEnd, async obj =>
            {
                await ProgressTimeEnd(obj);
            });
            MessagingCenter.Subscribe<ContestBindingModel>(this, MessagingEvents.NavigateEditContest, async o =>
            {
                await NavigateEditContest(o);
            });
            MessagingCenter.Subscribe<object, long>(this, MessagingEvents.NavigateSpecificContest, async (s, o) =>
            {
                await NavigateSpecificContest(o);
            });
            MessagingCenter.Subscribe<object, long>(this, MessagingEvents.NavigateSpecificContestRequest, async (s, o) =>
            {
                await NavigateSpecificContestRequest(o);
            });
            MessagingCenter.Subscribe<ContestBindingModel>(this, MessagingEvents.NavigateClaimWinnings, async o =>
            {
                await NavigateClaimWinnings(o);
            });
            // Training contests reach the running page through this message, since
            // CombinationStatusChanged and the countdown skip training entries.
            MessagingCenter.Subscribe<JoinContestViewModel, ContestBindingModel>(this, StartTraining, async (s, o) =>
            {
                await SetNewRunningContest(o);
            });

            MessagingCenter.Subscribe<object, ContestStatusInfo>(this, UpdateContestStatus, async (s, o) =>
            {
                await UpdateRunningContestStatusChanged(o);
            });

            MessagingCenter.Subscribe<DeckViewModel, ContestBindingModel>(this, MessagingEvents.SetNewUpcommingContest, async (s, o) =>
            {
                await SetNewUpcommingContest(o);
            });

            // The int sent with the message is not used; the count is recomputed from the winnings
            // page.
            MessagingCenter.Subscribe<object, int>(this, MessagingEvents.UpdateMenuContestCount, (s, o) =>
            {
                UpdateMenuContestCount();
            });


            MessagingCenter.Subscribe<object, CombinationStatusInfo>(this, UpdateCombinationStatus, async (s, o) =>
            {
                await CombinationStatusChanged(s, o);
            });


            // Every second, while Model.IsReady is true, updates countdowns on non-training
            // upcoming entries. IsReady is cleared during a pass and set again at its end, so a
            // tick arriving while a pass is still running does nothing. Returning true keeps the
            // timer going.
            Device.StartTimer(TimeSpan.FromSeconds(1), () =>
            {
                if (!Model.IsReady)
                    return true;

                Model.IsReady = false;

                try
                {
                    if (Model.UpcommingCarouselBindingModel != null)
                    {
                        var upcommongs = Model.UpcommingCarouselBindingModel.Contests.Where(c => c.SimpleContestType != SimplifiedContestType.Training && !c.IsHeader);

                        foreach (var item in upcommongs)
                        {
                            // Only contests starting within three hours get a countdown, which
                            // also keeps the span under a day, as the hh format shows hours
                            // without days. For example, a start of 14:00 with now at 12:30 gives
                            // 01:30:00; at 10:00 the entry is four hours away and left alone.
                            if (DateTime.Now.AddHours(3) >= item.DateStart)
                            {
                                var timeSpan = item.DateStart - DateTime.Now;
                                if (timeSpan > TimeSpan.FromSeconds(1))
                                {
                                    item.RemainingTime = timeSpan.ToString(@"hh\:mm\:ss", Settings.DateTimeCulture);
                                }
                                else
                                {
                                    // At one second or less the text becomes Starting, and the
                                    // cached map decides whether the contest has started; if so,
                                    // the entry takes that map and the Started status.
                                    item.RemainingTime = Translations.Get("Starting");
                                    var map = _crMapCachingService.Get(c => c.ContestRequestId == item.ContestRequestId).FirstOrDefault();
                                    if (map != null && map.CombinationStatusId == (int)CombinationStatus.Started)
                                    {
                                        item.ContestRequestMap = map;
                                        item.CombinationStatus = CombinationStatus.Started;

                                        // RemainingTimeEnd is queued instead of called here, so
                                        // moving the entry off the upcoming page is not done from
                                        // inside this loop over the same Contests.
                                        Device.BeginInvokeOnMainThread(async () =>
                                        {
                                            await RemainingTimeEnd(item);
                                        });
                                    }
                                }
                            }
                        }
                    }

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // Listeners get CheckTimer after each pass that did not throw.
                        MessagingCenter.Send(this, MessagingEvents.CheckTimer);
                    });

                }
                catch (Exception ex)
                {
                    _telemetryService.TrackException(ex);
                }

                Model.IsReady = true;
                return true;
            });

        }

        /// <summary>
        /// Has no body, so the handlers and timer registered in Subscribe stay active after this is
        /// called.
        /// </summary>
        public override void Unsubscribe()
        {
        }

        /// <summary>
        /// Builds the binding model, keeps the services, wires the commands and subscribes at once,
        /// so messages and the countdown timer are live before Init loads any list.
        /// </summary>
        public ContestsViewModel(
            IContestService contestService,
            IContestRequestMapCachingService crMapCachingService,
            BMTNavigationService navigationService,
            ITelemetryService telemetryService,
            ICombinationService combinationService,
            ISignalRService signalRService)
        {
            Model = new ContestsBindingModel();

            _contestService = contestService;
            _crMapCachingService = crMapCachingService;
            _navigationService = navigationService;
            _telemetryService = telemetryService;
            _combinationService = combinationService;
            _signalRService = signalRService;

            ShowStartedContestsTappedCommand = new DelegateCommand(ShowStartedContestsTapped);
            ShowFinishedContestsTappedCommand = new DelegateCommand(ShowFinishedContestsTapped);
            ShowWinningsContestsTappedCommand = new DelegateCommand(ShowWinningsContestsTapped);
            // The scheduled command shows the upcoming page.
            ShowScheduledContestsTappedCommand = new DelegateCommand(ShowUpcommingContestsTapped);
            CarouselPositionChangedCommand = new DelegateCommand<object>(CarouselPositionChanged);
            // Appends the next batch of finished contests.
            ShowMoreEndedContestsTappedCommand = new DelegateCommand(async () => await ShowMoreEndedContest());

            Subscribe();
        }
    }
}
