namespace Talvoto.BeatMyTeam.XF.Interfaces
{
    /// <summary>
    /// The Facebook SDK on the phone, given through the DependencyService.
    /// </summary>
    public interface IFacebookManager
    {
    }
}
