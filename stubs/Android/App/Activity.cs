// Stand-in for Android.App.Activity: a screen of the app. Creating one makes it the current activity
// (Plugin.CurrentActivity) and, for the first, names the app's package.
using Android.Content;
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
    }
}
