/*
 * Pairs a settable CurrentToken with a parameterless LoginAsync returning a LoginResponse.
 */
using Talvoto.BeatMyTeam.API.DTOs.Shared;
using System.Threading.Tasks;

namespace Talvoto.BeatMyTeam.Services.Interfaces
{
    public interface ILoginManager
    {
        Token CurrentToken { get; set; }
        Task<LoginResponse> LoginAsync();
    }
}
