// Stand-in for Android.Content.Res.Resources: the app's resources; only the display's metrics are kept.
using Android.Util;

namespace Android.Content.Res
{
    public class Resources
    {
        internal static Resources Phone { get; } = new Resources();

        public DisplayMetrics DisplayMetrics { get; } = new DisplayMetrics();

        /// <summary>The system's resources: the same screen.</summary>
        public static Resources System => Phone;
    }
}
