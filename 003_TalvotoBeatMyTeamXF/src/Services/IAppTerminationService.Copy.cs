/*
 * Declares a single parameterless Terminate operation for ending the app.
 */
namespace Talvoto.BeatMyTeam.XF.Services
{
    public interface IAppTerminationService
    {
        void Terminate();
    }
}
