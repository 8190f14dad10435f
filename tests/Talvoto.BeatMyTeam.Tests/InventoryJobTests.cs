/*
 * Sets up the shared Demo user's cards, packs, boosters, coins, diamonds and ads directly in State
 * under State.Sync, starts the phone as that user, and drives the inventory, mission and booster
 * screens by their labels and image names. Results are then read back from Demo, sometimes by
 * polling with Until while the server catches up. Because every test in the collection works on
 * the same Demo user, several tests restore the balance or flag they changed in a finally block.
 * The helpers at the end open the inventory or a booster's info, look up a seeded ad's id and read
 * the count shown beside a main-screen icon.
 */
using System;
using System.Linq;
using Talvoto.BeatMyTeam.API.DTOs.Ads;
using Talvoto.BeatMyTeam.API.DTOs.CoreService;
using Talvoto.BeatMyTeam.API.DTOs.MissionService;
using Talvoto.BeatMyTeam.PhoneStandIn;
using Talvoto.BeatMyTeam.Server;
using Xunit;

namespace Talvoto.BeatMyTeam.Tests
{
    /// <summary>
    /// The inventory (player cards, upgrades, packs, boosters) and the missions, played on the phone
    /// stand-in by the seeded user (first run complete) against the game-server stand-in. Each test
    /// sets up on the server what it needs and reads the result back from the server's state.
    /// </summary>
    [Collection(GameServerFixture.Collection)]
    public class InventoryJobTests : PhoneJobTests
    {
        public InventoryJobTests(GameServerFixture fixture) : base(fixture) { }

        /// <summary>
        /// Upgrades one card from its details page, then uses UPGRADE ALL, and checks each level
        /// and coin change against the server.
        /// </summary>
        [Fact]
        public void Inventory_UpgradingAPlayerThenUpgradingAll_SpendsTheCoinsAndRaisesTheLevelsOnTheServer()
        {
            InventoryPersonDto one, two;
            lock (State.Sync)
            {
                // The two lowest-level cards that are not legacy and still have a next level are
                // taken. Fewer than two such cards makes the indexing on the next line throw.
                var players = Demo.Inventory.Where(p => !p.IsLegacy && State.NextLevel(p) != null).OrderBy(p => p.Level).Take(2).ToList();
                (one, two) = (players[0], players[1]);
                foreach (var card in players)
                {
                    // Each card is given exactly the copies its next level asks for before
                    // RefreshUpgrade is run on it, so the card reaches the phone ready to go up
                    // one level.
                    card.Copies = State.NextLevel(card).Copies;
                    State.RefreshUpgrade(card);
                }
                // Coins are raised to at least 100000, so that price never blocks either upgrade.
                // A larger balance is left as it is.
                Demo.Coins = Math.Max(Demo.Coins, 100000);
            }
            // These values are captured before the phone starts, so the later asserts compare
            // against the state from before any tap.
            var (levelOne, levelTwo) = (one.Level, two.Level);
            var priceOne = State.NextLevel(one).Coins;
            var coins = Demo.Coins;
            var phone = StartAsDemo("NEXT_VIRTUAL");
            try
            {
                OpenInventory(phone);
                Assert.True(phone.Tap(one.Person.Name.ToUpper()));
                Assert.True(phone.WaitFor("\"UPGRADE\"", 10), _log + phone.Screen());
                Assert.True(phone.Tap("UPGRADE"));
                // The upgrade details page is recognised by the page_visit entry it writes to the
                // log, not by screen text.
                Assert.True(Until(() => _log.ToString().Contains("page_visit {UpgradeDetailsPlayer"), 10), _log + phone.Screen());
                phone.Wait(1);
                Assert.True(phone.Tap("contest_button_blue_bg"));

                Assert.True(phone.WaitFor("GP BONUS", 20), _log + phone.Screen());
                Assert.Equal(levelOne + 1, one.Level);
                // For example, with 100000 coins and a price of 300, the server must hold 99700
                // afterwards.
                Assert.Equal(coins - priceOne, Demo.Coins);

                phone.Tap("close_icon");
                Assert.True(phone.WaitFor("UPGRADE ALL", 10), _log + phone.Screen());
                phone.Wait(1);
                Assert.True(phone.Tap("UPGRADE ALL"));
                Assert.True(phone.WaitFor("YES, PROCEED", 10), _log + phone.Screen());
                int cost;
                // The cost is taken after the first upgrade and covers every card that is still
                // upgradable. The popup shows it in the same ###,### format, so 12500 appears as
                // 12,500.
                lock (State.Sync)
                    (coins, cost) = (Demo.Coins, State.UpgradeToMaxCost(Demo, Demo.Inventory.Where(p => p.IsUpgradable).Select(p => p.Id)));
                Assert.Contains($"\"{cost:###,###}\"", phone.Screen());
                phone.Wait(1);
                Assert.True(phone.Tap("YES, PROCEED"));

                Assert.True(phone.WaitFor("tap to close", 20), _log + phone.Screen());
                Assert.Equal(levelTwo + 1, two.Level);
                // The balance taken just before YES, PROCEED must fall by exactly the cost that
                // the popup showed.
                Assert.Equal(coins - cost, Demo.Coins);
            }
            finally
            {
                phone.Quit();
            }
        }

        [Fact]
        public void Upgrade_WithTooFewCoins_BuysTheMissingCoinsWithDiamondsAndThenUpgrades()
        {
            InventoryPersonDto card;
            int coins, price;
            // Works with the first card that is not legacy and still has a next level.
            lock (State.Sync)
            {
                card = Demo.Inventory.First(p => !p.IsLegacy && State.NextLevel(p) != null);
                card.Copies = State.NextLevel(card).Copies;
                State.RefreshUpgrade(card);
                price = State.NextLevel(card).Coins;
                // 40 coins short; the diamonds are enough to buy them.
                (coins, Demo.Coins) = (Demo.Coins, price - 40);
                // At least 100 diamonds are assumed to cover the missing coins. A larger balance
                // is left as it is.
                Demo.Diamonds = Math.Max(Demo.Diamonds, 100);
            }
            var (level, diamonds) = (card.Level, Demo.Diamonds);
            var phone = StartAsDemo("NEXT_VIRTUAL");
            try
            {
                OpenInventory(phone);
                Assert.True(phone.Tap(card.Person.Name.ToUpper()));
                Assert.True(phone.WaitFor("\"UPGRADE\"", 10), _log + phone.Screen());
                Assert.True(phone.Tap("UPGRADE"));
                Assert.True(Until(() => _log.ToString().Contains("page_visit {UpgradeDetailsPlayer"), 10), _log + phone.Screen());
                phone.Wait(1);
                Assert.True(phone.Tap("contest_button_blue_bg"));
                Assert.True(phone.WaitFor("Buy missing coins", 10), _log + phone.Screen());
                // The popup prices the 40 coins in diamonds as the app converts them.
                var cost = XF.Helpers.Converter.ConvertCoinsToDiamonds(40);
                Assert.Contains($"\"{cost}\"", phone.Screen());
                phone.Wait(1);
                Assert.True(phone.Tap("BUY"));

                Assert.True(phone.WaitFor("GP BONUS", 20), _log + phone.Screen());
                Assert.Equal(level + 1, card.Level);
                // The bought coins and the coins held are all spent on the upgrade, so coins end
                // at zero and diamonds fall by exactly the price the popup showed.
                Assert.Equal((0, diamonds - cost), (Demo.Coins, Demo.Diamonds));
            }
            finally
            {
                phone.Quit();
                lock (State.Sync)
                    Demo.Coins += coins;
            }
        }

        [Fact]
        public void LegacyCard_ShowsLegacyCardAndNoUpgrade()
        {
            InventoryPersonDto card;
            lock (State.Sync)
            {
                // Any card with a next level would offer UPGRADE, so marking it legacy is what
                // removes the button.
                card = Demo.Inventory.First(p => State.NextLevel(p) != null);
                card.IsLegacy = true;
            }
            var phone = StartAsDemo("NEXT_VIRTUAL");
            try
            {
                OpenInventory(phone);
                Assert.True(phone.Tap(card.Person.Name.ToUpper()));
                Assert.True(phone.WaitFor("LEGACY CARD", 10), _log + phone.Screen());
                Assert.True(phone.WaitFor("\"INFO\"", 10), _log + phone.Screen());
                // INFO appearing shows that the card's buttons have loaded, so the missing UPGRADE
                // is not just a screen that is still drawing.
                Assert.DoesNotContain("\"UPGRADE\"", phone.Screen());
            }
            finally
            {
                phone.Quit();
                lock (State.Sync)
                    card.IsLegacy = false;
            }
        }

        [Fact]
        public void LockedPack_UnlockedByWatchingAnAd_OpensAndItsCardsReachTheInventory()
        {
            InventoryPackDto pack;
            lock (State.Sync)
            {
                // The free prize pack is added locked, and the check after the opening expects one
                // fewer locked pack.
                pack = State.AddPack(Demo, State.Seed.PrizePacks[PrizeType.FreePack]);
                // Removing the ad's usage record means today's cap does not stop the pack's ad.
                Demo.AdsUsed.Remove(AdId(AdType.PackOpeningTimerSkip));
            }
            // Each inventory entry stands for one card plus its extra copies. For example, entries
            // with 0 and 2 copies count as 1 + 3 = 4 cards.
            var (cards, locked) = (Demo.Inventory.Sum(p => p.Copies + 1), Demo.PackInventory.Count(p => p.IsLocked));
            var phone = StartAsDemo("NEXT_VIRTUAL");
            try
            {
                OpenInventory(phone);
                Assert.True(phone.Tap("PACKS"));
                Assert.True(phone.WaitFor("button_ads_green", 10), _log + phone.Screen());
                phone.Wait(1);
                Assert.True(phone.Tap("button_ads_green"));

                Assert.True(phone.WaitFor("SKIP TO SUMMARY", 30), _log + phone.Screen());
                Assert.Equal(locked - 1, Demo.PackInventory.Count(p => p.IsLocked));
                // Opening the pack must add exactly the number of person cards the pack holds.
                Assert.Equal(cards + pack.Pack.PersonsCards, Demo.Inventory.Sum(p => p.Copies + 1));
            }
            finally
            {
                phone.Quit();
            }
        }

        [Fact]
        public void LockedPack_WithNoAdLeftToday_OpensForTheDiamondsItsInfoShows()
        {
            lock (State.Sync)
            {
                State.AddPack(Demo, State.Seed.PrizePacks[PrizeType.FreePack]);
                var ad = State.Seed.Ads.First(a => a.AdType == AdType.PackOpeningTimerSkip);
                // With AdDay set to today and the count at DailyCap, the server treats the
                // pack-skip ad as used up for the day.
                Demo.AdDay = State.Today;
                Demo.AdsUsed[ad.AdId] = ad.DailyCap;
                Demo.Diamonds = Math.Max(Demo.Diamonds, 200);
            }
            var (diamonds, locked) = (Demo.Diamonds, Demo.PackInventory.Count(p => p.IsLocked));
            var phone = StartAsDemo("NEXT_VIRTUAL");
            try
            {
                OpenInventory(phone);
                Assert.True(phone.Tap("PACKS"));
                Assert.True(phone.WaitFor("pack_countdown_bg", 10), _log + phone.Screen());
                // With no ad left, the pack shows only its countdown and no ad button.
                Assert.DoesNotContain("button_ads_green", phone.Screen());
                phone.Wait(1);
                Assert.True(phone.Tap("pack_countdown_bg"));
                Assert.True(phone.WaitFor("PACK INFO", 10), _log + phone.Screen());
                var lines = phone.Screen().Split(Environment.NewLine).Select(l => l.Trim()).ToList();
                // The price is the quoted number on the line after the last OPEN NOW! line. For
                // example, a line reading 37 gives 37 diamonds.
                var shown = int.Parse(lines[lines.LastIndexOf("\"OPEN NOW!\"") + 1].Trim('"'));
                phone.Wait(1);
                Assert.True(phone.Tap("OPEN NOW!"));

                Assert.True(phone.WaitFor("SKIP TO SUMMARY", 30), _log + phone.Screen());
                Assert.Equal(locked - 1, Demo.PackInventory.Count(p => p.IsLocked));
                // The price falls as the timer runs: the server's may be a diamond below the one
                // shown a moment before.
                Assert.InRange(diamonds - Demo.Diamonds, Math.Max(1, shown - 1), shown);
            }
            finally
            {
                phone.Quit();
            }
        }

        [Fact]
        public void LockedPack_WithTooFewDiamonds_StaysLockedAndTheShopIsOffered()
        {
            int diamonds;
            lock (State.Sync)
            {
                State.AddPack(Demo, State.Seed.PrizePacks[PrizeType.FreePack]);
                var ad = State.Seed.Ads.First(a => a.AdType == AdType.PackOpeningTimerSkip);
                Demo.AdDay = State.Today;
                Demo.AdsUsed[ad.AdId] = ad.DailyCap;
                (diamonds, Demo.Diamonds) = (Demo.Diamonds, 1);
            }
            var locked = Demo.PackInventory.Count(p => p.IsLocked);
            var phone = StartAsDemo("NEXT_VIRTUAL");
            try
            {
                OpenInventory(phone);
                Assert.True(phone.Tap("PACKS"));
                Assert.True(phone.WaitFor("pack_countdown_bg", 10), _log + phone.Screen());
                phone.Wait(1);
                Assert.True(phone.Tap("pack_countdown_bg"));
                Assert.True(phone.WaitFor("PACK INFO", 10), _log + phone.Screen());
                phone.Wait(1);
                Assert.True(phone.Tap("OPEN NOW!"));

                Assert.True(phone.WaitFor("No_Enough_Dimond", 10), _log + phone.Screen());
                Assert.True(phone.Tap("SHOP"));
                Assert.True(Until(() => _log.ToString().Contains("page_visit {Shop"), 10), _log + phone.Screen());
                // After the shop has opened, the pack must still be locked and the single diamond
                // still held.
                Assert.Equal((locked, 1), (Demo.PackInventory.Count(p => p.IsLocked), Demo.Diamonds));
            }
            finally
            {
                phone.Quit();
                lock (State.Sync)
                    Demo.Diamonds += diamonds;
            }
        }

        [Fact]
        public void DailyMission_Completed_ShowsOnTheMainBadgeAndItsClaimHandsThePrizeOverOnce()
        {
            var phone = StartAsDemo("NEXT_VIRTUAL");
            try
            {
                UserMission mission = null;
                // The assignment inside the lambda keeps the first daily mission that is not yet
                // claimed, once one appears in the Demo user's missions within 20 seconds.
                Assert.True(Until(() => (mission = Demo.Missions.FirstOrDefault(m => m.Dto.Mission.MissionLength == MissionLengths.Daily && m.Dto.State != MissionStates.Claimed)) != null, 20));
                var reward = mission.Dto.MissionRewards.First().Reward;
                // Only coin and diamond rewards are handled below. Any other reward type fails
                // here.
                Assert.Contains(reward.RewardType, new[] { RewardTypes.SoftCurrency, RewardTypes.HardCurrency });
                var (coins, diamonds) = (Demo.Coins, Demo.Diamonds);
                lock (State.Sync)
                    State.Progress(Demo, mission.Dto.Mission.MissionType, mission.Dto.MissionGoal);

                Assert.True(Until(() => Badge(phone, "mission.json") >= 1, 20), _log + phone.Screen());
                Assert.True(phone.Tap("mission.json"));
                Assert.True(phone.WaitFor("Daily Missions", 10), _log + phone.Screen());
                // The prize shows its picture beside its amount: coins (soft currency) the coin,
                // diamonds (hard currency) the diamond.
                var icon = reward.RewardType == RewardTypes.SoftCurrency ? "mission_coin" : "mission_diamond";
                // Each line is trimmed and the lines are joined with a newline, so the image line
                // must be directly followed by the amount, whatever the indentation or line
                // ending.
                Assert.Contains($"[image] {icon}\n\"{reward.Quantity}\"", string.Join("\n", phone.Screen().Split(Environment.NewLine).Select(l => l.Trim())));
                phone.Wait(1);
                Assert.True(phone.Tap("CLAIM"));

                Assert.True(Until(() => mission.Dto.State == MissionStates.Claimed, 20), _log + phone.Screen());
                // For example, a soft-currency reward of 50 gives (50, 0), and a hard-currency
                // reward of 5 gives (0, 5).
                var (coinsWon, diamondsWon) = reward.RewardType == RewardTypes.SoftCurrency ? (reward.Quantity, 0) : (0, reward.Quantity);
                Assert.True(Until(() => Demo.Coins == coins + coinsWon && Demo.Diamonds == diamonds + diamondsWon, 10), $"{Demo.Coins} {Demo.Diamonds}");
                Assert.True(phone.WaitFor("tick", 10), _log + phone.Screen());
                phone.Wait(2);
                // After the tick appears and a further pause, the balances must still show one
                // prize and not two.
                Assert.Equal((coins + coinsWon, diamonds + diamondsWon), (Demo.Coins, Demo.Diamonds));
                Assert.Empty(Demo.UnreportedMissionPrizes);
            }
            finally
            {
                phone.Quit();
            }
        }

        [Fact]
        public void Achievement_Skipped_UsesOneOfTheDaysSkipsIsReplacedAndTheDailyMissionsStay()
        {
            var phone = StartAsDemo("NEXT_VIRTUAL");
            try
            {
                Assert.True(phone.Tap("medal.json"));
                Assert.True(phone.WaitFor("\"SKIP\"", 20), _log + phone.Screen());
                var first = Demo.Missions.First(m => m.Dto.Mission.MissionLength == MissionLengths.Permanent && m.Dto.State == MissionStates.Active);
                // Skips already used are the seed's daily allowance minus the skips the server
                // still counts as left.
                var used = State.Seed.DailyMissionSkips - State.SkipsLeft(Demo);
                phone.Wait(1);
                Assert.True(phone.Tap("SKIP"));
                Assert.True(phone.WaitFor("CLOSE", 10), _log + phone.Screen());
                // The allowance left, under the cards: the app's two a day less those the server
                // counts as used.
                var lines = phone.Screen().Split(Environment.NewLine).Select(l => l.Trim()).ToList();
                Assert.Equal($"\"{2 - used}\"", lines[lines.LastIndexOf("[image] playercardBG_Bottom") + 1]);
                // The second SKIP, in the pop-up, confirms the skip.
                Assert.True(phone.Tap("SKIP"));

                Assert.True(Until(() => first.Dto.State == MissionStates.Abondoned, 10), _log + phone.Screen());
                Assert.Equal(used + 1, State.Seed.DailyMissionSkips - State.SkipsLeft(Demo));
                // The skipped mission's title must leave the list once its replacement is shown.
                Assert.True(Until(() => !phone.Screen().Contains($"\"{first.Dto.Mission.Title}\""), 10), _log + phone.Screen());

                phone.Back();
                phone.Wait(1);
                Assert.True(phone.Tap("mission.json"));
                var daily = Demo.Missions.First(m => m.Dto.Mission.MissionLength == MissionLengths.Daily);
                // The daily missions must still be listed after an achievement was skipped.
                Assert.True(phone.WaitFor($"\"{daily.Dto.Mission.Title}\"", 10), _log + phone.Screen());
            }
            finally
            {
                phone.Quit();
            }
        }

        [Fact]
        public void Achievement_SkippedByWatchingAnAd_IsReplacedWithoutUsingASkip()
        {
            lock (State.Sync)
                Demo.AdsUsed.Remove(AdId(AdType.MinigameMission));
            var phone = StartAsDemo("NEXT_VIRTUAL");
            try
            {
                Assert.True(phone.Tap("medal.json"));
                Assert.True(phone.WaitFor("\"SKIP\"", 20), _log + phone.Screen());
                var first = Demo.Missions.First(m => m.Dto.Mission.MissionLength == MissionLengths.Permanent && m.Dto.State == MissionStates.Active);
                var left = State.SkipsLeft(Demo);
                phone.Wait(1);
                Assert.True(phone.Tap("SKIP"));
                // The main screen's pack tiles show "icon_ads_gray": wait for the skip pop-up itself.
                Assert.True(phone.WaitFor("CLOSE", 10), _log + phone.Screen());
                // The newline means that only an image named exactly icon_ads matches.
                Assert.Contains("[image] icon_ads" + Environment.NewLine, phone.Screen());
                Assert.True(phone.Tap("icon_ads"));

                Assert.True(Until(() => first.Dto.State == MissionStates.Abondoned, 20), _log + phone.Screen());
                Assert.True(Until(() => !phone.Screen().Contains($"\"{first.Dto.Mission.Title}\""), 10), _log + phone.Screen());
                // Skipping by ad must leave the day's skip count where it was.
                Assert.Equal(left, State.SkipsLeft(Demo));
            }
            finally
            {
                phone.Quit();
            }
        }

        [Fact]
        public void TenGoalBoard_TenGoalsScored_ClaimsTheTenGoalPackOnceAndOpensIt()
        {
            UserMission board;
            lock (State.Sync)
            {
                // The board's mission, as the app's start asks for it, with its ten goals scored.
                State.ActiveMissions(Demo, new System.Collections.Generic.Dictionary<MissionLengths, int> { [MissionLengths.Current] = 1 });
                // Demo.Missions is expected to hold an active Current mission for the board once
                // ActiveMissions has been called.
                board = Demo.Missions.First(m => m.Dto.Mission.MissionLength == MissionLengths.Current && m.Dto.State == MissionStates.Active);
                // Scoring the goal count in ScoreGoals progress completes the board.
                State.Progress(Demo, MissionTypes.ScoreGoals, board.Dto.MissionGoal);
            }
            var cards = Demo.Inventory.Sum(p => p.Copies + 1);
            var packs = Demo.PackInventory.Count;
            var phone = StartAsDemo("NEXT_VIRTUAL");
            try
            {
                for (var i = 0; i < 4 && !phone.Screen().Contains("Goals in Contests"); i++)
                {
                    phone.Tap("right_arrow");
                    phone.Wait(1);
                }
                Assert.True(phone.WaitFor("Score_10_Goal_Desc", 10), _log + phone.Screen());
                Assert.DoesNotContain("Goals in Contests", phone.Screen());
                phone.Wait(1);

                Assert.True(phone.Tap("CLAIM"));

                Assert.True(phone.WaitFor("SKIP TO SUMMARY", 30), _log + phone.Screen());
                Assert.Equal(MissionStates.Claimed, board.Dto.State);
                var tenGoalPack = State.Pack(State.Seed.PrizePacks[PrizeType.TenGoalPack]);
                // The ten-goal pack's person cards must reach the inventory and the pack list must
                // keep its size, so the claimed pack is opened and not stored.
                Assert.Equal(cards + tenGoalPack.PersonsCards, Demo.Inventory.Sum(p => p.Copies + 1));
                Assert.Equal(packs, Demo.PackInventory.Count);
            }
            finally
            {
                phone.Quit();
            }
        }

        [Fact]
        public void Booster_BoughtWithDiamonds_AddsTheCopiesAndTakesTheDiamondsOnTheServer()
        {
            var booster = State.Seed.Boosters.First(b => b.Type == API.DTOs.Enums.BoosterType.YellowCardInsurance);
            lock (State.Sync)
                Demo.Diamonds = Math.Max(Demo.Diamonds, 100);
            // A booster the user does not hold yet counts as zero copies.
            var copies = Demo.BoosterInventory.FirstOrDefault(b => b.Booster.Id == booster.Id)?.Copies ?? 0;
            var diamonds = Demo.Diamonds;
            var phone = StartAsDemo("NEXT_VIRTUAL");
            try
            {
                OpenBoosterInfo(phone, "Booster_Insurance_Title");
                Assert.True(phone.Tap("booster_info_plus_button"));
                // One tap on plus makes the quantity two. For example, a price of 15 must show 30.
                Assert.True(phone.WaitFor($"\"{2 * booster.PurchasePrice}\"", 5), _log + phone.Screen());
                Assert.True(phone.Tap("BUY"));

                Assert.True(phone.WaitFor("Purchase successfully completed.", 20), _log + phone.Screen());
                Assert.Equal(copies + 2, Demo.BoosterInventory.First(b => b.Booster.Id == booster.Id).Copies);
                // The server must add both copies and take the price of both, such as 30 diamonds
                // for two boosters at 15.
                Assert.Equal(diamonds - 2 * (int)booster.PurchasePrice, Demo.Diamonds);
            }
            finally
            {
                phone.Quit();
            }
        }

        [Fact]
        public void Booster_DearerThanTheDiamondsHeld_IsNotBoughtAndTheShopIsOffered()
        {
            var booster = State.Seed.Boosters.First(b => b.Type == API.DTOs.Enums.BoosterType.YellowCardInsurance);
            int diamonds;
            lock (State.Sync)
                (diamonds, Demo.Diamonds) = (Demo.Diamonds, (int)booster.PurchasePrice - 1);
            var copies = Demo.BoosterInventory.FirstOrDefault(b => b.Booster.Id == booster.Id)?.Copies ?? 0;
            var phone = StartAsDemo("NEXT_VIRTUAL");
            try
            {
                OpenBoosterInfo(phone, "Booster_Insurance_Title");
                Assert.True(phone.Tap("BUY"));

                Assert.True(phone.WaitFor("You don't have enough diamonds to get this booster", 10), _log + phone.Screen());
                Assert.Equal(copies, Demo.BoosterInventory.FirstOrDefault(b => b.Booster.Id == booster.Id)?.Copies ?? 0);
                Assert.Equal((int)booster.PurchasePrice - 1, Demo.Diamonds);
                Assert.True(phone.Tap("SHOP"));
                Assert.True(Until(() => _log.ToString().Contains("page_visit {Shop"), 10), _log + phone.Screen());
            }
            finally
            {
                phone.Quit();
                lock (State.Sync)
                    Demo.Diamonds += diamonds;
            }
        }

        [Fact]
        public void MediumFanSupportBooster_IsTradedForSmallOnes()
        {
            var (small, medium) = (State.Seed.Boosters.First(b => b.Type == API.DTOs.Enums.BoosterType.FansSupportSmall),
                State.Seed.Boosters.First(b => b.Type == API.DTOs.Enums.BoosterType.FansSupportMedium && !b.IsAutomatic));
            lock (State.Sync)
                State.AddBooster(Demo, small.Id, 0).Copies = (int)medium.PurchasePrice;
            var copies = Demo.BoosterInventory.FirstOrDefault(b => b.Booster.Id == medium.Id)?.Copies ?? 0;
            var phone = StartAsDemo("NEXT_VIRTUAL");
            try
            {
                OpenBoosterInfo(phone, "Booster_FansSupportMedium_Title");
                Assert.True(phone.Tap("TRADE"));

                Assert.True(phone.WaitFor("Purchase successfully completed.", 20), _log + phone.Screen());
                Assert.Equal(copies + 1, Demo.BoosterInventory.First(b => b.Booster.Id == medium.Id).Copies);
                // For example, a price of 3 means trading 3 small boosters for one medium and
                // leaves none of them.
                Assert.Equal(0, Demo.BoosterInventory.First(b => b.Booster.Id == small.Id).Copies);
            }
            finally
            {
                phone.Quit();
            }
        }

        /// <summary>
        /// Opens the inventory's booster tab, then the booster whose label is given, and waits for
        /// its info panel.
        /// </summary>
        private void OpenBoosterInfo(Phone phone, string booster)
        {
            OpenInventory(phone);
            Assert.True(phone.Tap("BOOSTERS_Uppercase"));
            Assert.True(phone.WaitFor("BOOSTER COLLECTION", 10), _log + phone.Screen());
            phone.Wait(1);
            Assert.True(phone.Tap(booster));
            Assert.True(phone.WaitFor("booster_info_message_bg", 10), _log + phone.Screen());
            phone.Wait(1);
        }

        /// <summary>
        /// Gives the id of the first seeded ad of the type. First throws if the seed has no ad of
        /// that type.
        /// </summary>
        private long AdId(AdType type) => State.Seed.Ads.First(a => a.AdType == type).AdId;

        /// <summary>The count shown beside the main screen's icon, 0 when none shows.</summary>
        private static int Badge(Phone phone, string icon)
        {
            var lines = phone.Screen().Split(Environment.NewLine).Select(l => l.Trim()).ToList();
            var at = lines.IndexOf("[image] " + icon);
            // The count is the line directly after the icon's image line, with its quotes removed.
            // For example, a line reading 3 gives 3. A missing icon, a missing next line or text
            // that is not a number all give 0.
            return at >= 0 && at + 1 < lines.Count && int.TryParse(lines[at + 1].Trim('"'), out var count) ? count : 0;
        }

        /// <summary>
        /// Opens the inventory and waits for the person list before returning.
        /// </summary>
        private void OpenInventory(Phone phone)
        {
            Assert.True(phone.Tap("INVENTORY"));
            Assert.True(phone.WaitFor("PERSON COLLECTION", 20), _log + phone.Screen());
            phone.Wait(1);
        }
    }
}
