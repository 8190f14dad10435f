// Stand-in for Android.Util.DisplayMetrics: the stand-in phone's screen, 1080×1920 pixels at density 3
// (360×640 dp, 480 dpi).
namespace Android.Util
{
    public class DisplayMetrics
    {
        public int WidthPixels { get; set; } = 1080;

        public int HeightPixels { get; set; } = 1920;

        /// <summary>Pixels per density-independent pixel.</summary>
        public float Density { get; set; } = 3f;

        public int DensityDpi { get; set; } = 480;
    }
}
