/*
 * Drives the log-in, hub, settings, guest link prompt and exit jobs end to end. The app is started
 * through the base class, driven by tapping or typing visible labels, and checked against its text
 * screen dump. Results are also checked in the game server's shared State, which is always read or
 * changed under State.Sync. Tests that change shared values (the demo user's language,
 * PhoneSignIn.Account, the default culture) put them back in finally blocks, so later tests in the
 * collection start from the same seed. The exit job runs the phone as a separate dotnet process
 * and drives it through standard input.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Talvoto.BeatMyTeam.API.DTOs.Bundles;
using Talvoto.BeatMyTeam.API.DTOs.CoreService;
using Talvoto.BeatMyTeam.PhoneStandIn;
using Talvoto.BeatMyTeam.Server;
using Talvoto.BeatMyTeam.XF.Models;
using Xunit;

namespace Talvoto.BeatMyTeam.Tests
{
    /// <summary>
    /// The jobs of the log-in page, the main hub, the settings, the guest's link prompt and the
    /// exit, played on the phone stand-in against the game-server stand-in.
    /// </summary>
    [Collection(GameServerFixture.Collection)]
    public class LoginAndMainJobTests : PhoneJobTests
    {
        /// <summary>
        /// xUnit's Collection attribute gives every class in the collection the one
        /// GameServerFixture and keeps those classes from running in parallel. This is why shared
        /// server state can be changed here.
        /// </summary>
        public LoginAndMainJobTests(GameServerFixture fixture) : base(fixture) { }

        // ---- J1 ----------------------------------------------------------------------------------

        [Fact]
        public void EmailLogin_StoresTheAccountAndOpensItsHub()
        {
            var phone = Start(fresh: true);
            try
            {
                LogInAsDemo(phone);
            }
            finally { phone.Quit(); }

            // The profile was stored: the next start skips the log-in page.
            var restarted = Start();
            try
            {
                // Started without fresh, the app reuses the data the first run stored. The first
                // screen line must already name MainPage, and the account's name must appear once
                // the hub has loaded.
                Assert.StartsWith("[page] MainPage", restarted.Screen());
                // A failure message here is the log so far plus the current screen dump.
                Assert.True(restarted.WaitFor("Alex Morgan", 60), _log + restarted.Screen());
            }
            finally { restarted.Quit(); }
        }

        [Fact]
        public void EmailLogin_WithAWrongPassword_StaysOnTheLoginPageWithAnError()
        {
            var phone = Start(fresh: true);
            try
            {
                Assert.True(phone.Type("Email", DemoEmail));
                Assert.True(phone.Type("Password", "not-the-password"));
                Assert.True(phone.Tap("LOGIN"));

                // A wrong password must give three results: the error text appears, the dump's
                // first line still names the Login page, and an Error_Message entry is shown.
                Assert.True(phone.WaitFor("Oops", 20), _log + phone.Screen());
                Assert.StartsWith("[page] Login", phone.Screen());
                Assert.Contains("Error_Message", phone.Screen());
            }
            finally { phone.Quit(); }
        }

        // ---- J3 ----------------------------------------------------------------------------------

        [Fact]
        public void MainHub_ShowsTheAccountFromTheServer_AndItsButtonsOpenTheirScreens()
        {
            // Other tests open the demo's packs; the hub shows one to open.
            lock (State.Sync)
                State.AddPack(Demo, State.Seed.PrizePacks[API.DTOs.CoreService.PrizeType.TopPack]);
            // The pack was added before the app starts, so the hub's load can find an unopened
            // pack and offer OPEN NOW!.
            var phone = Start(fresh: true);
            try
            {
                LogInAsDemo(phone);
                CloseOffers(phone);

                // The diamond count is matched with its quotes, so 120 does not pass on a screen
                // that shows 1200.
                var demo = Demo;
                var screen = phone.Screen();
                Assert.Contains("\"Striker V\"", screen);
                Assert.Contains($"\"{demo.Diamonds}\"", screen);
                Assert.Contains("OPEN NOW!", screen);

                Assert.True(phone.Tap("icon_notification"));
                Assert.True(phone.WaitFor("NOTIFICATIONS", 20), _log + phone.Screen());
                phone.Wait(1);
                phone.Back();

                phone.Wait(2);
                // Board keeps the carousel line, e.g. "[carousel 2/4]". The tap passes once that
                // line differs, e.g. "[carousel 3/4]", within the wait.
                var board = Board(phone.Screen());
                Assert.True(phone.Tap("right_arrow"));
                Assert.True(Until(() => Board(phone.Screen()) != board, 10), _log + phone.Screen());

                // The log is also scanned for crash or fatal markers, which the screen checks
                // above would not catch.
                Assert.DoesNotContain("[crash]", _log.ToString());
                Assert.DoesNotContain("[fatal]", _log.ToString());
            }
            finally { phone.Quit(); }
        }

        // ---- J22 ---------------------------------------------------------------------------------

        [Fact]
        public void Settings_MusicStaysOffAfterARestart_AndALanguageIsSavedWithARestartPrompt()
        {
            // The demo user's culture and language id, and the process's default culture, are
            // saved first. Choosing German changes all three, and they must be restored for the
            // other tests.
            var demo = Demo;
            var (culture, languageId) = (demo.Culture, demo.LanguageId);
            var defaultCulture = CultureInfo.DefaultThreadCurrentCulture;

            var phone = Start(fresh: true);
            try
            {
                LogInAsDemo(phone);
                CloseOffers(phone);
                OpenSettings(phone);

                // The topmost "On" is the music's switch.
                Assert.True(phone.Tap("On"));
                // Quoting "Off" keeps longer words that only contain Off from matching.
                Assert.True(phone.WaitFor("\"Off\"", 5), _log + phone.Screen());

                Assert.True(phone.Tap("TERMS OF SERVICE"));
                Assert.True(phone.WaitFor("[web] ", 10), _log + phone.Screen());
                // The terms link must open the web view on the /web/terms path before the popup is
                // closed.
                Assert.Contains("/web/terms", phone.Screen());
                phone.Wait(1);
                Assert.True(phone.Tap("popup_titlebar_close_bg"));
                phone.Wait(2);

                var german = State.Seed.Languages.Single(l => l.Culture == "de");
                Assert.True(phone.Tap("LANGUAGE"));
                Assert.True(phone.WaitFor(german.Name, 20), _log + phone.Screen());
                phone.Wait(1);
                Assert.True(phone.Tap(german.Name));
                Assert.True(phone.WaitFor("Restart_Game", 20), _log + phone.Screen());
                // The server's own user record must already hold "de" when the restart prompt
                // shows.
                Assert.Equal("de", demo.Culture);
            }
            finally
            {
                phone.Quit();
                (demo.Culture, demo.LanguageId) = (culture, languageId);
                CultureInfo.DefaultThreadCurrentCulture = defaultCulture;
            }

            var restarted = Start();
            try
            {
                Assert.True(restarted.WaitFor("Alex Morgan", 60), _log + restarted.Screen());
                CloseOffers(restarted);
                OpenSettings(restarted);
                // Only the MUSIC label and the two lines after it are searched. The "Off" must
                // belong to the music switch, not to another setting.
                var music = restarted.Screen().Split('\n').SkipWhile(l => !l.Contains("\"MUSIC\"")).Take(3).ToList();
                Assert.Contains(music, l => l.Contains("\"Off\""));
            }
            finally
            {
                restarted.Quit();
                // The default culture is reset again because the restarted app may have set it.
                CultureInfo.DefaultThreadCurrentCulture = defaultCulture;
            }
        }

        // ---- J23 ---------------------------------------------------------------------------------

        [Fact]
        public void GuestBuyingDiamonds_IsAskedToLinkAnAccount_AndLoginLinksThePhonesAccount()
        {
            // PhoneSignIn.Account is the account the phone's sign-in hands back; it is cleared in
            // finally so other guests are not linked by accident.
            PhoneSignIn.Account = new RegisterModel { FirstName = "Sam", LastName = "Lee", Email = "sam@example.com", ExternalUserId = "g-sam" };
            var phone = StartGuest(out var guest);
            try
            {
                OpenTheLinkPrompt(phone);
                Assert.True(phone.Tap("LOGIN"));
                // Linking shows on the server as the guest user taking the account's external id,
                // with Google as its provider.
                Assert.True(Until(() => guest.ExternalUserId == "g-sam", 20), _log + phone.Screen());
                Assert.Equal("Google", guest.ExternalProvider);
                phone.Wait(2);
                Assert.DoesNotContain("Login_Question", phone.Screen());
                // The purchase that asked stops.
                Assert.Empty(Purchases(guest));
            }
            finally
            {
                phone.Quit();
                PhoneSignIn.Account = null;
            }
        }

        [Fact]
        public void GuestGoingOnFromTheLinkPrompt_LeavesThePurchaseUnpaid()
        {
            var phone = StartGuest(out var guest);
            try
            {
                var diamonds = guest.Diamonds;
                OpenTheLinkPrompt(phone);
                Assert.Empty(Purchases(guest));

                // Going on as a guest reaches the store, which leaves the purchase unpaid.
                Assert.True(phone.Tap("OK"));
                Purchase purchase = null;
                // The lambda assigns purchase as it polls. SingleOrDefault throws if the guest has
                // more than one purchase, which also fails the test.
                Assert.True(Until(() => (purchase = Purchases(guest).SingleOrDefault()) != null, 20), _log.ToString());
                phone.Wait(2);
                Assert.DoesNotContain("Login_Question", phone.Screen());
                Assert.Equal(PurchaseStatus.Initiated, purchase.Status);
                // An Initiated purchase adds nothing, so the diamond balance must equal the one
                // read before the shop.
                Assert.Equal(diamonds, guest.Diamonds);
            }
            finally { phone.Quit(); }
        }

        // ---- J29 ---------------------------------------------------------------------------------

        /// <summary>
        /// Confirming ends the app's process, so the phone runs in a process of its own here.
        /// </summary>
        [Fact]
        public void BackOnTheHub_AsksToExit_AndYesClosesTheApp()
        {
            // Disposing kills the process if the test ends before it exits.
            using var device = new DeviceProcess();
            device.Send("type Email " + DemoEmail);
            device.Send("type Password " + DemoPassword);
            device.Send("tap LOGIN");
            // Every poll calls Screen, which costs about half a second.
            Assert.True(Until(() => device.Screen().Contains("Alex Morgan"), 60), device.Output);
            // The start-up's special offers come first; the back key closes them.
            Until(() => device.Output.Contains("page_visit {SpecialOffersPopup"), 15);
            // Up to three tries are allowed because the first back may only close the offers
            // popup.
            Assert.True(device.ShowsAfter("back", "Exit_Application_Question", 3), device.Output);

            // No must bring back the hub with the exit question gone.
            Assert.True(device.ShowsAfter("tap No", "Alex Morgan", 1, unless: "Exit_Application_Question"), device.Output);
            Thread.Sleep(1000);

            Assert.True(device.ShowsAfter("back", "Exit_Application_Question", 1), device.Output);
            device.Send("tap Yes");
            // Yes must end the process by itself, with exit code 0, within the wait.
            Assert.True(device.WaitForExit(20), device.Output);
            Assert.Equal(0, device.ExitCode);
        }

        // ---- helpers -----------------------------------------------------------------------------

        private void OpenSettings(Phone phone)
        {
            Assert.True(phone.Tap("icon_settings"));
            // The quoted "MUSIC" label marks the settings page as loaded.
            Assert.True(phone.WaitFor("\"MUSIC\"", 20), _log + phone.Screen());
            phone.Wait(1);
        }

        /// <summary>Buys the cheapest diamond pack in the shop, up to the guest's link prompt.</summary>
        private void OpenTheLinkPrompt(Phone phone)
        {
            // OrderBy keeps seed order for ties, so the first of equally cheap packs is used.
            var pack = State.Seed.DiamondPacks.OrderBy(p => p.PurchasePrice).First();
            // The price is formatted with two decimals and a dot, e.g. 5 becomes "5.00". The shop
            // must show exactly that text, because the tap finds the pack by it.
            var price = pack.PurchasePrice.ToString("0.00", CultureInfo.InvariantCulture);

            Assert.True(phone.Tap("SHOP"));
            Assert.True(phone.WaitFor(price, 20), _log + phone.Screen());
            phone.Wait(1);
            Assert.True(phone.Tap(price));
            Assert.True(phone.WaitFor("GET DIAMOND PACK?", 20), _log + phone.Screen());
            phone.Wait(1);
            Assert.True(phone.Tap("BUY"));
            Assert.True(phone.WaitFor("Login_Question", 20), _log + phone.Screen());
            phone.Wait(1);
        }

        private System.Collections.Generic.List<Purchase> Purchases(User user)
        {
            // The list is copied inside the lock, so callers can read it after the lock is
            // released.
            lock (State.Sync)
                return State.Purchases.Values.Where(p => p.UserId == user.Id).ToList();
        }

        /// <summary>The slider's position line, e.g. "[carousel 2/4]".</summary>
        private static string Board(string screen) => screen.Split('\n').FirstOrDefault(l => l.Contains("[carousel"));

        /// <summary>
        /// The phone stand-in's program (stubs/Device) in a process of its own, with a fresh data
        /// folder, taking its typed commands.
        /// </summary>
        private sealed class DeviceProcess : IDisposable
        {
            private readonly Process _process;
            /// <summary>
            /// The output and error handlers may run on different threads; both add lines to this
            /// queue, and readers take snapshots of it.
            /// </summary>
            private readonly ConcurrentQueue<string> _lines = new ConcurrentQueue<string>();

            public DeviceProcess()
            {
                // The program's own build output (bin/<configuration>/<framework> of stubs/Device):
                // beside the tests it would miss the libraries the tests take from ASP.NET Core.
                var tests = new DirectoryInfo(AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar));
                // The tests run from tests/<project>/bin/<configuration>/<framework>; five parents
                // up is the folder that holds tests and stubs. The configuration and framework
                // names are then reused for stubs/Device's build folder.
                var root = tests.Parent.Parent.Parent.Parent.Parent.FullName;
                var folder = Path.Combine(root, "stubs", "Device", "bin", tests.Parent.Name, tests.Name);
                var info = new ProcessStartInfo("dotnet", Path.Combine(folder, "Talvoto.BeatMyTeam.Device.dll"))
                {
                    RedirectStandardInput = true,
                    RedirectStandardOutput = true,
                    RedirectStandardError = true,
                    UseShellExecute = false,
                    WorkingDirectory = folder
                };
                // A new data folder for this child process alone, so it starts logged out.
                info.Environment["BMT_DATA_DIR"] = Path.Combine(Path.GetTempPath(), "bmt-tests-" + Guid.NewGuid().ToString("N"));
                _process = Process.Start(info);
                _process.OutputDataReceived += (s, e) => { if (e.Data != null) _lines.Enqueue(e.Data); };
                _process.ErrorDataReceived += (s, e) => { if (e.Data != null) _lines.Enqueue(e.Data); };
                _process.BeginOutputReadLine();
                _process.BeginErrorReadLine();
                // The constructor waits up to 60 for the start-up line but goes on even if the
                // line never appears.
                Until(() => Output.Contains("The app is running"), 60);
            }

            /// <summary>
            /// Output is everything printed so far, standard error included.
            /// </summary>
            public string Output => string.Join("\n", _lines);

            public int ExitCode => _process.ExitCode;

            public void Send(string command)
            {
                _process.StandardInput.WriteLine(command);
                _process.StandardInput.Flush();
            }

            /// <summary>What the screen shows now.</summary>
            public string Screen()
            {
                // Only lines added after this count are returned, so one answer holds this screen
                // dump plus any log lines printed in the same half second.
                var mark = _lines.Count;
                Send("screen");
                Thread.Sleep(500);
                return string.Join("\n", _lines.Skip(mark));
            }

            /// <summary>
            /// Sends the command, then looks for a few seconds for a screen that shows the text (and
            /// not the other one); up to the given tries.
            /// </summary>
            public bool ShowsAfter(string command, string text, int tries, string unless = null)
            {
                // Each try sends the command again, then polls Screen for up to 5.
                for (var i = 0; i < tries; i++)
                {
                    Send(command);
                    if (Until(() => { var shown = Screen(); return shown.Contains(text) && (unless == null || !shown.Contains(unless)); }, 5))
                        return true;
                }
                return false;
            }

            /// <summary>
            /// The seconds become milliseconds, e.g. 20 becomes 20000.
            /// </summary>
            public bool WaitForExit(double seconds) => _process.WaitForExit((int)(seconds * 1000));

            public void Dispose()
            {
                // A process that already exited, as in the exit test, is only disposed.
                if (!_process.HasExited)
                {
                    _process.Kill();
                    _process.WaitForExit();
                }
                _process.Dispose();
            }
        }
    }
}
