using Talvoto.BeatMyTeam.XF.Droid;
using Talvoto.BeatMyTeam.XF.Interfaces;

[assembly: Xamarin.Forms.Dependency(typeof(LanguageService))]
namespace Talvoto.BeatMyTeam.XF.Droid
{
    /// <summary>
    /// The phone-side language. The app's own texts follow the cultures that App.SetCulture sets;
    /// the head has no native texts of its own to switch.
    /// </summary>
    public class LanguageService : ILanguageService
    {
        public void SetLanguage(string culture)
        {
        }
    }
}
