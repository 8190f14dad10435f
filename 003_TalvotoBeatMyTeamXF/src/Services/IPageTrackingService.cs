/*
 * Receives navigation and app lifecycle notices; OnNavigate takes a page name and an isMainPage
 * flag that defaults to false.
 */
namespace Talvoto.BeatMyTeam.XF.Services
{
    public interface IPageTrackingService
    {
        void OnNavigate(string page, bool isMainPage = false);
        void OnBackNavigate();
        void OnSleep();
        void OnResume();
    }
}
