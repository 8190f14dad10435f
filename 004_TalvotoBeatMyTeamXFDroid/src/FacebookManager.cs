using Talvoto.BeatMyTeam.XF.Droid;
using Talvoto.BeatMyTeam.XF.Interfaces;

[assembly: Xamarin.Forms.Dependency(typeof(FacebookManager))]
namespace Talvoto.BeatMyTeam.XF.Droid
{
    /// <summary>
    /// The Facebook SDK on the phone. The head is built without the Facebook SDK, so there is
    /// nothing to start.
    /// </summary>
    public class FacebookManager : IFacebookManager
    {
    }
}
