// Stand-in for Xamarin.Forms.Forms (Xamarin.Forms.Platform.Android): Init puts Xamarin.Forms on the
// stand-in phone. It must run on the main looper's thread. It installs the platform services (the main
// looper, timers, named font sizes, a plain text measure), the screen (Device.Info, phone idiom), a
// ticker on the main looper so animations run to their end, and the services Xamarin.Forms asks
// DependencyService for (system resources; Application.Properties kept in a file).
using System;
using Android.Content;
using Android.OS;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace Xamarin.Forms
{
    public static class Forms
    {
        public static bool IsInitialized { get; private set; }

        /// <summary>The activity Init was called with.</summary>
        public static Context Context { get; private set; }

        public static void Init(Context activity, Bundle bundle)
        {
            var looper = Looper.MainLooper;
            if (looper == null || !looper.IsCurrentThread)
                throw new InvalidOperationException("Forms.Init must be called on the main thread.");

            Context = activity;
            var handler = new Handler(looper);

            Device.PlatformServices = new AndroidPlatformServices(handler, activity);
            Device.Info = new AndroidDeviceInfo(activity.Resources.DisplayMetrics);
            Device.SetIdiom(TargetIdiom.Phone);
            Ticker.SetDefault(new AndroidTicker(handler));

            DependencyService.Register<ISystemResourcesProvider, ResourcesProvider>();
            DependencyService.Register<IDeserializer, Deserializer>();

            IsInitialized = true;
        }
    }
}
