namespace Talvoto.BeatMyTeam.Resources
{
    /// <summary>
    /// Marks the assembly that holds the app's string table, Talvoto.BeatMyTeam.Resources.Resources.
    /// </summary>
    public class Translation
    {
    }
}
