// Stand-in for Android.App.ActivityManager: the phone's memory. The stand-in phone has 6 GB of RAM, of
// which half is free.
namespace Android.App
{
    public class ActivityManager
    {
        private const long TotalMemory = 6L * 1024 * 1024 * 1024;

        internal ActivityManager()
        {
        }

        public void GetMemoryInfo(MemoryInfo outInfo)
        {
            outInfo.TotalMem = TotalMemory;
            outInfo.AvailMem = TotalMemory / 2;
        }

        public class MemoryInfo
        {
            /// <summary>Bytes.</summary>
            public long TotalMem { get; set; }

            /// <summary>Bytes.</summary>
            public long AvailMem { get; set; }
        }
    }
}
