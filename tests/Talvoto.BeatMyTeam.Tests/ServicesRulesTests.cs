/*
 * Tests app services that need no phone: PathNavigationService's messages,
 * QuickTrainingProcessorService's replay of training events, the booster, person and match caches,
 * and the rating-popup trigger. Dependencies are interface fakes built on DispatchProxy that
 * answer only the methods they are given. Navigation messages and the end of a training are caught
 * through MessagingCenter with a fresh listener object, which finally unsubscribes so later tests
 * hear nothing. The processor tests build a 90-second training with a start status, an end status
 * and goals at chosen seconds, and set ClientInfo when the training is resumed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Talvoto.BeatMyTeam.API.DTOs.ContestService;
using Talvoto.BeatMyTeam.API.DTOs.ContestService.Enums;
using Talvoto.BeatMyTeam.API.DTOs.CoreService;
using Talvoto.BeatMyTeam.API.DTOs.Shared;
using Talvoto.BeatMyTeam.Services.Interfaces;
using Talvoto.BeatMyTeam.XF.Enumerations;
using Talvoto.BeatMyTeam.XF.Enums;
using Talvoto.BeatMyTeam.XF.Events;
using Talvoto.BeatMyTeam.XF.Models;
using Talvoto.BeatMyTeam.XF.Services;
using Talvoto.BeatMyTeam.XF.Services.CachingServices;
using Talvoto.BeatMyTeam.XF.Services.MetricTriggers;
using Talvoto.BeatMyTeam.XF.Services.MetricTriggers.Services;
using Talvoto.BeatMyTeam.XF.Services.MetricTriggers.Triggers;
using Talvoto.BeatMyTeam.XF.SignalR.Models;
using Xamarin.Forms;
using Xunit;

namespace Talvoto.BeatMyTeam.Tests
{
    /// <summary>
    /// Rules of the app's services: path navigation, quick-training replay, observable caches and
    /// the rating-popup triggers. None needs the phone (Xamarin.Forms platform services).
    /// </summary>
    public class ServicesRulesTests
    {
        /// <summary>
        /// Answers an interface's calls by method name; any other call throws.
        /// </summary>
        public class Fake<T> : DispatchProxy
        {
            /// <summary>
            /// Answers are keyed by method name alone, so all overloads of a name share one answer.
            /// </summary>
            private Dictionary<string, Func<object[], object>> _answers;

            public static T With(Dictionary<string, Func<object[], object>> answers)
            {
                // DispatchProxy.Create returns an object implementing T whose every call goes to
                // Invoke.
                var proxy = Create<T, Fake<T>>();
                ((Fake<T>)(object)proxy)._answers = answers;
                return proxy;
            }

            protected override object Invoke(MethodInfo targetMethod, object[] args)
            {
                // The answer receives the call's arguments and its result is returned as is, so a
                // method returning Task<T> must be answered with a Task<T>.
                if (_answers.TryGetValue(targetMethod.Name, out var answer))
                    return answer(args);
                // Void methods without an answer do nothing.
                if (targetMethod.ReturnType == typeof(void))
                    return null;
                // Methods that return a value and have no answer throw, naming the method.
                throw new NotSupportedException(targetMethod.Name);
            }
        }

        /// <summary>
        /// A telemetry fake that adds each exception passed to TrackException to the list, when a
        /// list is given.
        /// </summary>
        private static ITelemetryService Telemetry(List<Exception> tracked = null) =>
            Fake<ITelemetryService>.With(new Dictionary<string, Func<object[], object>>
            {
                ["TrackException"] = a => { tracked?.Add((Exception)a[0]); return null; }
            });

        /// <summary>
        /// Subscribes the listener to three messages, sent by this navigation object only, and
        /// records each in order; ShowClaimWinnings carries no value.
        /// </summary>
        private static List<(string Message, object Value)> RecordNavigation(PathNavigationService navigation, object listener)
        {
            var sent = new List<(string, object)>();
            MessagingCenter.Subscribe<object, ViewEnumeration>(listener, MessagingEvents.ChangeMenuSelectedItem, (s, v) => sent.Add((MessagingEvents.ChangeMenuSelectedItem, v)), navigation);
            MessagingCenter.Subscribe<object, InventoryTab>(listener, MessagingEvents.SetInventoryTab, (s, v) => sent.Add((MessagingEvents.SetInventoryTab, v)), navigation);
            MessagingCenter.Subscribe<object>(listener, MessagingEvents.ShowClaimWinnings, s => sent.Add((MessagingEvents.ShowClaimWinnings, null)), navigation);
            return sent;
        }

        /// <summary>
        /// Needed after each test because MessagingCenter keeps subscriptions across tests.
        /// </summary>
        private static void StopRecording(object listener)
        {
            MessagingCenter.Unsubscribe<object, ViewEnumeration>(listener, MessagingEvents.ChangeMenuSelectedItem);
            MessagingCenter.Unsubscribe<object, InventoryTab>(listener, MessagingEvents.SetInventoryTab);
            MessagingCenter.Unsubscribe<object>(listener, MessagingEvents.ShowClaimWinnings);
        }

        [Theory]
        [InlineData("contests/join", "NewContests")]
        [InlineData("User/PlayerInventory", "Inventory")]
        [InlineData("store/somewhere", "Main")]
        public void A_mission_path_selects_its_tab(string path, string tab)
        {
            var navigation = new PathNavigationService();
            var listener = new object();
            var sent = RecordNavigation(navigation, listener);
            try
            {
                // A path the service does not map, such as store/somewhere, falls back to Main.
                navigation.Navigate(path);
            }
            finally
            {
                StopRecording(listener);
            }

            // Exactly one message is sent: the menu change to the tab's view.
            var only = Assert.Single(sent);
            Assert.Equal(MessagingEvents.ChangeMenuSelectedItem, only.Message);
            Assert.Equal(tab, ((ViewEnumeration)only.Value).Name);
        }

        [Fact]
        public void The_packs_path_opens_the_inventory_before_its_packs_tab()
        {
            var navigation = new PathNavigationService();
            var listener = new object();
            var sent = RecordNavigation(navigation, listener);
            try
            {
                navigation.Navigate("user/playerinventory#packs");
            }
            finally
            {
                StopRecording(listener);
            }

            // The packs path sends two messages, with the lower-case path matching as the
            // mixed-case one does above.
            Assert.Equal(2, sent.Count);
            // The menu change to Inventory comes first, so the page exists before its tab is set.
            Assert.Same(ViewEnumeration.Inventory, sent[0].Value);
            Assert.Equal((MessagingEvents.SetInventoryTab, (object)InventoryTab.Packs), sent[1]);
        }

        /// <summary>
        /// Builds a goal with the id g plus its second; for example, Goal(60, (7, 5)) gives g60,
        /// scored by user 7 for 5 GP.
        /// </summary>
        private static VirtualGoalEventDto Goal(int second, params (long Id, int Gp)[] scorers) => new VirtualGoalEventDto
        {
            VirtualGoalId = "g" + second,
            EventProcessTimeInSeconds = second,
            ScorerUsersAndBots = scorers.Select(s => new VirtualGoalEventScorrers { UserOrBotId = s.Id, Gp = s.Gp }).ToList()
        };

        /// <summary>
        /// The contest service fake answers only for the training's own combination id and returns
        /// null otherwise; a real QuickTrainingCachingService sits in front of it.
        /// </summary>
        private static QuickTrainingProcessorService Processor(VirtualContestEventsDto events, List<Exception> tracked = null)
        {
            var contestService = Fake<IContestService>.With(new Dictionary<string, Func<object[], object>>
            {
                ["GetVirtualContestEvents"] = a => Task.FromResult((long)a[0] == events.CombinationId ? events : null)
            });
            return new QuickTrainingProcessorService(new QuickTrainingCachingService(contestService), Telemetry(tracked));
        }

        /// <summary>
        /// A 90-second contest with GameStarted at 0 s and Ended at 90 s around the given goals.
        /// </summary>
        private static VirtualContestEventsDto Training(long combinationId, params VirtualGoalEventDto[] goals) => new VirtualContestEventsDto
        {
            CombinationId = combinationId,
            ContestId = 1,
            VirtualStartTimeUtc = DateTime.UtcNow,
            VirtualContestTotalTimeInSeconds = 90,
            Goals = goals.ToList(),
            ContestStatusEvents = new List<VirtualContestStatusEventsDto>
            {
                new VirtualContestStatusEventsDto { VirtualContestStatus = VirtualContestStatuses.GameStarted, EventProcessTimeInSeconds = 0 },
                new VirtualContestStatusEventsDto { VirtualContestStatus = VirtualContestStatuses.Ended, EventProcessTimeInSeconds = 90 }
            }
        };

        [Fact]
        public async Task A_new_training_returns_its_start_and_the_goals_already_due()
        {
            var processor = Processor(Training(501, Goal(0, (7, 5)), Goal(60, (7, 5))));
            try
            {
                // A new training starts now, so only goals at second 0 are already due.
                var due = await processor.Initiate(501, 7, QuickTrainingRequestStatus.New);

                // The start status comes first and then g0; g60 is not yet due.
                Assert.Equal(2, due.Count);
                Assert.Equal(VirtualContestStatuses.GameStarted, Assert.IsType<VirtualContestStatusEvent>(due[0]).ContestStatus);
                Assert.Equal("g0", Assert.IsType<VirtualContestGoalEvent>(due[1]).VirtualGoalId);
            }
            finally
            {
                processor.Dispose();
            }
        }

        [Fact]
        public async Task An_ended_training_returns_every_goal_and_no_start()
        {
            var processor = Processor(Training(502, Goal(0, (7, 5)), Goal(60, (7, 5))));
            try
            {
                // An ended training replays every goal in order and no status event.
                var due = await processor.Initiate(502, 7, QuickTrainingRequestStatus.Ended);

                Assert.Equal(new[] { "g0", "g60" }, due.Cast<VirtualContestGoalEvent>().Select(g => g.VirtualGoalId));
            }
            finally
            {
                processor.Dispose();
            }
        }

        [Fact]
        public async Task A_resumed_training_with_a_goal_less_than_a_second_ahead_still_starts()
        {
            var events = Training(503, Goal(10, (7, 5)), Goal(11, (7, 5)));
            // Resumed 10.5 s after its start: the goal at 11 s is half a second ahead.
            var start = DateTime.Now.AddSeconds(-10.5);
            events.ClientInfo = new QuickTrainingClientInfo { ContestStartTime = start, ContestEndDate = start.AddSeconds(100) };
            var tracked = new List<Exception>();
            var processor = Processor(events, tracked);
            try
            {
                // Started uses ClientInfo's start time to decide which events have already passed.
                var due = await processor.Initiate(503, 7, QuickTrainingRequestStatus.Started);

                // No exception is tracked, and only g10, 10 s in, is already due.
                Assert.Empty(tracked);
                Assert.Equal(new[] { "g10" }, due.OfType<VirtualContestGoalEvent>().Select(g => g.VirtualGoalId));
            }
            finally
            {
                processor.Dispose();
            }
        }

        [Fact]
        public async Task The_end_of_a_training_is_sent_on_time_as_won_by_a_player_tied_on_top()
        {
            // User 7 has 5 + 7 = 12 GP, as many as bot 8: a tie on top counts as a win.
            var events = Training(504, Goal(0, (7, 5), (8, 12)), Goal(0, (7, 7), (9, 3)));
            var start = DateTime.Now;
            // The end comes 1.5 s after the start, well inside the 5-second wait below.
            events.ClientInfo = new QuickTrainingClientInfo { ContestStartTime = start, ContestEndDate = start.AddSeconds(1.5) };
            // RunContinuationsAsynchronously keeps the test's continuation off the thread that
            // sends the message.
            var ended = new TaskCompletionSource<VirtualContestStatusEvent>(TaskCreationOptions.RunContinuationsAsynchronously);
            var listener = new object();
            MessagingCenter.Subscribe<object, VirtualContestStatusEvent>(listener, MessagingEvents.VirtualContestStatusChanged, (s, e) =>
            {
                // Only this training's status counts.
                if (e.CombinationId == 504)
                    ended.TrySetResult(e);
            });
            var processor = Processor(events);
            try
            {
                await processor.Initiate(504, 7, QuickTrainingRequestStatus.Started);

                // WaitAsync throws TimeoutException if the end has not arrived within 5 seconds.
                var sent = await ended.Task.WaitAsync(TimeSpan.FromSeconds(5));
                Assert.Equal(VirtualContestStatuses.Ended, sent.ContestStatus);
                Assert.True(sent.IsWon);
            }
            finally
            {
                MessagingCenter.Unsubscribe<object, VirtualContestStatusEvent>(listener, MessagingEvents.VirtualContestStatusChanged);
                processor.Dispose();
            }
        }

        /// <summary>
        /// A booster cache over a fake inventory service that returns the dictionary's copies for a
        /// booster id, or null if the id is absent.
        /// </summary>
        private static InventoryBoostersCachingService Boosters(Dictionary<long, int> copiesOnServer) =>
            new InventoryBoostersCachingService(Fake<IInventoryService>.With(new Dictionary<string, Func<object[], object>>
            {
                ["GetBoosterByIdAsync"] = a => Task.FromResult(copiesOnServer.TryGetValue((long)a[0], out var copies)
                    ? new InventoryBoosterDto { Id = (long)a[0], Copies = copies }
                    : null)
            }));

        [Fact]
        public async Task The_booster_cache_tells_its_subscribers_of_each_add_update_and_remove()
        {
            var server = new Dictionary<long, int> { [1] = 1 };
            var cache = Boosters(server);
            // ClearAll starts the test on an empty cache.
            await cache.ClearAll();
            var heard = new List<string>();
            cache.SubscribeOnAdded(b => heard.Add($"added {b.Id}x{b.Copies}"));
            cache.SubscribeOnUpdated(b => heard.Add($"updated {b.Id}x{b.Copies}"));
            cache.SubscribeOnRemoved(b => heard.Add($"removed {b.Id}"));

            await cache.AddNew(1);
            server[1] = 2;
            // AddNew on an id already cached is heard as an update, here 1x2.
            await cache.AddNew(1);
            await cache.Remove(1);
            // The second Remove finds nothing to remove and is heard by no one.
            await cache.Remove(1);

            Assert.Equal(new[] { "added 1x1", "updated 1x2", "removed 1" }, heard);
            Assert.Empty(cache.Get());
        }

        [Fact]
        public async Task A_subscriber_hears_once_per_change_and_nothing_after_unsubscribing()
        {
            var cache = Boosters(new Dictionary<long, int> { [1] = 1, [2] = 1 });
            await cache.ClearAll();
            var heard = new List<long>();
            // Subscribing again from the same file replaces the earlier handler.
            cache.SubscribeOnAdded(b => heard.Add(b.Id));
            cache.SubscribeOnAdded(b => heard.Add(b.Id));

            await cache.AddNew(1);
            // Unsubscribe drops the handler, so adding booster 2 is not heard.
            cache.Unsubscribe();
            await cache.AddNew(2);

            // One entry proves the first handler was replaced rather than kept alongside the
            // second.
            Assert.Equal(new long[] { 1 }, heard);
        }

        [Fact]
        public async Task A_card_the_server_no_longer_returns_stays_cached_as_it_was()
        {
            var boosterServer = new Dictionary<long, int> { [1] = 1 };
            var boosters = Boosters(boosterServer);
            await boosters.ClearAll();
            await boosters.AddNew(1);
            boosterServer.Remove(1);
            // The server now returns null for booster 1; Update keeps the cached entry as it was.
            await boosters.Update(1);
            Assert.Equal(1, Assert.Single(boosters.Get()).Id);

            var persons = new InventoryPersonsCachingService(Fake<IInventoryService>.With(new Dictionary<string, Func<object[], object>>
            {
                ["GetPersonByIdAsync"] = a => Task.FromResult<InventoryPersonDto>(null)
            }));
            await persons.ClearAll();
            // This cache's AddNew takes the card itself, so no fetch is made.
            persons.AddNew(new InventoryPersonDto { Id = 1, Person = new PersonDto { AverageGoals = 1 } });
            await persons.Update(1);
            Assert.Equal(1, Assert.Single(persons.Get()).Id);
        }

        [Fact]
        public async Task A_live_event_before_the_first_load_keeps_the_events_the_server_holds()
        {
            // Counts calls to the fake server, so the second GetEvents can be shown to come from
            // the cache.
            var fetches = 0;
            var matches = new MatchesCachingService(Fake<IMatchesService>.With(new Dictionary<string, Func<object[], object>>
            {
                ["GetEvents"] = a =>
                {
                    fetches++;
                    return Task.FromResult<IEnumerable<MatchEventDto>>(new[]
                    {
                        new MatchEventDto { MatchEventId = 10, Id = 7, Minute = 12 },
                        new MatchEventDto { MatchEventId = 11, Id = 7, Minute = 30 }
                    });
                }
            }));
            // A live event for match 7 arrives before any load.
            matches.UpdateMatchEvents(new MatchEvent { Id = 11, MatchId = 7, Minute = 30 });

            var events = await matches.GetEvents(7);
            // The live event comes first, then event 10, which only the server held; the server's
            // copy of event 11 is not added twice.
            Assert.Equal(new long[] { 11, 10 }, events.Select(e => e.MatchEventId));
            Assert.Equal(2, (await matches.GetEvents(7)).Count());
            // The second call still gives two events, with only one fetch in all.
            Assert.Equal(1, fetches);
        }

        [Fact]
        public async Task A_purchase_asks_for_the_rating_popup()
        {
            var manager = new TriggerServiceManager();
            // Registers the rating-popup service on this manager with the in-app purchase trigger.
            var ratingPopup = new TriggerServiceBuilder(manager)
                .AddNewService<RatingPopupMetricTriggerService>()
                .WithTrigger<IAPTrigger>()
                .BuildService<RatingPopupMetricTriggerService>();
            IRatingPopupService popup = ratingPopup;
            Assert.False(popup.ShowTriggerUI);

            // One purchase is enough to turn ShowTriggerUI on.
            await manager.UpdateTrigger<IAPTrigger>(1);

            Assert.True(popup.ShowTriggerUI);
        }
    }
}
