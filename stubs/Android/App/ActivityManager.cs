// Stand-in for Android.App.ActivityManager: the phone's memory. The stand-in phone has 6 GB of RAM, of
// which half is free; BMT_PHONE_MEMORY_MB names another size in megabytes (a phone with less memory).
using System;

namespace Android.App
{
    public class ActivityManager
    {
        private static long TotalMemory =>
            long.TryParse(Environment.GetEnvironmentVariable("BMT_PHONE_MEMORY_MB"), out var megabytes) && megabytes > 0
                ? megabytes * 1024 * 1024
                : 6L * 1024 * 1024 * 1024;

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
