// Stand-in for Xamarin.Forms.Platform.Android.FormsAppCompatActivity: the activity that shows a
// Xamarin.Forms application. LoadApplication makes the application the current one and renders its
// MainPage (Platform); the activity's lifecycle is handed to the application as Android's is: the
// first start starts it (OnStart), a stop sends it to sleep (OnSleep, and Application.Properties are
// saved), and a start after a stop resumes it (OnResume). The back key is the activity's own.
using Android.App;
using Android.OS;

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : Activity
    {
        private Application _application;
        private Platform _platform;
        private bool _started, _stopped;

        protected void LoadApplication(Application application)
        {
            if (!Forms.IsInitialized)
                throw new System.InvalidOperationException("Call Forms.Init (Activity, Bundle) before LoadApplication.");

            _application = application ?? throw new System.ArgumentNullException(nameof(application));
            Application.SetCurrentApplication(application);
            _platform?.Dispose();
            _platform = new Platform(application);
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        protected override void OnStart()
        {
            base.OnStart();
            if (_application == null)
                return;

            if (!_started)
            {
                _started = true;
                _application.SendStart();
            }
            else if (_stopped)
            {
                _application.SendResume();
            }

            _stopped = false;
        }

        protected override void OnStop()
        {
            if (_application != null && _started && !_stopped)
            {
                _stopped = true;
                _application.SendSleep();
            }

            base.OnStop();
        }

        protected override void OnDestroy()
        {
            _platform?.Dispose();
            _platform = null;
            base.OnDestroy();
        }
    }
}
