// Stand-in for the Plugin.CurrentActivity plugin: holds the activity the app shows now (each activity
// the phone creates sets itself here).
using Android.App;

namespace Plugin.CurrentActivity
{
    public static class CrossCurrentActivity
    {
        public static CurrentActivityImplementation Current { get; } = new CurrentActivityImplementation();
    }

    public class CurrentActivityImplementation
    {
        public Activity Activity { get; set; }
    }
}
