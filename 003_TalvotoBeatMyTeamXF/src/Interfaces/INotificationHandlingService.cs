/*
 * Declares one asynchronous step that handles notification changes.
 */
using System.Threading.Tasks;

namespace Talvoto.BeatMyTeam.XF.Interfaces
{
    public interface INotificationHandlingService
    {
        Task HandleNotificationChanges();
    }
}
