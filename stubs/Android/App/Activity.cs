// Stand-in for Android.App.Activity: a screen of the app. Creating one makes it the current activity
// (Plugin.CurrentActivity) and, for the first, names the app's package. The phone (see
// Android.App.Instrumentation) calls its lifecycle; the back key runs OnBackPressed, which finishes it.
using Android.Content;
using Android.OS;
using Plugin.CurrentActivity;

namespace Android.App
{
    public class Activity : Context
    {
        public Activity()
        {
            Application.InstallFrom(this);
            CrossCurrentActivity.Current.Activity = this;
        }

        /// <summary>
        /// The intent the activity was started with; the phone sets it before OnCreate.
        /// </summary>
        public Intent Intent { get; set; }

        /// <summary>
        /// Set once Finish was called: the phone then closes the activity.
        /// </summary>
        public bool IsFinishing { get; private set; }

        public void Finish()
        {
            IsFinishing = true;
        }

        /// <summary>
        /// The back key: by default the activity closes.
        /// </summary>
        public virtual void OnBackPressed()
        {
            Finish();
        }

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnResume()
        {
        }

        protected virtual void OnPause()
        {
        }

        protected virtual void OnStop()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        internal void PerformCreate(Bundle savedInstanceState) => OnCreate(savedInstanceState);
        internal void PerformStart() => OnStart();
        internal void PerformResume() => OnResume();
        internal void PerformPause() => OnPause();
        internal void PerformStop() => OnStop();
        internal void PerformDestroy() => OnDestroy();
    }
}
