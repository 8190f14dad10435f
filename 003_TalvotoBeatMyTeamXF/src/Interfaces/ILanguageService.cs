namespace Talvoto.BeatMyTeam.XF.Interfaces
{
    /// <summary>
    /// Sets the phone-side language of the app, given through the DependencyService.
    /// </summary>
    public interface ILanguageService
    {
        void SetLanguage(string culture);
    }
}
