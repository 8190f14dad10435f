/*
 * Declares one asynchronous check for guest login that yields a bool.
 */
using System.Threading.Tasks;

namespace Talvoto.BeatMyTeam.XF.Services
{
    public interface IGuestLoginService
    {
        Task<bool> CheckGuestLogin();
    }
}
