// Stand-in for Android.App.Instrumentation: how the phone (or a test) drives an activity's lifecycle,
// as Android's activity manager does. Each call runs on the caller's thread, which is meant to be the
// main looper's.
using Android.OS;

namespace Android.App
{
    public class Instrumentation
    {
        public void CallActivityOnCreate(Activity activity, Bundle icicle) => activity.PerformCreate(icicle);

        public void CallActivityOnStart(Activity activity) => activity.PerformStart();

        public void CallActivityOnResume(Activity activity) => activity.PerformResume();

        public void CallActivityOnPause(Activity activity) => activity.PerformPause();

        public void CallActivityOnStop(Activity activity) => activity.PerformStop();

        public void CallActivityOnDestroy(Activity activity) => activity.PerformDestroy();
    }
}
