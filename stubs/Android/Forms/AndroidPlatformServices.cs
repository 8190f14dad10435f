// Part of the Xamarin.Forms Android platform stand-in: what Xamarin.Forms asks of the platform. The main
// thread is the main looper's; timers and main-thread work are posted to it. Opening a URI starts a
// view intent (recorded by the stand-in phone); quitting finishes the activity.
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    internal sealed class AndroidPlatformServices : IPlatformServices
    {
        private static readonly HttpClient _http = new HttpClient();

        private readonly Handler _handler;
        private readonly Context _context;

        public AndroidPlatformServices(Handler handler, Context context)
        {
            _handler = handler;
            _context = context;
        }

        public bool IsInvokeRequired => !_handler.Looper.IsCurrentThread;

        public string RuntimePlatform => Device.Android;

        /// <summary>
        /// Fixed at Light in this stub, unlike Xamarin.Forms on Android, which reads the phone's
        /// night-mode setting and reports Dark when it is on.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action)
        {
            _handler.Post(action);
        }

        public Ticker CreateTicker()
        {
            return new AndroidTicker(_handler);
        }

        public Assembly[] GetAssemblies()
        {
            return AppDomain.CurrentDomain.GetAssemblies();
        }

        public string GetHash(string input)
        {
            return GetMD5Hash(input);
        }

        public string GetMD5Hash(string input)
        {
            using (var md5 = MD5.Create())
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
        }

        public Color GetNamedColor(string name)
        {
            // Every name gives Color.Default in this stub, unlike Xamarin.Forms on Android, which
            // maps its named platform colors to the phone's own colors.
            return Color.Default;
        }

        /// <summary>
        /// Text sizes in sp, the phone's defaults for each name.
        /// </summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro:
                    return 10;
                case NamedSize.Small:
                    return 12;
                case NamedSize.Medium:
                    return 16;
                case NamedSize.Large:
                    return 20;
                case NamedSize.Caption:
                    return 12;
                case NamedSize.Subtitle:
                    return 16;
                case NamedSize.Title:
                    return 20;
                case NamedSize.Header:
                    return 24;
                default:
                    return 14;
            }
        }

        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            var response = await _http.GetAsync(uri, cancellationToken).ConfigureAwait(false);
            if (!response.IsSuccessStatusCode)
                return null;

            return await response.Content.ReadAsStreamAsync().ConfigureAwait(false);
        }

        public IIsolatedStorageFile GetUserStoreForApplication()
        {
            return new IsolatedStorageFile();
        }

        public void OpenUriAction(Uri uri)
        {
            _context.StartActivity(new Intent(Intent.ActionView).SetData(global::Android.Net.Uri.Parse(uri.ToString())));
        }

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            var delay = (long)interval.TotalMilliseconds;
            void Fire()
            {
                if (callback())
                    _handler.PostDelayed(Fire, delay);
            }

            _handler.PostDelayed(Fire, delay);
        }

        public void QuitApplication()
        {
            (_context as Activity)?.Finish();
        }

        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            return NativeMeasure.Measure(view, widthConstraint, heightConstraint);
        }
    }
}
