/*
 * Declares a single operation for ending the running app.
 */
namespace Talvoto.BeatMyTeam.XF.Services
{
    public interface IAppTerminationService
    {
        void Terminate();
    }
}
