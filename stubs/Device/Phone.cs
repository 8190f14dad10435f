// Stand-in for a phone running the app: it installs the Android head as Android would (the launcher
// activity named by AndroidManifest.xml, found in the head's assembly by its [Activity] Name), runs the
// main looper on its own main thread, drives the activity's lifecycle, and acts as a finger on the
// screen (VisibleTree). What the app hands to the telemetry, browser, clipboard and intent stand-ins is
// written to the output as it arrives. Every method may be called from any thread but the main one;
// the work itself runs on the main looper.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml.Linq;
using Android.App;
using Android.OS;
using Android.Runtime;
using Firebase.Analytics;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Xamarin.Essentials;
using Xamarin.Forms;
using Application = Xamarin.Forms.Application;

namespace Talvoto.BeatMyTeam.PhoneStandIn
{
    public sealed class Phone
    {
        private static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";
        private const int AnrSeconds = 30;

        private readonly TextWriter _output;
        private readonly Instrumentation _instrumentation = new Instrumentation();
        private readonly List<Action> _unsubscribe = new List<Action>();
        private Thread _mainThread;
        private Looper _looper;
        private Activity _activity;

        public Phone(TextWriter output = null)
        {
            _output = output ?? TextWriter.Null;
        }

        /// <summary>Whether the app's activity is open (started and neither quit nor closed).</summary>
        public bool IsRunning => _activity != null;

        /// <summary>
        /// Launches the app and waits (up to 30 s) until it shows its first page. A notification's
        /// content type (and value) launches it as a tap on that notification does: the launch
        /// intent carries the notification's data as extras.
        /// </summary>
        public void Start(string notificationContentType = null, string notificationContentValue = null)
        {
            if (_activity != null)
                throw new InvalidOperationException("The app is running already.");

            Listen();
            var ready = new ManualResetEventSlim();
            _mainThread = new Thread(() =>
            {
                Looper.PrepareMainLooper();
                _looper = Looper.MyLooper();
                ready.Set();
                Looper.Loop();
            }) { Name = "main", IsBackground = true };
            _mainThread.Start();
            ready.Wait();

            Run(() =>
            {
                _activity = (Activity)Activator.CreateInstance(FindLauncherActivity());
                _activity.Intent = new Android.Content.Intent(Android.Content.Intent.ActionMain);
                if (notificationContentType != null)
                    _activity.Intent.PutExtra("ContentType", notificationContentType).PutExtra("ContentValue", notificationContentValue);
                _instrumentation.CallActivityOnCreate(_activity, null);
                _instrumentation.CallActivityOnStart(_activity);
                _instrumentation.CallActivityOnResume(_activity);
            });

            Until(() => Application.Current?.MainPage != null, 30);
        }

        /// <summary>
        /// The visible tree of what is on screen (see VisibleTree).
        /// </summary>
        public string Screen()
        {
            return Run(() => VisibleTree.Print(Application.Current?.MainPage));
        }

        /// <summary>
        /// Taps the first visible element whose text, image name or AutomationId holds the text;
        /// false when none matches or nothing on it responds.
        /// </summary>
        public bool Tap(string text)
        {
            return Run(() => Touch(() => VisibleTree.Tap(Application.Current?.MainPage, text)));
        }

        /// <summary>
        /// Fills the visible entry, editor or search bar whose placeholder, x:Name or AutomationId
        /// holds the field name; false when there is none.
        /// </summary>
        public bool Type(string field, string text)
        {
            return Run(() => Touch(() => VisibleTree.Type(Application.Current?.MainPage, field, text)));
        }

        /// <summary>
        /// The back key. When the app does not take it the activity closes, and the app ends as on
        /// Quit.
        /// </summary>
        public void Back()
        {
            Run(() => Touch(() =>
            {
                _activity.OnBackPressed();
                return true;
            }));
            if (Run(() => _activity.IsFinishing))
            {
                Write("[phone] the app closed");
                Quit();
            }
        }

        /// <summary>
        /// Lets the app run for the given time.
        /// </summary>
        public void Wait(double seconds)
        {
            Thread.Sleep(TimeSpan.FromSeconds(seconds));
        }

        /// <summary>
        /// Waits (up to the given seconds) until the screen shows the text; true when it does.
        /// </summary>
        public bool WaitFor(string text, double seconds)
        {
            return Until(() => Screen().IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0, seconds);
        }

        /// <summary>
        /// Sends the app to the background and closes it (OnPause, OnStop: the app sleeps and saves
        /// its properties; OnDestroy), lets the main looper finish its pending work, then stops it.
        /// </summary>
        public void Quit()
        {
            if (_activity == null)
                return;

            Run(() =>
            {
                _instrumentation.CallActivityOnPause(_activity);
                _instrumentation.CallActivityOnStop(_activity);
                _instrumentation.CallActivityOnDestroy(_activity);
            });
            _activity = null;

            var idleSince = DateTime.UtcNow;
            var deadline = DateTime.UtcNow.AddSeconds(3);
            while (DateTime.UtcNow < deadline && DateTime.UtcNow - idleSince < TimeSpan.FromMilliseconds(200))
            {
                if (!_looper.Queue.IsIdle)
                    idleSince = DateTime.UtcNow;
                Thread.Sleep(10);
            }

            _looper.Quit();
            _mainThread.Join();
            foreach (var unsubscribe in _unsubscribe)
                unsubscribe();
            _unsubscribe.Clear();
            EndProcessState();
        }

        /// <summary>
        /// On a phone the app's process ends with it. Here the process goes on (a test may start
        /// the app again), so what Xamarin.Forms keeps process-wide for the app goes instead: its
        /// MessagingCenter subscriptions, which would otherwise go on taking the messages sent
        /// later (MessagingCenter's own reset, kept internal for tests), and the handlers on the
        /// ad plugin's process-wide instance, which would otherwise answer the next app's ads.
        /// </summary>
        private static void EndProcessState()
        {
            typeof(MessagingCenter).GetMethod("ClearSubscribers", BindingFlags.Static | BindingFlags.NonPublic)
                .Invoke(null, null);
            var admob = MarcTron.Plugin.CrossMTAdmob.Current;
            foreach (var handlers in admob.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic).Where(f => typeof(Delegate).IsAssignableFrom(f.FieldType)))
                handlers.SetValue(admob, null);
        }

        /// <summary>
        /// A touch runs on the main thread like any other event: what the app's handlers throw and
        /// do not catch is the app's fault, shown as [fatal] (a phone would close the app).
        /// </summary>
        private bool Touch(Func<bool> touch)
        {
            try
            {
                return touch();
            }
            catch (Exception ex)
            {
                Write("[fatal] " + Describe(ex));
                return true;
            }
        }

        /// <summary>
        /// The launcher activity as Android finds it: the activity of the manifest's MAIN/LAUNCHER
        /// intent filter, in the package's assembly (the package is the assembly's name, lower-cased),
        /// mapped from its Java name to the .NET type by the [Activity] attribute's Name.
        /// </summary>
        private static Type FindLauncherActivity()
        {
            var manifest = XDocument.Load(Path.Combine(AppContext.BaseDirectory, "AndroidManifest.xml")).Root;
            var package = (string)manifest.Attribute("package");
            var launcher = manifest.Descendants("activity").First(a => a.Descendants("intent-filter").Any(f =>
                f.Elements("action").Any(e => (string)e.Attribute(AndroidNs + "name") == "android.intent.action.MAIN") &&
                f.Elements("category").Any(e => (string)e.Attribute(AndroidNs + "name") == "android.intent.category.LAUNCHER")));
            var name = (string)launcher.Attribute(AndroidNs + "name");
            if (name.StartsWith("."))
                name = package + name;

            var file = Directory.GetFiles(AppContext.BaseDirectory, "*.dll")
                .First(f => string.Equals(Path.GetFileNameWithoutExtension(f), package, StringComparison.OrdinalIgnoreCase));
            var assembly = Assembly.Load(AssemblyName.GetAssemblyName(file));
            return assembly.GetTypes().FirstOrDefault(t => t.GetCustomAttribute<ActivityAttribute>()?.Name == name)
                ?? throw new InvalidOperationException($"No activity named {name} in {assembly.GetName().Name}.");
        }

        private void Listen()
        {
            Action<string, IDictionary<string, string>> analytics = (name, properties) => Write($"[analytics] {name}{Format(properties)}");
            Action<Exception, IDictionary<string, string>> crash = (exception, properties) => Write("[crash] " + Describe(exception));
            Action<string, Bundle> firebase = (name, parameters) => Write($"[firebase] {name} {parameters}");
            EventHandler<string> browser = (sender, uri) => Write($"[browser] {uri}");
            EventHandler<EventArgs> clipboard = (sender, e) => Write($"[clipboard] {Clipboard.Text}");
            EventHandler<Android.Content.Intent> intent = (sender, started) => Write($"[intent] {started}");
            EventHandler<RaiseThrowableEventArgs> fatal = (sender, e) =>
            {
                // A phone would close the app here; the stand-in shows the fault and goes on.
                Write("[fatal] " + Describe(e.Exception));
                e.Handled = true;
            };

            Analytics.EventTracked += analytics;
            Crashes.ErrorTracked += crash;
            FirebaseAnalytics.EventLogged += firebase;
            Browser.OpenedUri += browser;
            Clipboard.ClipboardContentChanged += clipboard;
            Android.App.Application.IntentStarted += intent;
            AndroidEnvironment.UnhandledExceptionRaiser += fatal;
            _unsubscribe.Add(() =>
            {
                Analytics.EventTracked -= analytics;
                Crashes.ErrorTracked -= crash;
                FirebaseAnalytics.EventLogged -= firebase;
                Browser.OpenedUri -= browser;
                Clipboard.ClipboardContentChanged -= clipboard;
                Android.App.Application.IntentStarted -= intent;
                AndroidEnvironment.UnhandledExceptionRaiser -= fatal;
            });
        }

        /// <summary>
        /// The exception and, when it wraps others, the innermost one, with the method it was
        /// thrown in.
        /// </summary>
        private static string Describe(Exception exception)
        {
            var inner = exception;
            while (inner.InnerException != null)
                inner = inner.InnerException;

            var text = $"{exception.GetType().Name}: {exception.Message}";
            if (inner != exception)
                text += $" <- {inner.GetType().Name}: {inner.Message}";
            var site = inner.TargetSite;
            if (site == null)
                return text;

            // Async methods and lambdas are compiled into types and methods named <Method>...
            var type = site.DeclaringType;
            var name = site.Name;
            if (type != null && type.Name.StartsWith("<"))
            {
                name = type.Name;
                type = type.DeclaringType;
            }
            if (name.StartsWith("<") && name.IndexOf('>') > 1)
                name = name.Substring(1, name.IndexOf('>') - 1);
            return $"{text} (in {type?.Name}.{name})";
        }

        private static string Format(IDictionary<string, string> properties)
        {
            return properties == null || properties.Count == 0
                ? string.Empty
                : " {" + string.Join(", ", properties.Select(p => p.Key + "=" + p.Value)) + "}";
        }

        private void Write(string line)
        {
            lock (_output)
                _output.WriteLine(line);
        }

        /// <summary>Waits until the condition holds, at most the given seconds; false if it never did.</summary>
        public static bool Until(Func<bool> condition, double seconds = 10)
        {
            var deadline = DateTime.UtcNow.AddSeconds(seconds);
            while (!condition())
            {
                if (DateTime.UtcNow >= deadline)
                    return false;
                Thread.Sleep(50);
            }

            return true;
        }

        private void Run(Action action)
        {
            Run(() =>
            {
                action();
                return true;
            });
        }

        /// <summary>
        /// Runs the work on the main looper and waits for it (at most AnrSeconds).
        /// </summary>
        private T Run<T>(Func<T> work)
        {
            if (_looper == null)
                throw new InvalidOperationException("The phone has not started.");
            if (_looper.IsCurrentThread)
                return work();

            T result = default;
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                if (!new Handler(_looper).Post(() =>
                {
                    try { result = work(); }
                    catch (Exception ex) { error = ex; }
                    finally { done.Set(); }
                }))
                    throw new InvalidOperationException("The phone has stopped.");

                // As Android's "application not responding": the main thread is stuck.
                if (!done.Wait(TimeSpan.FromSeconds(AnrSeconds)))
                    throw new TimeoutException($"The app's main thread has not responded for {AnrSeconds} s.");
            }

            if (error != null)
                throw new InvalidOperationException(error.Message, error);
            return result;
        }
    }
}
