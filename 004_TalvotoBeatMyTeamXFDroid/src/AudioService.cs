using Talvoto.BeatMyTeam.XF.Droid;
using Talvoto.BeatMyTeam.XF.Interfaces;

[assembly: Xamarin.Forms.Dependency(typeof(AudioService))]
namespace Talvoto.BeatMyTeam.XF.Droid
{
    /// <summary>
    /// The phone's sound player. The head ships no sound files, so nothing is played; the screens
    /// that ask for sounds and training music go on as they would.
    /// </summary>
    public class AudioService : IAudio
    {
        public void PlaySound(Sounds sound)
        {
        }

        public void StartTrainingMusic(bool start)
        {
        }
    }
}
