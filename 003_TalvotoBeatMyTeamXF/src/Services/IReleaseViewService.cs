/*
 * Shows or hides the new release view, both synchronously and without arguments.
 */
namespace Talvoto.BeatMyTeam.XF.Services
{
    public interface IReleaseViewService
    {
        void ShowNewReleaseView();
        void HideNewReleaseView();

    }
}
