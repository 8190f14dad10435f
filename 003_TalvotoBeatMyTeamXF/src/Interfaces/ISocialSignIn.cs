using System.Threading.Tasks;
using Talvoto.BeatMyTeam.API.DTOs.Enums;
using Talvoto.BeatMyTeam.XF.Models;

namespace Talvoto.BeatMyTeam.XF.Interfaces
{
    /// <summary>
    /// The phone's sign-in (Google, Facebook, the store's account), given through the
    /// DependencyService. It answers the signed-in account as a register model, or null when the
    /// sign-in is unavailable or was cancelled.
    /// </summary>
    public interface ISocialSignIn
    {
        Task<RegisterModel> SignInAsync(LoginProvider provider);
    }
}
