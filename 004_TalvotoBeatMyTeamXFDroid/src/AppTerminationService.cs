/*
 * Ends the app at once by killing the current Android process through its own process id.
 */
using Android.OS;
using Talvoto.BeatMyTeam.XF.Services;

namespace Talvoto.BeatMyTeam.XF.Droid
{
    public class AppTerminationService : IAppTerminationService
    {
        public void Terminate()
        {
            Process.KillProcess(Process.MyPid());
        }
    }
}
