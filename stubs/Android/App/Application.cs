// Stand-in for Android.App.Application: the app's own context. The package name is taken from the
// first activity the phone creates (the app's own), and each activity started is recorded
// (StartedIntents, IntentStarted) for the phone stand-in to show instead of being launched.
using System;
using System.Collections.Generic;
using System.IO;
using Android.Content;
using Android.Content.Res;

namespace Android.App
{
    public class Application : Context
    {
        private static readonly List<Intent> _started = new List<Intent>();
        private static readonly AssetManager _assets = new AssetManager(Path.Combine(AppContext.BaseDirectory, "Assets"));
        private static string _packageName;

        public static Context Context { get; } = new Application();

        /// <summary>
        /// Raised with each intent an activity is started with.
        /// </summary>
        public static event EventHandler<Intent> IntentStarted;

        /// <summary>
        /// Every intent started so far, oldest first.
        /// </summary>
        public static IReadOnlyList<Intent> StartedIntents
        {
            get { lock (_started) return _started.ToArray(); }
        }

        public override string PackageName => _packageName;

        public override AssetManager Assets => _assets;

        public override void StartActivity(Intent intent)
        {
            lock (_started)
                _started.Add(intent);

            IntentStarted?.Invoke(this, intent);
        }

        /// <summary>
        /// The package is the app's once its first activity exists: the lower-cased name of the
        /// assembly that holds that activity.
        /// </summary>
        internal static void InstallFrom(Activity activity)
        {
            if (_packageName == null)
                _packageName = activity.GetType().Assembly.GetName().Name.ToLowerInvariant();
        }
    }
}
