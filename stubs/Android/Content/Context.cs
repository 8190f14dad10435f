// Stand-in for Android.Content.Context: every context of the app shares the app's package name, its
// bundled assets, the phone's resources (its screen), its system services and the phone's activity
// starter (see Android.App.Application).
using Android.App;
using Android.Content.Res;

namespace Android.Content
{
    public class Context
    {
        public const string ActivityService = "activity";

        private static readonly ActivityManager _activityManager = new ActivityManager();

        public virtual string PackageName => Application.Context.PackageName;

        public virtual AssetManager Assets => Application.Context.Assets;

        public virtual Resources Resources => Resources.Phone;

        /// <summary>
        /// Only the activity service (ActivityManager) is on the stand-in phone; other names give
        /// null.
        /// </summary>
        public virtual object GetSystemService(string name)
        {
            return name == ActivityService ? _activityManager : null;
        }

        public virtual void StartActivity(Intent intent)
        {
            Application.Context.StartActivity(intent);
        }
    }
}
