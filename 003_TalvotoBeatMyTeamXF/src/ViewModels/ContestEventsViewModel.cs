/*
 * Loads and shows the events of a contest on request. While subscribed, each SetContestEvent
 * message carrying a contest request id starts a background task that fetches that contest's
 * events and turns them into display models with local date and time strings. The finished
 * collection is then swapped into the bound model on the main thread. Subscribe and Unsubscribe
 * bracket when such messages are handled, and CloseTappedCommand navigates back.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Prism.Commands;
using Talvoto.BeatMyTeam.XF.Events;
using Talvoto.BeatMyTeam.Services.Interfaces;
using Talvoto.BeatMyTeam.XF.BindingModels;
using Talvoto.BeatMyTeam.XF.Helpers;
using Talvoto.BeatMyTeam.XF.Services;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.ViewModels
{
    public class ContestEventsViewModel : ViewModelBase
    {
        private readonly IContestService _contestService;
        private readonly ITelemetryService _telemetryService;

        public ContestEventsBindingModel Model { get; }
        public DelegateCommand CloseTappedCommand { get; set; }

        private void Get(object sender, long contestRequestId)
        {
            // Get returns at once; nothing awaits the started task, so every failure inside must
            // be caught within the lambda.
            Task.Factory.StartNew(async () =>
            {
                try
                {
                    var items = (await _contestService.ContestEvents(contestRequestId)).ToList();
                    var model = new ObservableCollection<ContestEventBindingModel>();
                
                    foreach (var item in items)
                    {
                        // Each event's DateTime is converted to local time and formatted with
                        // Settings.DateTimeCulture: the date as upper-cased "MMM dd", e.g. "MAR
                        // 05", and the time in 24-hour "HH:mm", e.g. "18:30".
                        model.Add(new ContestEventBindingModel()
                        {
                            Type = item.Type,
                            Player = item.Player,
                            Minute = item.Minute,
                            Team = item.PlayerTeam,
                            AwayTeam = item.AwayTeam,
                            HomeTeam = item.HomeTeam,
                            AwayTeamScore = item.AwayTeamScore,
                            HomeTeamScore = item.HomeTeamScore,
                            EventDate = item.DateTime.ToLocalTime().Date.ToString("MMM dd", Settings.DateTimeCulture).ToUpper(),
                            EventTime = item.DateTime.ToLocalTime().ToString("HH:mm", Settings.DateTimeCulture),
                        });
                    }

                    // Replaces the whole collection in a single assignment, with the item list
                    // built off the UI thread and assigned on the UI thread.
                    Device.BeginInvokeOnMainThread(() => Model.ContestEvents = model);
                }
                catch (Exception e)
                {
                    // Fetch and mapping errors go only to telemetry; Model.ContestEvents then
                    // keeps its previous collection.
                    _telemetryService.TrackException(e);
                }
            }, TaskCreationOptions.LongRunning);
        }

        public override void Subscribe()
        {
            // Messages from any sender are accepted, and Get's (sender, id) signature matches the
            // callback this subscription expects.
            MessagingCenter.Subscribe<object, long>(this, MessagingEvents.SetContestEvent, Get);
        }

        public override void Unsubscribe()
        {
            MessagingCenter.Unsubscribe<object, long>(this, MessagingEvents.SetContestEvent);
        }

        public ContestEventsViewModel(BMTNavigationService navigationService, IContestService contestService, ITelemetryService telemetryService)
        {
            Model = new ContestEventsBindingModel();
            _contestService = contestService;
            _telemetryService = telemetryService;
            CloseTappedCommand = new DelegateCommand(async () =>
            {
                await navigationService.BackNavigate();
            });
        }
    }
}
