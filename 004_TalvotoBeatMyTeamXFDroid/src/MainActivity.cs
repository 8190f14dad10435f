using Android.App;
using Android.OS;
using Prism;
using Prism.Ioc;
using Talvoto.BeatMyTeam.XF.Services;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace Talvoto.BeatMyTeam.XF.Droid
{
    /// <summary>
    /// The launcher activity: starts Xamarin.Forms, tells the app the phone's screen and memory,
    /// loads the app with the Android registrations and registers the phone for push notifications.
    /// A tapped notification starts it with the notification's content as extras.
    /// </summary>
    [Activity(Label = "Beat My Team", Icon = "@drawable/app_squared_icon", MainLauncher = true, Name = "talvoto.beatmyteam.xf.droid.MainActivity")]
    public class MainActivity : FormsAppCompatActivity
    {
        // MessagingCenter holds its subscribers weakly: the activity keeps this one.
        private readonly PushNotificationFirebase _pushNotifications = new PushNotificationFirebase();

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            Forms.Init(this, savedInstanceState);

            // The app scales its sizes by the screen in dp (Helpers.Converter) and warns below 4 GB
            // of memory (PhoneMemoryViewModel, in MB).
            var metrics = Resources.DisplayMetrics;
            Helpers.Settings.ScreenWidth = (int)(metrics.WidthPixels / metrics.Density);
            Helpers.Settings.ScreenHeight = (int)(metrics.HeightPixels / metrics.Density);

            var memoryInfo = new ActivityManager.MemoryInfo();
            ((ActivityManager)GetSystemService(ActivityService)).GetMemoryInfo(memoryInfo);
            Helpers.Settings.PhoneMemory = memoryInfo.TotalMem / (1024 * 1024);

            LoadApplication(new App(new AndroidInitializer()));

            // The app opens the notification's content once it has initialised.
            var contentType = Intent.GetStringExtra("ContentType");
            if (contentType != null)
            {
                PrismApplicationBase.Current.Container.Resolve<ApplicationInitializationService>()
                    .SetInitializationParameters(contentType, Intent.GetStringExtra("ContentValue"));
            }

            _pushNotifications.Subscribe();
        }

        /// <summary>
        /// The app's main page takes the back key first (it closes its popups, or ignores the key
        /// during the first-run guide); otherwise the activity closes.
        /// </summary>
        public override void OnBackPressed()
        {
            if (!Xamarin.Forms.Application.Current.MainPage.SendBackButtonPressed())
                base.OnBackPressed();
        }
    }
}
