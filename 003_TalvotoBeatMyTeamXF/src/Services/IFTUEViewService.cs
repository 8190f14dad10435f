/*
 * Declares four asynchronous, parameterless steps for the FTUE guide, from setting it up to
 * completing it.
 */
using System.Threading.Tasks;

namespace Talvoto.BeatMyTeam.XF.Services
{
    public interface IFTUEViewService
    {
        Task FTUEGuideSet();
        Task InitializeFTUE();
        Task ShowFirstJoinGuide();
        Task CompleteFTUE();
    }
}
