/*
 * Each test starts a phone with StartAsDemo, so it has a fresh data folder, the seeded user logged
 * in and usually the offers pop-up closed, and quits that phone in its finally block. A test acts
 * only through taps, typing, the back key and timed waits, and reads its results from the screen
 * dump, the phone's log and the server's State. Demo looks the user up in State again on each use,
 * so a balance read before an action and one read after it compare live server values. The
 * fixture's server is shared by the whole collection, so a test that changes seeded data puts that
 * data back in its finally block.
 */
using System;
using System.Linq;
using Talvoto.BeatMyTeam.API.DTOs.Bundles;
using Talvoto.BeatMyTeam.API.DTOs.CollectiblesService;
using Talvoto.BeatMyTeam.API.DTOs.Enums;
using Talvoto.BeatMyTeam.PhoneStandIn;
using Talvoto.BeatMyTeam.Server;
using Talvoto.BeatMyTeam.XF.Helpers;
using Xunit;

namespace Talvoto.BeatMyTeam.Tests
{
    /// <summary>
    /// The shop, rewarded ads, collectibles, web mini-games and the start-up prompts (rating, update,
    /// low memory), played on the phone stand-in by the seeded user (first run complete) against
    /// the game-server stand-in. The store answers unpaid throughout: no test sets a purchase.
    /// </summary>
    [Collection(GameServerFixture.Collection)]
    public class ShopJobTests : PhoneJobTests
    {
        public ShopJobTests(GameServerFixture fixture) : base(fixture) { }

        [Fact]
        public void FreeDiamondsAd_WatchedToItsEnd_GrantsTheAdsDiamondsAndShowsTheReward()
        {
            // "WEEKLY BUNDLE" is the text LogInAsDemo waits for as the sign that the start-up has
            // finished.
            var phone = StartAsDemo("WEEKLY BUNDLE");
            try
            {
                var diamonds = Demo.Diamonds;
                OpenShop(phone);

                Assert.True(phone.Tap("GET NOW!"));

                Assert.True(phone.WaitFor("YOU GOT:", 20), _log + phone.Screen());
                Assert.True(phone.WaitFor("\"+50\"", 10), _log + phone.Screen());
                // The snapshot is taken before the shop opens, so the assertion checks that the ad
                // gave exactly 50 diamonds on the server and nothing more.
                Assert.Equal(diamonds + 50, Demo.Diamonds);
            }
            finally
            {
                phone.Quit();
            }
        }

        [Fact]
        public void PlayerPack_BoughtWithDiamonds_OpensAndItsExtraCardAdAddsACard()
        {
            var phone = StartAsDemo("WEEKLY BUNDLE");
            try
            {
                var diamonds = Demo.Diamonds;
                OpenShop(phone);

                // The pack is found by its diamond price, and 25 diamonds is also the amount
                // asserted as taken.
                Assert.True(phone.Tap("25"));
                Assert.True(phone.WaitFor("PACK INFO", 10), _log + phone.Screen());
                phone.Wait(1);
                Assert.True(phone.Tap("OPEN NOW!"));
                Assert.True(phone.WaitFor("SKIP TO SUMMARY", 20), _log + phone.Screen());
                Assert.Equal(diamonds - 25, Demo.Diamonds);
                // Every inventory entry counts as one card plus its extra copies: entries with
                // Copies 0 and 2 count 1 + 3 = 4 cards.
                var cards = Demo.Inventory.Sum(p => p.Copies + 1);
                phone.Tap("SKIP TO SUMMARY");
                Assert.True(phone.WaitFor("+1 Cards", 10), _log + phone.Screen());

                Assert.True(phone.Tap("+1 Cards"));

                Assert.True(phone.WaitFor("YOU GOT ANOTHER:", 20), _log + phone.Screen());
                // One more card, as a new entry or an extra copy of an old one, raises the count
                // by exactly 1.
                Assert.Equal(cards + 1, Demo.Inventory.Sum(p => p.Copies + 1));
            }
            finally
            {
                phone.Quit();
            }
        }

        [Fact]
        public void CoinPack_BoughtWithDiamonds_MovesBothBalancesOnTheServerAndInTheHeader()
        {
            var phone = StartAsDemo("WEEKLY BUNDLE");
            try
            {
                var (coins, diamonds) = (Demo.Coins, Demo.Diamonds);
                OpenShop(phone);

                Assert.True(phone.Tap("+ 5.5K COINS"));
                Assert.True(phone.WaitFor("GET COIN PACK?", 10), _log + phone.Screen());
                phone.Wait(1);
                Assert.True(phone.Tap("BUY"));

                Assert.True(phone.WaitFor("Purchase successfully completed.", 20), _log + phone.Screen());
                // Both balances are compared in one tuple: 5,500 coins added and 50 diamonds
                // taken.
                Assert.Equal((coins + 5500, diamonds - 50), (Demo.Coins, Demo.Diamonds));
                // The header has to show the new server coin balance, formatted the way the app
                // formats it.
                Assert.True(phone.WaitFor($"\"{((double)Demo.Coins).ToFormattedString()}\"", 10), _log + phone.Screen());
            }
            finally
            {
                phone.Quit();
            }
        }

        [Fact]
        public void RealMoneyPurchases_TheStoreRefusesThem_ShowOopsAndGrantNothing()
        {
            // The offers pop-up is left open because the test first buys the weekly bundle from
            // that pop-up.
            var phone = StartAsDemo("WEEKLY BUNDLE", closeOffers: false);
            try
            {
                var diamonds = Demo.Diamonds;

                // The weekly bundle of the offers pop-up, then a diamond pack of the shop.
                Assert.True(phone.Tap("1.99 USD"));
                Assert.True(phone.WaitFor("Error_Message", 20), _log + phone.Screen());
                phone.Tap("OK");
                phone.Wait(1);
                // The back key closes the offers pop-up so that the shop tab can be tapped.
                phone.Back();
                OpenShop(phone);
                Assert.True(phone.Tap("0.99"));
                Assert.True(phone.WaitFor("GET DIAMOND PACK?", 10), _log + phone.Screen());
                phone.Wait(1);
                Assert.True(phone.Tap("BUY"));

                Assert.True(phone.WaitFor("Error_Message", 20), _log + phone.Screen());
                Assert.Equal(diamonds, Demo.Diamonds);
                // State is read under State.Sync, the lock the tests use on every access to the
                // shared state.
                lock (State.Sync)
                {
                    // Free bundles are left out, so only a redeemed bundle that cost money would
                    // fail the test.
                    Assert.DoesNotContain(State.UserBundles.Values, b => b.UserId == Demo.Id && b.Status == PurchaseStatus.Redeemed && !b.GroupBundle.Bundle.IsFree);
                    Assert.DoesNotContain(State.Purchases.Values, p => p.UserId == Demo.Id && p.Status == PurchaseStatus.Completed);
                }
            }
            finally
            {
                phone.Quit();
            }
        }

        [Fact]
        public void LimitedEditionMission_ClaimedToAWallet_MintsTheCollectibleAndLinksItsReceipt()
        {
            // The collectible is picked before start-up so that the finally block can make it
            // available again, and a later run can claim it too.
            var collectible = State.Seed.Collectibles.First(c => c.Status == CollectibleStatus.Available);
            var phone = StartAsDemo("WEEKLY BUNDLE");
            try
            {
                // The owned pack's cards complete the "collect 3 collectible cards" mission.
                Assert.True(phone.Tap("OPEN NOW!"));
                Assert.True(phone.WaitFor("SKIP TO SUMMARY", 20), _log + phone.Screen());
                phone.Tap("SKIP TO SUMMARY");
                Assert.True(phone.WaitFor("DONE", 10), _log + phone.Screen());
                phone.Tap("DONE");
                // The slider opens on the NFT board when the mission was complete at start; else its arrow leads there.
                phone.Wait(2);
                // The tap is not asserted, because the slider may already show the NFT board.
                phone.Tap("NFT MISSION");
                Assert.True(phone.WaitFor("\"CLAIM\"", 10), _log + phone.Screen());
                phone.Wait(1);
                phone.Tap("CLAIM");
                Assert.True(phone.WaitFor("CLAIM YOUR NFT", 10), _log + phone.Screen());
                phone.Wait(1);
                // Closed with the back key, the claim can be started again.
                phone.Back();
                Assert.True(WaitUntilGone(phone, "CLAIM YOUR NFT"), _log + phone.Screen());
                phone.Wait(1);
                phone.Tap("CLAIM");
                Assert.True(phone.WaitFor("CLAIM YOUR NFT", 10), _log + phone.Screen());
                phone.Wait(1);

                // The wallet address is typed as it stands; the test checks only that the claim
                // succeeds.
                phone.Type("wallet", "0x52908400098527886E0F7030069857D2E4169EE7");
                // A double tap: the second comes while the first claim is on its way.
                Assert.True(phone.Tap("CLAIM"));
                // The second tap is not asserted because the app may ignore it. What counts is
                // that no fatal error is logged and the claim completes once.
                phone.Tap("CLAIM");

                Assert.True(phone.WaitFor("Claim successfully completed.", 20), _log + phone.Screen());
                Assert.DoesNotContain("[fatal]", _log.ToString());
                Assert.Equal(CollectibleStatus.Claimed, collectible.Status);
                // The newest received collectible holds the transaction hash that the receipt link
                // has to open.
                var received = Demo.ReceivedCollectibles.Last();
                phone.Tap("OK");
                Assert.True(phone.WaitFor("Receipt Link", 10), _log + phone.Screen());
                phone.Wait(1);
                phone.Tap("Receipt Link");
                Assert.True(WaitForLog($"[browser] https://mumbai.polygonscan.com/tx/{received.TransactionHash}"), _log.ToString());
            }
            finally
            {
                phone.Quit();
                // The claim is undone on every server object it touched: the status, the
                // reservation and the user's received record.
                lock (State.Sync)
                {
                    collectible.Status = CollectibleStatus.Available;
                    State.CollectibleReservations.Remove(collectible.CollectibleInstanceId);
                    Demo.ReceivedCollectibles.RemoveAll(r => r.CollectibleInstanceId == collectible.CollectibleInstanceId);
                }
            }
        }

        [Fact]
        public void FuseCards_FromStrikerIII_OpenTheWebAppsFusionPage_WhichTheBackKeyCloses_WhileCardBattleStaysLocked()
        {
            var division = Demo.DivisionLevel;
            // The division is set before start-up so that the app loads the user at Striker III.
            // The finally block restores the saved level.
            Demo.DivisionLevel = DivisionLevel.Striker3;
            var phone = StartAsDemo("WEEKLY BUNDLE");
            try
            {
                Assert.True(phone.Tap("main_cardbattle_locked"));
                Assert.True(phone.WaitFor("Join 10 contests to unlock!", 10), _log + phone.Screen());
                phone.Tap("OK");
                phone.Wait(1);

                Assert.True(phone.Tap("main_fuse_cards"));

                // The web app is opened through its login-user address with a fusion redirect, so
                // the log line is matched up to the id, which changes from run to run.
                Assert.True(phone.WaitFor($"[web] {_fixture.Server.Settings.WebAppUrl}/account/loginuser?id=", 20), _log + phone.Screen());
                Assert.Contains("&redirecturl=../CardGame/Index/fusion", phone.Screen());
                // When "SHOP" is missing from the screen, the web page is covering the app's tabs.
                Assert.DoesNotContain("\"SHOP\"", phone.Screen());
                phone.Wait(1);
                phone.Back();
                Assert.True(WaitUntilGone(phone, "[web]"), _log + phone.Screen());
                // After the back key the main page shows again, with the fuse-cards button.
                Assert.Contains("main_fuse_cards", phone.Screen());
                Assert.DoesNotContain("[fatal]", _log.ToString());
            }
            finally
            {
                phone.Quit();
                Demo.DivisionLevel = division;
            }
        }

        [Fact]
        public void Promotion_SinceTheLastStart_BringsUpTheRatingPopupOnMain_WhoseRateOpensTheStore()
        {
            var division = Demo.DivisionLevel;
            // The first start stores the login in the data folder. The second start, not fresh,
            // reuses that login and finds the division one step higher than at the last start.
            StartAsDemo("WEEKLY BUNDLE").Quit();
            Demo.DivisionLevel = division + 1;
            var phone = Start();
            try
            {
                Assert.True(phone.WaitFor("WEEKLY BUNDLE", 60), _log + phone.Screen());
                CloseOffers(phone);
                phone.Tap("SHOP");
                phone.Wait(1);
                // The rating pop-up appears on the return to MAIN, so the test opens the shop
                // first and then goes back.
                phone.Tap("MAIN");
                Assert.True(phone.WaitFor("Would you like to rate us?", 10), _log + phone.Screen());
                phone.Wait(1);

                Assert.True(phone.Tap("Rate"));

                // Rate is judged by the store intent written to the log, not by anything on
                // screen.
                Assert.True(WaitForLog("[intent] Intent { act=android.intent.action.VIEW dat=market://details?id="), _log.ToString());
                Assert.True(WaitUntilGone(phone, "Would you like to rate us?"), _log + phone.Screen());
            }
            finally
            {
                phone.Quit();
                Demo.DivisionLevel = division;
            }
        }

        [Fact]
        public void NewerRelease_IsOfferedAtStart_AndSkipGoesOnToTheGame()
        {
            var release = State.Seed.Release;
            var version = release.Version;
            // Any version above the app's own makes the server offer a newer release. The finally
            // block restores the seeded version.
            release.Version = "99.0";
            // The phone stays null if Start throws, which is why the finally block uses ?. to quit
            // it.
            Phone phone = null;
            try
            {
                phone = Start(fresh: true);
                // No text is awaited after login because the update prompt comes before the main
                // page.
                LogInAsDemo(phone, null);

                Assert.True(phone.WaitFor("New update is available.", 60), _log + phone.Screen());
                Assert.Contains("Would you like to update the game", phone.Screen());
                phone.Wait(1);
                Assert.True(phone.Tap("SKIP"));

                Assert.True(phone.WaitFor("WEEKLY BUNDLE", 60), _log + phone.Screen());
                Assert.True(WaitUntilGone(phone, "New update is available."), _log + phone.Screen());
            }
            finally
            {
                phone?.Quit();
                release.Version = version;
            }
        }

        [Fact]
        public void PhoneWithLessThan4GB_IsWarnedAtStart_AndCloseGoesOnToTheGame()
        {
            // 3072 MB is below the 4096 MB of 4 GB, so the warning must appear. Setting the
            // variable to null in the finally block removes it for later tests.
            Environment.SetEnvironmentVariable("BMT_PHONE_MEMORY_MB", "3072");
            Phone phone = null;
            try
            {
                phone = Start(fresh: true);
                // As in the update test, the warning comes before the main page, so the login does
                // not wait for any text.
                LogInAsDemo(phone, null);

                Assert.True(phone.WaitFor("Your phone memory is less than 4GB", 60), _log + phone.Screen());
                phone.Wait(1);
                Assert.True(phone.Tap("CLOSE"));

                Assert.True(phone.WaitFor("WEEKLY BUNDLE", 60), _log + phone.Screen());
                Assert.True(WaitUntilGone(phone, "phone memory"), _log + phone.Screen());
            }
            finally
            {
                phone?.Quit();
                Environment.SetEnvironmentVariable("BMT_PHONE_MEMORY_MB", null);
            }
        }

        /// <summary>
        /// "GET NOW!" is the free-diamonds ad button, used as the sign that the shop has loaded.
        /// The one-second wait lets the page settle before the next tap.
        /// </summary>
        private void OpenShop(Phone phone)
        {
            Assert.True(phone.Tap("SHOP"));
            Assert.True(phone.WaitFor("GET NOW!", 10), _log + phone.Screen());
            phone.Wait(1);
        }

        /// <summary>
        /// Polls the whole log for up to the default ten seconds of Until.
        /// </summary>
        private bool WaitForLog(string line) => Until(() => _log.ToString().Contains(line));

        /// <summary>
        /// Succeeds once the text is missing from the screen dump, and returns false if it is still
        /// there after ten seconds.
        /// </summary>
        private static bool WaitUntilGone(Phone phone, string text) => Until(() => !phone.Screen().Contains(text));
    }
}
