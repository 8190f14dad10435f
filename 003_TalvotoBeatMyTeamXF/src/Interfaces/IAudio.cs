namespace Talvoto.BeatMyTeam.XF.Interfaces
{
    /// <summary>
    /// The phone's sound player, given to the app through the DependencyService.
    /// </summary>
    public interface IAudio
    {
        void PlaySound(Sounds sound);
        void StartTrainingMusic(bool start);
    }

    public enum Sounds { Click, Woosh, CardFlip, CardOut, CardPackOut, PackIn, PackOpen }
}
