// Stand-in for Android.OS.Process: the app's process is the phone stand-in's own, so killing it ends
// that process at once.
using System;

namespace Android.OS
{
    public static class Process
    {
        public static int MyPid()
        {
            return System.Diagnostics.Process.GetCurrentProcess().Id;
        }

        /// <summary>
        /// Only the app's own process can be killed; any other id is left alone.
        /// </summary>
        public static void KillProcess(int pid)
        {
            if (pid == MyPid())
                Environment.Exit(0);
        }
    }
}
