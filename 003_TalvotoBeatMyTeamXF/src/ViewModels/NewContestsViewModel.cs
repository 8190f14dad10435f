/*
 * Drives the new-contests screen. It loads this week's and next week's game days from the week and
 * game-day services, groups cached scheduled combinations into one contest list per day for two
 * carousels, and loads training contests with rewarded-ad flags. Init runs the three loaders
 * concurrently. After that, selection, date, countdown and button-text state lives in Model, which
 * every handler reads and changes. Most work is started by MessagingCenter messages registered
 * once in Subscribe, which the constructor calls. Most handlers catch exceptions and report them
 * to telemetry instead of rethrowing.
 */
using Talvoto.BeatMyTeam.API.DTOs.Ads;
using Talvoto.BeatMyTeam.API.DTOs.ContestService;
using Talvoto.BeatMyTeam.API.DTOs.Enums;
using Talvoto.BeatMyTeam.API.DTOs.Shared;
using Talvoto.BeatMyTeam.Services.Interfaces;
using Talvoto.BeatMyTeam.XF.BindingModels;
using Talvoto.BeatMyTeam.XF.Enums;
using Talvoto.BeatMyTeam.XF.Events;
using Talvoto.BeatMyTeam.XF.Helpers;
using Talvoto.BeatMyTeam.XF.Models;
using Talvoto.BeatMyTeam.XF.Services;
using Talvoto.BeatMyTeam.XF.Services.CachingServices;
using Talvoto.BeatMyTeam.XF.Views;
using Settings = Talvoto.BeatMyTeam.XF.Helpers.Settings;
using Talvoto.BeatMyTeam.XF.Views.Components.NewContest;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Talvoto.BeatMyTeam.XF.ViewModels
{

    public class NewContestsViewModel : ViewModelBase
    {
        #region -- Public properties --
        /// <summary>
        /// Single shared state object for the screen. The loaders fill it, and every command and
        /// message handler reads and changes it.
        /// </summary>
        public NewContestsBindingModel Model { get; }
        #endregion

        #region -- Private helpers --
        private readonly IWeekService _weekService;
        private readonly ITelemetryService _telemetryService;
        /// <summary>
        /// Supplies the rewarded-video ad settings, including the daily cap and ad id. These decide
        /// whether a training is offered behind an ad.
        /// </summary>
        private readonly AdsViewModel _adsViewModel;
        private readonly IContestService _contestService;
        private readonly IFTUEViewService _fTUEViewService;
        private readonly IGameDaysService _gameDayService;
        private readonly BMTNavigationService _navigationService;
        private readonly IJoinAnimationService _iJoinAnimationService;
        /// <summary>
        /// Maps a contest request id to its request map. The map's card count decides whether a
        /// this-week contest shows EDIT or ADD PLAYERS.
        /// </summary>
        private readonly IContestRequestMapCachingService _crMapCachingService;
        /// <summary>
        /// Source of all scheduled combinations. The loaders filter it by game day to fill each
        /// carousel page.
        /// </summary>
        private readonly IScheduledCombinationsCachingService _scheduledMatchesCachingService;
        private readonly ICompetitionsCachingService _competitionsCachingService;
        private readonly IInventoryPersonsCachingService _inventoryPersonsCachingService;
        #endregion

        #region -- Public Command --

        /// <summary>
        /// The two week-switch commands observe CanExecute, so they are disabled while a switch is
        /// running. The carousel commands receive the new carousel position as a boxed int.
        /// </summary>
        public DelegateCommand ShowInfoContestCommand { get; }
        public DelegateCommand ShowInfoTrainingCommand { get; }
        public DelegateCommand ShowNextWeekDaysTappedCommand { get; }
        public DelegateCommand ShowCurrentWeekDaysTappedCommand { get; }

        public DelegateCommand<object> JoinContestTappedCommand { get; }
        public DelegateCommand<object> CarouselItemChangedCommand { get; }
        public DelegateCommand<object> NextWeekCarouselItemChangedCommand { get; }
        #endregion

        #region -- Private methodes --   
        /// <summary>
        /// Recomputes the displayed date from the selected day's Number relative to today's Number.
        /// Next-week days are offset by seven. Example: today's Number is 3, and day 5 of next week
        /// is selected. The index becomes 5 + 7 = 12, so the date is UtcNow plus 9 days.
        /// </summary>
        private void UpdateCurrentDate()
        {
            // CurrentDayIndex is set only once SetThisWeekDays has found this week's days. Until
            // then there is no reference day, so nothing is computed.
            if (Model.CurrentDayIndex == -1) { return; }

            try
            {
                Model.SelectedDayIndex = Convert.ToInt32(Model.SelectedDay.Number);
                Model.SelectedDayIndex = Model.IsNextWeek ? Model.SelectedDayIndex + 7 : Model.SelectedDayIndex;
                Model.CurrentDate = DateTime.UtcNow.AddDays(Model.SelectedDayIndex - Model.CurrentDayIndex);
                // Gives the abbreviated weekday name in the app culture, upper-cased, for the same
                // offset date as CurrentDate.
                Model.CurrentDay = DateTime.UtcNow.AddDays(Model.SelectedDayIndex - Model.CurrentDayIndex).ToString("ddd", Settings.DateTimeCulture).ToUpper();
            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(ex);
            }
        }

        /// <summary>
        /// Called on each CheckTimer message. It drops this-week contests that are about to start,
        /// and it refreshes the countdown text of training contests that are cooling down.
        /// </summary>
        private void CheckTimer()
        {
            // Re-entrancy guard. If a tick arrives while the previous one is still running, the
            // new tick is skipped. Both try blocks catch everything, so the flag is always cleared
            // at the end.
            if (Model.IsCheckTimer) { return; }
            Model.IsCheckTimer = true;
            try
            {
                //Removing Available Soon contests
                if (Model.CarouselNewContest != null)
                {
                    // Candidates come from every day page, but they are removed only from pages 0
                    // and 1. The 15-minute window matches the filter SetThisWeekDays applies when
                    // it loads. ToList materializes the query first, because removing from the
                    // collection while it is being enumerated would throw.
                    foreach (var item in Model.CarouselNewContest.SelectMany(m => m).Where(c => (c.DateStart - DateTime.Now) <= TimeSpan.FromMinutes(15)).ToList())
                    {
                        if (Model.CarouselNewContest[0] != null)
                        {
                            var startNow = Model.CarouselNewContest[0].FirstOrDefault(c => c.CombinationId == item.CombinationId);
                            if (startNow != null)
                            {
                                Model.CarouselNewContest[0].Remove(startNow);
                                // Removing a contest can change how many joinable contests the
                                // first page has, so the count is broadcast again after each
                                // removal.
                                CheckAvailableCount();
                            }
                        }

                        // The count check guards the second page, since near the end of the week
                        // the carousel may hold a single page.
                        if (Model.CarouselNewContest.Count > 1 && Model.CarouselNewContest[1] != null)
                        {
                            var startNow = Model.CarouselNewContest[1].FirstOrDefault(c => c.CombinationId == item.CombinationId);
                            if (startNow != null)
                            {
                                Model.CarouselNewContest[1].Remove(startNow);
                                CheckAvailableCount();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(new Exception($" Model.CarouselNewContest => Message: {ex.Message} && InnerException :{ex.InnerException}"));
            }
            try
            {
                if (Model.VirtualContests != null)
                    foreach (var o in Model.VirtualContests.Where(v => v.IsTimer))
                    {
                        // The cooldown ends at last join plus cooldown. Example: joined 20 minutes
                        // ago with a 30-minute cooldown gives 10:00. If LastJoinedUtc is null, the
                        // difference is null, and the comparison with one second is false.
                        var lastJoinedTime = o.LastJoinedUtc?.Add(o.CooldownTime);
                        var currentTime = DateTime.UtcNow;
                        var differenceTime = lastJoinedTime - currentTime;
                        // Under one second left, the training is switched back through
                        // TimeElapsed. Otherwise the remaining time is shown as minutes:seconds.
                        if (differenceTime < TimeSpan.FromSeconds(1))
                            o.TimeElapsed();
                        else
                            o.JoinText = (lastJoinedTime - currentTime)?.ToString("mm\\:ss", Settings.DateTimeCulture);
                    }

            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(new Exception($" Model.VirtualContests => Message: {ex.Message} && InnerException :{ex.InnerException}"));
            }
            Model.IsCheckTimer = false;
        }

        /// <summary>
        /// Counts the contests on the first carousel page whose button text is exactly the
        /// translated JOIN, and broadcasts that number. With no pages, nothing is sent. With a page
        /// but no joinable contest, 0 is sent.
        /// </summary>
        private void CheckAvailableCount()
        {
            try
            {
                if (Model.CarouselNewContest.Any())
                {
                    var notStarted = Model.CarouselNewContest.First().Where(c => c.ButtonDynamicText == Translations.Get("JOIN"));
                    if (notStarted.Any())
                        MessagingCenter.Send<object, int>(this, MessagingEvents.SetAvailableJoinContestCount, notStarted.Count());
                    else
                        MessagingCenter.Send<object, int>(this, MessagingEvents.SetAvailableJoinContestCount, 0);



                }
            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(ex);
            }
        }

        /// <summary>
        /// Handles a swipe in the this-week carousel. The carousel has only the pages from today
        /// onward, so the position must be shifted to a CurrentWeekDays index. Example: 5 pages
        /// means 2 past days, so position 1 maps to day 3.
        /// </summary>
        private void CarouselItemChanged(object obj)
        {


            if (obj == null) { return; }
            // SelectedDay is null until SetThisWeekDays has picked today, so swipes before loading
            // finishes are ignored.
            if (Model.SelectedDay == null) { return; }
            try
            {

                Model.CurrentPosition = (int)obj;
                int weekDayselected = (7 - Model.CarouselNewContest.Count + Model.CurrentPosition.Value);

                // Only one day chip may be active, so all are cleared before the selected one is
                // set.
                Model.CurrentWeekDays.ForEach(d => d.IsActive = false);
                Model.CurrentWeekDays[weekDayselected].IsActive = true;

                Model.SelectedDay = Model.CurrentWeekDays[weekDayselected];
                // Remembered so that switching back from next week restores this day.
                Model.LastThisWeekSelectedDay = Model.CurrentWeekDays[weekDayselected];
                UpdateCurrentDate();
            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(ex);
            }
        }

        /// <summary>
        /// Copies the deck's inventory person count onto every this-week contest with the same
        /// combination id. Next-week contests are not touched here.
        /// </summary>
        private void UpdatePlayerCount(DeckViewModel obj)
        {
            Model.CarouselNewContest.ForEach
            (
                c =>
                {
                    var localContestBindingModel = c.Where(nc => nc.CombinationId == obj.Model.ContestBindingModel.CombinationId).FirstOrDefault();
                    if (localContestBindingModel != null)
                    {
                        localContestBindingModel.AvailablePlayers = obj.Model.PersonCarouselModel.InventoryPersons.Count();
                    }
                }
            );
        }

        /// <summary>
        /// The next-week carousel always has one page per day from the first day, so the position
        /// is used directly as the NextWeekDays index with no offset.
        /// </summary>
        private void NextWeekCarouselItemChanged(object obj)
        {
            try
            {
                Model.NextWeekDays.ForEach(d => d.IsActive = false);
                Model.NextWeekDays[(int)obj].IsActive = true;

                Model.SelectedDay = Model.NextWeekDays[(int)obj];
                // Remembered so that ShowNextWeekDaysTapped can restore this selection.
                Model.LastNetWeekSelectedDay = Model.NextWeekDays[(int)obj];
                UpdateCurrentDate();
            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(ex);
            }
        }

        /// <summary>
        /// Sets the button text of the deck's contest in both weeks. It shows EDIT when the deck
        /// holds at least one non-coach person card and ADD PLAYERS otherwise.
        /// </summary>
        private void UpdateDynamicButtonText(DeckViewModel deckModel)
        {
            try
            {
                ContestBindingModel currentContest = Model.CarouselNewContest.SelectMany(m => m).FirstOrDefault(nc => nc.CombinationId == deckModel.Model.ContestBindingModel.CombinationId);

                if (currentContest != null)
                {
                    var persons = deckModel.Model.PersonCarouselModel.DeckPersons.Where(p => p.CardType == CardType.Person && p.Coach == false).ToList();
                    currentContest.ButtonDynamicText = persons.Count > 0 ? Translations.Get("EDIT") : Translations.Get("ADD PLAYERS");
                }

                ContestBindingModel currentContestInNext = Model.CarouselNextNewContest.SelectMany(m => m).FirstOrDefault(nc => nc.CombinationId == deckModel.Model.ContestBindingModel.CombinationId);

                if (currentContestInNext != null)
                {
                    var persons = deckModel.Model.PersonCarouselModel.DeckPersons.Where(p => p.CardType == CardType.Person && p.Coach == false).ToList();
                    currentContestInNext.ButtonDynamicText = persons.Count > 0 ? Translations.Get("EDIT") : Translations.Get("ADD PLAYERS");
                }
            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(ex);
            }
        }

        /// <summary>
        /// Turns a tapped day chip into a carousel page index and broadcasts it so the view can
        /// scroll. Example: in this week with 5 pages, chip index 4 gives 4 - (7 - 5) = 2.
        /// CanExecute is lowered while this runs.
        /// </summary>
        private void ShowNewContestsTapped(WeekDayBindingModel weekDay)
        {
            CanExecute = false;
            if (Model.IsNextWeek)
            {
                int getIndex = Model.NextWeekDays.IndexOf(weekDay);
                // Next week is offset by the number of missing next-week days rather than by the
                // this-week page count.
                MessagingCenter.Send<object, int>(this, MessagingEvents.ChangeNextNewContestTab, (getIndex - (7 - Model.NextWeekDays.Count)));

            }
            else
            {
                int getIndex = Model.CurrentWeekDays.IndexOf(weekDay);
                MessagingCenter.Send<object, int>(this, MessagingEvents.ChangeNewContestTab, (getIndex - (7 - Model.CarouselNewContest.Count)));
            }
            CanExecute = true;
        }

        /// <summary>
        /// Loads both weeks and the training contests concurrently and waits for all three.
        /// SetTodayDate runs on the main thread only after the loaders finish.
        /// </summary>
        public async Task Init()
        {
            await Task.WhenAll(new List<Task>
            {
                SetNextWeekDays(),
                SetThisWeekDays(),
                SetTrainingContest()
            });
            Device.BeginInvokeOnMainThread(() =>
            {
                Model.SetTodayDate();
            });
        }

        /// <summary>
        /// Picks the contest to join next. It takes the first this-week contest, in day then start
        /// order, whose button text contains the translated JOIN. If there is none, it takes the
        /// first such contest in next week. A failure, such as a null button text, gives null.
        /// </summary>
        private ContestBindingModel GetNextContest()
        {
            try
            {
                var contest = Model.CarouselNewContest.SelectMany(m => m).FirstOrDefault(c => c.ButtonDynamicText.Contains(Translations.Get("JOIN")));
                if (contest != null)
                {
                    return contest;
                }
                return Model.CarouselNextNewContest.SelectMany(m => m).FirstOrDefault(c => c.ButtonDynamicText.Contains(Translations.Get("JOIN")));
            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(ex);
                return null;
            }
        }

        /// <summary>
        /// Moves the open deck to the next joinable contest. It replaces the shared ContestModel
        /// contest, refreshes it, and tells the deck page to reload. JoinDeckContest is also
        /// handled by this class in UpdateContestBind.
        /// </summary>
        private async Task UpdateCurrentContest()
        {
            try
            {
                var updateContestBind = GetNextContest();
                if (updateContestBind != null)
                {
                    ContestModel.ContestBindingModel = updateContestBind;
                    updateContestBind.Update();
                    MessagingCenter.Send<object>(this, MessagingEvents.RefreshDeckPage);
                    MessagingCenter.Send<object, ContestBindingModel>(this, MessagingEvents.JoinDeckContest, updateContestBind);
                }
                else
                {
                    // With nothing left to join, a popup is shown, and the loading indicator
                    // raised by the sender is cleared.
                    await _navigationService.Navigate(new NoMoreAvailableContest(), PageType.Popup);
                    MessagingCenter.Send<object, bool>(this, MessagingEvents.SetLoading, false);
                }

            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(ex);
            }
        }

        /// <summary>
        /// Same choice as UpdateCurrentContest, but it asks for navigation to the join deck, with
        /// the contest as the message sender.
        /// </summary>
        private async Task JoinAvailableContest()
        {
            try
            {
                var contest = GetNextContest();
                if (contest != null)
                {
                    MessagingCenter.Send(contest, MessagingEvents.NavigateJoinDeck);
                }
                else
                {
                    await _navigationService.Navigate(new NoMoreAvailableContest(), PageType.Popup);
                    MessagingCenter.Send<object, bool>(this, MessagingEvents.SetLoading, false);
                }

            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(ex);
            }
        }

        //Get NextWeekDays & Contests
        private async Task SetNextWeekDays()
        {
            try
            {
                // Builds next week's day list. If the week or its days are missing, the list stays
                // empty, and the next line throws into the catch, so the next-week carousel is not
                // built.
                GameWeekDto nextWeek = await _weekService.GetNextWeek();
                var newNextWeek = new ObservableCollection<WeekDayBindingModel>();
                if (nextWeek != null)
                {
                    var day = await _gameDayService.Get(nextWeek.Id);
                    if (day != null)
                    {
                        var days = day.ToList();
                        for (int i = 0; i < days.Count; i++)
                        {
                            GameDayDto item = days[i];
                            newNextWeek.Add(new WeekDayBindingModel(item));
                        }
                    }
                }
                Model.NextWeekDays = newNextWeek;
                Model.NextCurrentPosition = 0;
                Model.NextWeekDays[0].IsActive = true;

                // Builds exactly seven day pages, one per NextWeekDays entry. If there are fewer
                // than seven days, indexing throws and the catch leaves the carousel with only the
                // pages built so far.
                Model.CarouselNextNewContest = new ObservableCollection<ObservableCollection<ContestBindingModel>>();
                for (int i = 0; i < 7; i++)
                {
                    ObservableCollection<ContestBindingModel> bindNewContest = new ObservableCollection<ContestBindingModel>();
                    // Takes the cached combinations for this game day, excluding status ids 4 and
                    // 5. They are sorted by game-day start and then by combination start.
                    var combinationFromService = _scheduledMatchesCachingService.Get()
                                                                                .Where(x => x.GameDay.Id == Model.NextWeekDays[i].Id
                                                                                         && x.CombinationStatusId != 4
                                                                                         && x.CombinationStatusId != 5)
                                                                                .ToList();
                    if (combinationFromService != null)
                    {
                        var combinationFromServiceList = combinationFromService.OrderBy(c => c.GameDay.StartDate)
                                                                               .ThenBy(c => c.StartDate)
                                                                               .ToList();
                        var combinationsCount = combinationFromServiceList.Count;

                        for (int j = 0; j < combinationsCount; ++j)
                        {
                            var combination = combinationFromServiceList[j];
                            var item = new ContestBindingModel(combination);
                            // A request id of 0 means there is no request to look up, so the cache
                            // is searched only for non-zero ids.
                            if (item.ContestRequestId != 0)
                            {
                                var crMap = await _crMapCachingService.Search(item.ContestRequestId);
                                if (crMap != null) {
                                    item.ContestRequestMap = crMap;
                                }
                            }
                            bindNewContest.Add(item);
                        }
                    }

                    Model.CarouselNextNewContest.Add(bindNewContest);
                }
            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(ex);
            }
        }
        private async Task SetThisWeekDays()
        {
            try
            {
                // The loading indicator stays up until the days and carousel are built. It is also
                // cleared in the catch, so a failure does not leave it showing.
                Model.LoadingIsVisible = true;
                GameWeekDto thisWeek = await _weekService.GetThisWeek();
                var newThisWeek = new ObservableCollection<WeekDayBindingModel>();
                // Both collections are replaced before any await result is used, so handlers never
                // see the previous load's pages mixed with new ones.
                Model.CurrentWeekDays = new ObservableCollection<WeekDayBindingModel>();
                Model.CarouselNewContest = new ObservableCollection<ObservableCollection<ContestBindingModel>>();
                if (thisWeek != null)
                {
                    var day = await _gameDayService.Get(thisWeek.Id);
                    if (day != null)
                    {
                        var days = day.ToList();
                        for (int i = 0; i < days.Count; i++)
                        {
                            GameDayDto item = days[i];
                            newThisWeek.Add(new WeekDayBindingModel(item));
                        }
                    }
                }
                if (newThisWeek.Count > 0)
                {
                    Model.CurrentWeekDays = newThisWeek;
                    // Converts .NET's Sunday-first DayOfWeek, taken in UTC, into a Monday-first
                    // index. Monday gives 0, and Sunday gives -1, which becomes 6.
                    int getDay = ((int)DateTime.UtcNow.DayOfWeek) - 1;
                    if (getDay == -1)
                    {
                        getDay = 6;
                    }

                    // Days before today cannot be chosen. Example: on Wednesday, getDay is 2, so
                    // Monday and Tuesday are disabled.
                    for (int i = 0; i < getDay; i++)
                    {
                        Model.CurrentWeekDays[i].IsDisabled = true;
                    }
                    Model.SelectedDay = Model.CurrentWeekDays[getDay];
                    // Today's Number becomes the fixed reference that UpdateCurrentDate offsets
                    // from, and also the first selection.
                    Model.CurrentDayIndex = Model.SelectedDayIndex = Convert.ToInt32(Model.SelectedDay.Number);
                    UpdateCurrentDate();

                    // Binding To CarouselView
                    for (int i = getDay; i < 7; i++)
                    {
                        ObservableCollection<ContestBindingModel> bindNewContest = new ObservableCollection<ContestBindingModel>();
                        var combinationFromService = _scheduledMatchesCachingService.Get()
                                                                                    .Where(x => x.GameDay.Id == Model.CurrentWeekDays[i].Id && x.CombinationStatusId != 4 && x.CombinationStatusId != 5)
                                                                                    .ToList();
                        if (combinationFromService != null)
                        {
                            var combinationFromServiceList = combinationFromService.OrderBy(c => c.GameDay.StartDate)
                                                                                   .ThenBy(c => c.StartDate)
                                                                                   .ToList();
                            var combinationsCount = combinationFromServiceList.Count;

                            for (int j = 0; j < combinationsCount; ++j)
                            {
                                var combination = combinationFromServiceList[j];
                                // Contests starting within 15 minutes, local time, are left out.
                                // CheckTimer later removes those that cross the same limit while
                                // the screen is open.
                                if (combination.StartDate.Value.ToLocalTime() - DateTime.Now > TimeSpan.FromMinutes(15))
                                {
                                    var item = new ContestBindingModel(combination);
                                    if (item.ContestRequestId != 0)
                                    {
                                        var crMap = await _crMapCachingService.Search(item.ContestRequestId);
                                        if (crMap != null) {
                                            item.ContestRequestMap = crMap;
                                            // A request map with no cards means the user has not
                                            // picked players yet.
                                            item.ButtonDynamicText = crMap.ContestCards.Count() == 0 ? Translations.Get("ADD PLAYERS") : Translations.Get("EDIT");
                                        }
                                    }
                                    bindNewContest.Add(item);
                                }
                            }
                        }
                        Model.CarouselNewContest.Add(bindNewContest);
                    }


                    // With a fully built carousel, this argument is 7 - (7 - getDay) - getDay = 0.
                    // The first page, today, is selected, and the active chip and date are set.
                    CarouselItemChanged(7 - Model.CarouselNewContest.Count - getDay);
                }
                Model.LoadingIsVisible = false;
                // The joinable count is broadcast once the first page is filled.
                CheckAvailableCount();
            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(ex);
                Model.LoadingIsVisible = false;
            }
        }

        /// <summary>
        /// If a training is already active, it is opened. Otherwise a rewarded ad is offered for
        /// the first training type while the daily ad cap allows it. When the cap is reached, a
        /// message says no trainings are available.
        /// </summary>
        private async Task JoinNextTraining()
        {
            try
            {
                var activeTraining = Model.VirtualContests
                    .FirstOrDefault(t => t.IsActive);
                if (activeTraining != null)
                {
                    await NavigateTraining(activeTraining);
                }
                else
                {
                    var adsModel = _adsViewModel.GetAdByType(AdType.VContestOpenContest);
                    if (!adsModel.DailyCapReached)
                    {
                        // First() throws when there are no training contests. The catch then
                        // reports it, and nothing is shown.
                        _adsViewModel.ShowRewardedVideoAd(adsModel.AdId, Model.VirtualContests.First().ContestTypeId);
                    }
                    else
                    {
                        MessagingCenter.Send<object, MessageModel>(this, MessagingEvents.SetMessageModal, new MessageModel(Translations.Get("Oops"), Translations.Get("No trainings are available, try again later")));
                    }
                }
            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(ex);
            }
        }

        /// <summary>
        /// Reloads the training contests for the current user. It also runs again on JoinTraining
        /// and SetDivisionChanged messages.
        /// </summary>
        private async Task SetTrainingContest()
        {
            try
            {
                Model.VContestLoadingIsVisible = true;
                var adsModel = _adsViewModel.GetAdByType(AdType.VContestOpenContest);
                var virtualContestsStatuses = await _contestService.GetVirtuals(Settings.UserInfo.Id);
                var vContests = new ObservableCollection<VirtualContestBindingModel>();

                if (virtualContestsStatuses is null)
                {
                    // A null server reply is reported, and the list is replaced with an empty
                    // collection.
                    _telemetryService.TrackException(new Exception($"Server returns NULL for Training Mode statuses for userID {Settings.UserInfo.Id}"));
                }
                else
                {
                    foreach (var vc in virtualContestsStatuses)
                    {
                        var item = new VirtualContestBindingModel(vc);
                        // Only trainings that are neither active nor disabled are offered behind
                        // an ad, and only while the daily cap is not reached.
                        if (!adsModel.DailyCapReached && !item.IsActive && !item.IsDisabled)
                        {
                            item.IsAds = true;
                            item.AdsId = adsModel.AdId;
                        }

                        vContests.Add(item);
                    }
                }
                Model.VirtualContests = vContests;

                Model.VContestLoadingIsVisible = false;
            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(ex);
            }
        }

        /// <summary>
        /// Switches the day strip to next week and restores the day last chosen there.
        /// UpdateCurrentDate then adds the seven-day offset.
        /// </summary>
        private async Task ShowNextWeekDaysTapped()
        {
            CanExecute = false;
            Model.IsNextWeek = true;
            Model.SelectedDay = Model.LastNetWeekSelectedDay;
            UpdateCurrentDate();
            CanExecute = true;
        }

        /// <summary>
        /// Switches back to this week, restores the last this-week day, and recomputes the date
        /// without the offset.
        /// </summary>
        private async Task ShowCurrentWeekDaysTapped()
        {
            CanExecute = false;
            Model.IsNextWeek = false;
            Model.SelectedDay = Model.LastThisWeekSelectedDay;
            UpdateCurrentDate();
            CanExecute = true;
        }

        /// <summary>
        /// Refreshes the first contest matching the joined combination in each week. Each week has
        /// its own try, so a failure in one week does not skip the other. The joinable count is
        /// broadcast again afterwards.
        /// </summary>
        private async Task UpdateContestBind(ContestBindingModel model)
        {
            try
            {
                var thisWeekBind = Model.CarouselNewContest.SelectMany(m => m).Where(s => s.CombinationId == model.CombinationId);
                if (thisWeekBind != null)
                {
                    var thisWeek = thisWeekBind.FirstOrDefault();
                    if (thisWeek != null)
                    {
                        thisWeek.Update();

                    }
                }
            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(ex);
            }
            try
            {
                var nextWeekBind = Model.CarouselNextNewContest.SelectMany(m => m).Where(s => s.CombinationId == model.CombinationId);
                if (nextWeekBind != null)
                {
                    var nextWeek = nextWeekBind.FirstOrDefault();
                    if (nextWeek != null)
                    {
                        nextWeek.Update();
                    }
                }
            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(ex);
            }

            CheckAvailableCount();
        }


        /// <summary>
        /// Shows a rewarded video for this training's ad id and contest type.
        /// </summary>
        private async Task ShowTrainingAds(VirtualContestBindingModel o)
        {
            _adsViewModel.ShowRewardedVideoAd(o.AdsId, o.ContestTypeId);
        }

        /// <summary>
        /// Opens a training deck. It plays the join animation, then replaces the shared
        /// ContestModel contest with a new one that starts now and has the training's type. It then
        /// navigates, broadcasts the join, and shows the first-join guide until the user's
        /// first-time flow is completed.
        /// </summary>
        private async Task NavigateTraining(VirtualContestBindingModel o)
        {
            try
            {
                await _iJoinAnimationService.ShowField();
                ContestModel.ContestBindingModel = new ContestBindingModel()
                {
                    DateStart = DateTime.Now,
                    ContestTypeId = o.ContestTypeId
                };
                await _navigationService.Navigate(new DeckTraining(), PageType.Page);
                // The deck page receives the contest through this message. This class also handles
                // the message, in UpdateContestBind.
                MessagingCenter.Send<object, ContestBindingModel>(this, MessagingEvents.JoinDeckContest, ContestModel.ContestBindingModel);
                if (!Settings.UserInfo.FtueCompleted)
                {
                    await _fTUEViewService.ShowFirstJoinGuide();
                }
            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(ex);
            }
        }

        /// <summary>
        /// Runs after a training was opened through an ad. If the daily cap is now reached, the ad
        /// flag is cleared on every training. Otherwise it is cleared only on trainings of the
        /// chosen type. Then the training opens.
        /// </summary>
        private async Task NavigateTrainingAds(VirtualContestBindingModel o)
        {
            if (_adsViewModel.GetAdByType(AdType.VContestOpenContest).DailyCapReached)
            {
                Model.VirtualContests.ForEach(t => t.IsAds = false);
            }
            else
            {
                var training = Model.VirtualContests.FirstOrDefault(t => t.ContestTypeId == o.ContestTypeId);
                if (training != null)
                {
                    training.IsAds = false;
                }
            }
            await NavigateTraining(o);
        }
    


        /// <summary>
        /// Recomputes the available-player count of every contest in both weeks from the inventory
        /// cache. Contests whose competition is not cached keep their current count.
        /// </summary>
        private async Task OnPersonsRefreshed()
        {
            // Don't keep track of the inventory persons count, but instead fetch it from the cache
            if (Model.CarouselNewContest != null)
            {
                foreach (var contestBindingModel in Model.CarouselNewContest.SelectMany(c => c))
                {
                    var comp = _competitionsCachingService.Get(contestBindingModel.CompetitionId);
                    if (comp != null) {
                        contestBindingModel.AvailablePlayers = _inventoryPersonsCachingService.GetPlayersCount(contestBindingModel.TeamIds.ToArray(), contestBindingModel.CompetitionId, comp.HasDynamicPlayerPool);
                    }
                }
            }
            if (Model.CarouselNextNewContest != null)
            {
                foreach (var contestBindingModel in Model.CarouselNextNewContest.SelectMany(c => c))
                {
                    var comp = _competitionsCachingService.Get(contestBindingModel.CompetitionId);
                    if (comp != null)
                    {
                        contestBindingModel.AvailablePlayers = _inventoryPersonsCachingService.GetPlayersCount(contestBindingModel.TeamIds.ToArray(), contestBindingModel.CompetitionId, comp.HasDynamicPlayerPool);
                    }
                }
            }
        }
        #endregion

        #region -- Overrides --

        /// <summary>
        /// Registers every message handler once. IsSubscribed stops a second call from adding
        /// duplicate handlers, which would run each action twice.
        /// </summary>
        public override void Subscribe()
        {
            if (IsSubscribed) { return; }
            IsSubscribed = true;

            MessagingCenter.Subscribe<object>(this, MessagingEvents.JoinNextTraining, async s =>
            {
                await JoinNextTraining();
            });

            // Timer ticks are accepted only when the sender is a ContestsViewModel.
            MessagingCenter.Subscribe<ContestsViewModel>(this, MessagingEvents.CheckTimer, s =>
            {
                CheckTimer();
            });

            MessagingCenter.Subscribe<object>(this, MessagingEvents.JoinAvailableContest, async s =>
            {
                await JoinAvailableContest();
            });

            MessagingCenter.Subscribe<object>(this, MessagingEvents.UpdateCurrentContest, async s =>
            {
                await UpdateCurrentContest();
            });

            // Loading is started by the NewContests view sending this message, not by the
            // constructor.
            MessagingCenter.Subscribe<NewContests>(this, MessagingEvents.SetNewContestInit, async o =>
            {
                await Init();
            });

            MessagingCenter.Subscribe<WeekDayBindingModel>(this, MessagingEvents.ChangeWeekDay, ShowNewContestsTapped);

            MessagingCenter.Subscribe<DeckViewModel>(this, MessagingEvents.SetPlayerCountNewContest, UpdatePlayerCount);

            MessagingCenter.Subscribe<object>(this, MessagingEvents.JoinTraining, async o =>
            {
                await SetTrainingContest();
            });

            MessagingCenter.Subscribe<DeckViewModel>(this, MessagingEvents.UpdateDynamicButtonText, UpdateDynamicButtonText);

            MessagingCenter.Subscribe<object>(this, MessagingEvents.SetDivisionChanged, async o =>
            {
                await SetTrainingContest();
            });

            MessagingCenter.Subscribe<VirtualContestBindingModel>(this, MessagingEvents.ShowTrainingAds, async o =>
            {
                await ShowTrainingAds(o);
            });

            MessagingCenter.Subscribe<VirtualContestBindingModel>(this, MessagingEvents.NavigateTraining, async o =>
            {
                await NavigateTraining(o);
            });
            // Matches the sends in UpdateCurrentContest and NavigateTraining, so a contest joined
            // anywhere updates its card here.
            MessagingCenter.Subscribe<object, ContestBindingModel>(this, MessagingEvents.JoinDeckContest, async (s, o) =>
            {
                await UpdateContestBind(o);
            });

            MessagingCenter.Subscribe<VirtualContestBindingModel>(this, MessagingEvents.NavigateTrainingAds, async o =>
            {
                await NavigateTrainingAds(o);
            });

            // Both the refresh and the initial inventory load lead to the same recount from the
            // cache.
            MessagingCenter.Subscribe<object>(this, MessagingEvents.PersonsRefreshed, async obj =>
            {
                await OnPersonsRefreshed();
            });

            MessagingCenter.Subscribe<object>(this, MessagingEvents.InventoryPersonsLoaded, async x =>
            {
                await OnPersonsRefreshed();
            });

        }

        public override void Unsubscribe()
        {
        }
        #endregion

        #region -- Constructor --

        public NewContestsViewModel(IWeekService weekService,
                                    AdsViewModel adsViewModel,
                                    IGameDaysService gameDayService,
                                    IFTUEService fTUEService,
                                    IFTUEViewService fTUEViewService,
                                    IContestService contestService,
                                    IContestRequestMapCachingService crMapCachingService,
                                    BMTNavigationService navigationService,
                                    IScheduledCombinationsCachingService scheduledCombinationsCachingService,
                                    ICompetitionsCachingService competitionsCachingService,
                                    ITelemetryService telemetryService,
                                    UserProfileService userProfileService,
                                    IJoinAnimationService iJoinAnimationService,
                                    IInventoryPersonsCachingService inventoryPersonsCachingService)
        {
            // All fields are assigned before Subscribe, at the end, because the handlers use them.
            Model = new NewContestsBindingModel();
            _iJoinAnimationService = iJoinAnimationService;
            _crMapCachingService = crMapCachingService;
            _weekService = weekService;
            _telemetryService = telemetryService;
            _adsViewModel = adsViewModel;
            _gameDayService = gameDayService;
            _contestService = contestService;
            _fTUEViewService = fTUEViewService;
            _navigationService = navigationService;
            _scheduledMatchesCachingService = scheduledCombinationsCachingService;
            _competitionsCachingService = competitionsCachingService;
            _inventoryPersonsCachingService = inventoryPersonsCachingService;

            // Swipe commands for the two carousels. This week's positions need the missing-day
            // offset, and next week's do not.
            CarouselItemChangedCommand = new DelegateCommand<object>(CarouselItemChanged);
            NextWeekCarouselItemChangedCommand = new DelegateCommand<object>(NextWeekCarouselItemChanged);
            // The info toggles only flip a visibility flag. They do not depend on CanExecute.
            ShowInfoContestCommand = new DelegateCommand(() =>
            {
                Model.InfoContestIsVisible = !Model.InfoContestIsVisible;
            });
            ShowInfoTrainingCommand = new DelegateCommand(() =>
            {
                Model.InfoTrainingIsVisible = !Model.InfoTrainingIsVisible;
            });

            // The week-switch commands observe CanExecute, so they become unavailable while a
            // switch or a day-chip tap is in progress.
            ShowNextWeekDaysTappedCommand = new DelegateCommand(async () => await ShowNextWeekDaysTapped()).ObservesCanExecute(() => CanExecute);
            ShowCurrentWeekDaysTappedCommand = new DelegateCommand(async () => await ShowCurrentWeekDaysTapped()).ObservesCanExecute(() => CanExecute);
            Subscribe();
        }

        #endregion
    }
}
