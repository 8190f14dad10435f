using System;
using System.Linq;
using Talvoto.BeatMyTeam.API.DTOs.CoreService;
using Talvoto.BeatMyTeam.API.DTOs.Enums;
using Talvoto.BeatMyTeam.PhoneStandIn;
using Talvoto.BeatMyTeam.Server;
using Xunit;

namespace Talvoto.BeatMyTeam.Tests
{
    /// <summary>
    /// The contest jobs: the guided first training, the Join tab, trainings, decks, the contest view,
    /// my contests and the claim of winnings, played on the phone stand-in against the game-server
    /// stand-in.
    /// </summary>
    [Collection(GameServerFixture.Collection)]
    public class ContestJobTests : PhoneJobTests
    {
        /// <summary>
        /// The fixture is shared by every class in the GameServer collection, so all of them talk
        /// to the one server that the fixture started.
        /// </summary>
        public ContestJobTests(GameServerFixture fixture) : base(fixture) { }

        // ---- J2: the first run: favourite, starter pack, join guide and the guided training -------

        [Fact]
        public void FirstRun_GuidedTraining_BuysTheContestPackAutoSelectsAndPlaysTheTraining()
        {
            // A fresh start begins at the guest login screen, so this test plays the whole first
            // run from there.
            var phone = Start(fresh: true);
            try
            {
                Assert.True(phone.Tap("PLAY AS A GUEST"));
                // WaitFor takes a timeout in seconds. The second argument of Assert.True is the
                // failure message, so when a wait fails the output shows both the log and the
                // screen.
                Assert.True(phone.WaitFor("PROCEED TO THE GAME", 60), _log + phone.Screen());
                // The asserts below read this user's fields after the phone has acted, so they see
                // what the server has recorded by then.
                var guest = NewestUser();
                phone.Wait(2);
                Assert.True(phone.Tap("PROCEED TO THE GAME"));
                Assert.True(phone.WaitFor("Please Select Competition", 30), _log + phone.Screen());

                // NEXT comes only once a competition is chosen; the back key is ignored.
                Assert.False(phone.Tap("NEXT"));
                phone.Back();
                Assert.True(phone.IsRunning);
                Assert.Contains("Please Select Competition", phone.Screen());

                Assert.True(phone.Tap("Please Select Competition"));
                // The competition with the lowest DisplayOrder is expected at the top of the
                // picker. Its Id is the favourite that the server must store once NEXT is tapped.
                var competition = State.Competitions.Values.OrderBy(c => c.DisplayOrder).First();
                Assert.True(phone.WaitFor(competition.Name, 10), _log + phone.Screen());
                Assert.True(phone.Tap(competition.Name));
                Assert.True(phone.Tap("NEXT"));
                Assert.True(phone.WaitFor("OPEN NOW", 20), _log + phone.Screen());
                Assert.Equal(competition.Id, guest.FavoriteCompetitionId);

                phone.Wait(1);
                Assert.True(phone.Tap("OPEN NOW"));
                Assert.True(phone.WaitFor("SKIP TO SUMMARY", 30), _log + phone.Screen());
                phone.Wait(1);
                Assert.True(phone.Tap("SKIP TO SUMMARY"));
                Assert.True(phone.WaitFor("DONE", 20), _log + phone.Screen());
                // Opening the starter pack must use it up and put its cards into the guest's
                // inventory.
                lock (State.Sync)
                {
                    Assert.DoesNotContain(guest.PackInventory, p => p.Pack.Type == PackType.Starter);
                    Assert.NotEmpty(guest.Inventory);
                }

                Assert.True(phone.Tap("DONE"));
                Assert.True(phone.WaitFor("TAP ON JOIN", 30), _log + phone.Screen());
                phone.Wait(2);
                // The guide's own JOIN lies above the menu's.
                Assert.True(phone.Tap("JOIN"));
                Assert.True(phone.WaitFor("Join Training", 20), _log + phone.Screen());
                // THIS WEEK confirms that the guide's JOIN led to the Join tab and not to some
                // other screen.
                Assert.Contains("THIS WEEK", phone.Screen());
                phone.Wait(2);
                Assert.True(phone.Tap("JOIN"));

                // The tooltips lie over the training deck: the first opens the contest pack.
                Assert.True(phone.WaitFor("AUTO SELECT", 30), _log + phone.Screen());
                phone.Wait(3);
                // The balance is taken before the pack is opened, so the check after the opening
                // can show that the contest pack was paid for in diamonds.
                var diamonds = guest.Diamonds;
                Assert.True(phone.Tap("firstGrid"), _log + phone.Screen());
                Assert.True(phone.WaitFor("PACK INFO", 20), _log + phone.Screen());
                phone.Wait(2);
                Assert.True(phone.Tap("OPEN NOW!"));
                Assert.True(phone.WaitFor("SKIP TO SUMMARY", 30), _log + phone.Screen());
                Assert.True(guest.Diamonds < diamonds);
                phone.Wait(1);
                Assert.True(phone.Tap("SKIP TO SUMMARY"));
                Assert.True(phone.WaitFor("DONE", 20), _log + phone.Screen());
                Assert.True(phone.Tap("DONE"));
                phone.Wait(3);
                // The second auto-selects the lineup, the third starts the training.
                Assert.True(phone.Tap("secondGird"), _log + phone.Screen());
                Assert.True(phone.WaitFor("START", 20), _log + phone.Screen());
                phone.Wait(2);
                Assert.True(phone.Tap("thirdGrid"), _log + phone.Screen());
                // The long timeout lets the training play through to its end.
                Assert.True(phone.WaitFor("TRAINING FINISHED", 150), _log + phone.Screen());

                lock (State.Sync)
                {
                    // Single fails unless the guest holds exactly one request, so the guided
                    // training must be the only contest the first run joined.
                    var training = State.Requests.Values.Single(r => r.UserId == guest.Id);
                    Assert.True(State.Combinations[training.CombinationId].IsTraining);
                    Assert.Equal(CombinationStatus.Ended, State.Combinations[training.CombinationId].Status);
                    Assert.NotEmpty(training.Cards);
                }
                // The log must contain no fatal entry over the whole first run, even when every
                // screen turned up.
                Assert.DoesNotContain("[fatal]", _log.ToString());
            }
            finally { phone.Quit(); }
        }

        // ---- J4: browse contests ------------------------------------------------------------------

        [Fact]
        public void JoinTab_ShowsTheServersContestsOnTheirWeekDay()
        {
            var phone = StartGuest(out _);
            try
            {
                // The contest starts more than an hour from now, so it cannot begin while the test
                // is running.
                var combination = NextContest();
                OpenDayOf(phone, combination);

                var screen = phone.Screen();
                Assert.Contains(State.Competitions[combination.CompetitionId].Name.ToUpper(), screen);
                // StartDate is in UTC, but the screen shows the start in local time. A contest at
                // 18:30 UTC on a machine at UTC+2 must therefore show 20:30.
                Assert.Contains(combination.StartDate.ToLocalTime().ToString("HH:mm"), screen);
                Assert.Contains($"Matches ({State.MatchesOf(combination).Count()})", screen);
                Assert.Contains("Training_Flash / 1 MINUTE", screen);
            }
            finally { phone.Quit(); }
        }

        // ---- J5: join a training ------------------------------------------------------------------

        [Fact]
        public void Training_OffersStartOnlyOnceAPlayerIsIn_AndStartsOnTheServer()
        {
            var phone = StartGuest(out var guest, State.Competitions.Keys.First());
            try
            {
                Assert.True(phone.Tap("JOIN"));
                Assert.True(phone.WaitFor("Training_Flash / 1 MINUTE", 30), _log + phone.Screen());
                phone.Wait(2);
                // The #1 suffix picks the first JOIN on the screen, counted the same way as
                // JoinButtonOfFirstContest counts them. Here that is the training's JOIN.
                Assert.True(phone.Tap("JOIN#1"));
                Assert.True(phone.WaitFor("AUTO SELECT", 30), _log + phone.Screen());
                phone.Wait(2);
                // Screen text appears as quoted lines. Searching for the quoted word matches only
                // a label that is exactly START, not a longer text that contains it.
                Assert.DoesNotContain("\"START\"", phone.Screen());

                Assert.True(phone.Tap("AUTO SELECT"));
                Assert.True(phone.WaitFor("START", 20), _log + phone.Screen());
                phone.Wait(1);
                Assert.True(phone.Tap("START"));
                Assert.True(phone.WaitFor("Leaderboard", 30), _log + phone.Screen());

                lock (State.Sync)
                {
                    var training = State.Requests.Values.Single(r => r.UserId == guest.Id);
                    // The test stops at the leaderboard, so the combination is Started and not yet
                    // Ended.
                    Assert.Equal(CombinationStatus.Started, State.Combinations[training.CombinationId].Status);
                    Assert.NotEmpty(training.Cards);
                }
            }
            finally { phone.Quit(); }
        }

        /// <summary>
        /// Puts the Demo user's training on a cooldown on the server, then checks that watching the
        /// ad lifts the cooldown and opens the deck.
        /// </summary>
        [Fact]
        public void TrainingCoolingDown_UnlockedByWatchingAnAd_OpensItsDeck()
        {
            // The training must have a cooldown and must be unlocked at the Demo user's division
            // level, or the ad button would never show.
            var training = State.Seed.Trainings.First(t => t.CooldownSeconds > 0 && t.UnlockDivisionLevel <= Demo.DivisionLevel);
            lock (State.Sync)
            {
                // One use today plus a cooldown ending an hour from now makes the Join tab offer
                // the ad button for this training.
                Demo.Trainings[training.ContestTypeId] = new TrainingUse { Day = State.Today, Count = 1, CooldownUntil = DateTime.UtcNow.AddHours(1) };
                // With no ad counted as used, no ad has reached its daily cap, so the ad can still
                // be watched.
                Demo.AdsUsed.Clear();
            }
            var phone = StartAsDemo("NEXT_VIRTUAL");
            try
            {
                Assert.True(phone.Tap("JOIN"));
                Assert.True(phone.WaitFor("button_ads_training", 30), _log + phone.Screen());
                phone.Wait(2);
                Assert.True(phone.Tap("button_ads_training"));

                Assert.True(phone.WaitFor("AUTO SELECT", 30), _log + phone.Screen());
                // The server must have cleared the cooldown itself, not just the phone's display
                // of it.
                Assert.Null(Demo.Trainings[training.ContestTypeId].CooldownUntil);
            }
            finally { phone.Quit(); }
        }

        // ---- J6: build a deck and join ------------------------------------------------------------

        [Fact]
        public void JoinAContest_AutoSelectAndClose_SavesTheLineupAndTheButtonTurnsToEdit()
        {
            var combination = NextContest();
            // Unlike the empty-deck test below, this guest is started with the contest's
            // competition, and auto select finds players here.
            var phone = StartGuest(out var guest, combination.CompetitionId);
            try
            {
                OpenDayOf(phone, combination);

                // Training JOIN labels appear above the contest list, so the contest's label
                // number is worked out from the screen.
                Assert.True(phone.Tap(JoinButtonOfFirstContest(phone.Screen())));
                Assert.True(phone.WaitFor("AUTO SELECT", 30), _log + phone.Screen());
                phone.Wait(2);
                Assert.True(phone.Tap("AUTO SELECT"));
                phone.Wait(3);
                // Closing a deck that has players saves the lineup, and the app confirms the save
                // before the contest can be closed.
                Assert.True(phone.Tap("close_icon"));
                Assert.True(phone.WaitFor("You saved your team for this contest", 30), _log + phone.Screen());
                phone.Wait(1);
                Assert.True(phone.Tap("Close the contest"));
                Assert.True(phone.WaitFor("EDIT", 30), _log + phone.Screen());

                lock (State.Sync)
                {
                    var request = State.RequestOf(guest, combination.Id);
                    Assert.NotNull(request);
                    Assert.NotEmpty(request.Cards);
                    // The saved lineup must name exactly one captain. Assert.Single fails on none
                    // as well as on two or more.
                    Assert.Single(request.Cards, c => c.Captain);
                }
            }
            finally { phone.Quit(); }
        }

        [Fact]
        public void Deck_ClosedWithNoPlayers_AsksBeforeLeaving_AndSavesNoLineup()
        {
            var combination = NextContest();
            var phone = StartGuest(out var guest);
            try
            {
                OpenDayOf(phone, combination);
                Assert.True(phone.Tap(JoinButtonOfFirstContest(phone.Screen())));
                // A guest started without a competition has no players, so the deck opens empty.
                Assert.True(phone.WaitFor("INVENTORY_EMPTY", 30), _log + phone.Screen());
                phone.Wait(2);
                Assert.True(phone.Tap("close_icon"));
                Assert.True(phone.WaitFor("Are you sure you want to leave?", 20), _log + phone.Screen());
                phone.Wait(1);
                Assert.True(phone.Tap("Yes"));
                Assert.True(phone.WaitFor("THIS WEEK", 20), _log + phone.Screen());

                // Opening the deck leaves a request on the server, so RequestOf is expected to
                // return one here. Its empty Cards show that leaving saved no lineup.
                lock (State.Sync)
                    Assert.Empty(State.RequestOf(guest, combination.Id).Cards);
            }
            finally { phone.Quit(); }
        }

        // ---- J7: the contest view -----------------------------------------------------------------

        [Fact]
        public void RunningContest_ShowsItsMatchesAndLeaderboard()
        {
            var phone = StartGuest(out var guest);
            // The variable is declared outside the lock because the match and leaderboard checks
            // after the restart read it.
            Combination running;
            lock (State.Sync)
            {
                // The guest is entered into a contest the server already runs, by adding a request
                // and a deck directly to State instead of going through the phone.
                running = State.Combinations.Values.First(c => !c.IsTraining && c.Status == CombinationStatus.Started);
                GivePlayers(guest, running.CompetitionId);
                var request = new ContestRequest { Id = State.NextId(), UserId = guest.Id, CombinationId = running.Id, ContestId = running.ContestId, ContestTypeId = 1 };
                State.Requests[request.Id] = request;
                // The first three inventory players make up the deck, and the first of them is
                // named captain, so GivePlayers must leave at least three.
                State.SetDeckPersons(guest, request, guest.Inventory.Take(3).Select(p => p.Id), guest.Inventory[0].Id, null);
            }
            try
            {
                // The app was started before the request existed, so it is restarted in order to
                // load the contest from the server.
                phone = Restart(phone);
                Assert.True(phone.Tap("CONTESTS"));
                Assert.True(phone.WaitFor("EDIT", 30), _log + phone.Screen());
                phone.Wait(2);
                Assert.True(phone.Tap("EDIT"));
                Assert.True(phone.WaitFor("Leaderboard", 30), _log + phone.Screen());
                phone.Wait(3);

                var screen = phone.Screen();
                // The contest view must list every match of the combination by its home team, and
                // the leaderboard must show the guest beside the other user.
                foreach (var match in State.MatchesOf(running))
                    Assert.Contains(match.Dto.HomeTeam.Name, screen);
                Assert.Contains(guest.Name, screen);
                Assert.Contains(State.Users[2].Name, screen);
            }
            finally { phone.Quit(); }
        }

        // ---- J8: my contests ----------------------------------------------------------------------

        [Fact]
        public void MyContests_ListsAJoinedContestAsUpcoming_AndItsButtonOpensTheDeck()
        {
            var phone = StartGuest(out var guest);
            var combination = NextContest();
            // Joining through State.Join instead of through the phone leaves a request without a
            // lineup, which My Contests lists with ADD PLAYERS.
            lock (State.Sync)
                Assert.NotNull(State.Join(guest, combination.Id, 1, out _));
            try
            {
                // Restarting makes the app fetch the join that was just added on the server.
                phone = Restart(phone);
                Assert.True(phone.Tap("CONTESTS"));
                Assert.True(phone.WaitFor("ADD PLAYERS", 30), _log + phone.Screen());
                Assert.Contains(State.Competitions[combination.CompetitionId].Name.ToUpper(), phone.Screen());
                phone.Wait(2);
                Assert.True(phone.Tap("ADD PLAYERS"));
                Assert.True(phone.WaitFor("CARD COLLECTION", 30), _log + phone.Screen());
            }
            finally { phone.Quit(); }
        }

        // ---- J9: claim winnings -------------------------------------------------------------------

        [Fact]
        public void ClaimWinnings_GrantsTheMedalPrizes_AndTheLastClaimSaysSo()
        {
            var phone = StartGuestWithWinnings(out var guest, out _);
            // Single requires the seed to hold exactly one silver prize, which is also the prize
            // StartGuestWithWinnings gives.
            var prize = State.Seed.MedalPrizes[Medal.Silver].Single();
            var coins = guest.Coins;
            try
            {
                Assert.True(phone.Tap("CLAIM WINNINGS"));
                Assert.True(phone.WaitFor($"+{prize.Quantity}", 30), _log + phone.Screen());
                // The prize must land in coins. For example, 500 coins before the claim and a
                // prize of 100 must leave 600.
                Assert.Equal(coins + prize.Quantity, guest.Coins);

                phone.Wait(1);
                Assert.True(phone.Tap("tap to claim"));
                // Claiming the last reward ends on this message.
                Assert.True(phone.WaitFor("You claimed all rewards!", 20), _log + phone.Screen());
            }
            finally { phone.Quit(); }
        }

        [Fact]
        public void ClaimWinnings_RefusedByTheServer_ShowsNoPrizeAndGrantsNothing()
        {
            // The app lists the winnings before the flag below is set, so CLAIM WINNINGS still
            // shows and only the server's claim meets the refusal.
            var phone = StartGuestWithWinnings(out var guest, out var request);
            var prize = State.Seed.MedalPrizes[Medal.Silver].Single();
            int coins;
            lock (State.Sync)
            {
                request.PrizesClaimed = true;
                coins = guest.Coins;
            }
            try
            {
                Assert.True(phone.Tap("CLAIM WINNINGS"));
                Assert.True(phone.WaitFor("tap to claim", 30), _log + phone.Screen());
                phone.Wait(2);
                // A refused claim must skip the prize amount and go straight on to the next step.
                Assert.DoesNotContain($"+{prize.Quantity}", phone.Screen());
                Assert.Equal(coins, guest.Coins);
            }
            finally { phone.Quit(); }
        }

        // ---- helpers ------------------------------------------------------------------------------

        private Phone Restart(Phone phone)
        {
            // The old phone is quit before the new one starts, so callers must use the returned
            // phone from then on.
            phone.Quit();
            var restarted = Start();
            // SHOP marks the main screen. Any offers shown at start-up are closed before the test
            // taps on.
            Assert.True(restarted.WaitFor("SHOP", 60), _log + restarted.Screen());
            CloseOffers(restarted);
            return restarted;
        }

        /// <summary>
        /// A guest with a silver medal's prizes to claim in an ended contest, on the My Contests tab.
        /// </summary>
        private Phone StartGuestWithWinnings(out User guest, out ContestRequest request)
        {
            var phone = StartGuest(out guest);
            lock (State.Sync)
            {
                // The ended contest comes from the seeded combinations. Rank 2 goes with the
                // silver medal, and the prizes are a new list of the seed's silver prizes.
                var ended = State.Combinations.Values.First(c => !c.IsTraining && c.Status == CombinationStatus.Ended);
                request = new ContestRequest
                {
                    Id = State.NextId(), UserId = guest.Id, CombinationId = ended.Id, ContestId = ended.ContestId, ContestTypeId = 1,
                    Medal = Medal.Silver, Rank = 2, Prizes = State.Seed.MedalPrizes[Medal.Silver].ToList()
                };
                State.Requests[request.Id] = request;
            }
            phone = Restart(phone);
            Assert.True(phone.Tap("CONTESTS"));
            // Winnings that are waiting to be claimed show as CLAIM WINNINGS on the My Contests
            // tab.
            Assert.True(phone.WaitFor("CLAIM WINNINGS", 30), _log + phone.Screen());
            phone.Wait(2);
            return phone;
        }

        /// <summary>The first real contest still to join, a while ahead.</summary>
        private Combination NextContest()
        {
            // The contest must be a real, scheduled one starting more than an hour ahead, and the
            // earliest such one is taken. First throws if the seed holds none.
            lock (State.Sync)
                return State.Combinations.Values
                    .Where(c => !c.IsTraining && c.Status == CombinationStatus.Scheduled && c.StartDate > DateTime.UtcNow.AddHours(1))
                    .OrderBy(c => c.StartDate).First();
        }

        /// <summary>The Join tab at the week and day of the combination.</summary>
        private void OpenDayOf(Phone phone, Combination combination)
        {
            Assert.True(phone.Tap("JOIN"));
            Assert.True(phone.WaitFor("THIS WEEK", 30), _log + phone.Screen());
            phone.Wait(2);
            var day = State.DayOf(combination.StartDate);
            // The Join tab opens on the current game week, which runs from StartDate up to but not
            // including EndDate. If the contest's day falls outside that week, one tap on NEXT
            // WEEK is expected to reach it.
            if (!(day.GameWeek.StartDate <= DateTime.UtcNow && DateTime.UtcNow < day.GameWeek.EndDate))
            {
                Assert.True(phone.Tap("NEXT WEEK"));
                phone.Wait(1);
            }
            // Days are tapped by number. Matches ( then confirms that the day's contest list has
            // loaded.
            Assert.True(phone.Tap($"Day#{day.Number}"));
            Assert.True(phone.WaitFor("Matches (", 20), _log + phone.Screen());
            phone.Wait(1);
        }

        /// <summary>The day's first contest's JOIN, after the trainings' ones.</summary>
        private static string JoinButtonOfFirstContest(string screen)
        {
            var lines = screen.Split('\n').Select(l => l.Trim()).ToList();
            // The code counts the lines that are exactly JOIN before the first Matches line, which
            // are the trainings' buttons. For example, two training JOINs give JOIN#3. If no
            // Matches line is found, FindIndex returns -1, Take takes nothing and the result is
            // JOIN#1.
            var before = lines.Take(lines.FindIndex(l => l.StartsWith("\"Matches ("))).Count(l => l == "\"JOIN\"");
            return $"JOIN#{before + 1}";
        }
    }
}
