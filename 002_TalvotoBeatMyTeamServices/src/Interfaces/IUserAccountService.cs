/*
 * Two Login overloads (three strings or two) and two LoginSocial overloads (with or without a user
 * id) all return LoginResultDto; the social model is typed object.
 */
using Talvoto.BeatMyTeam.API.DTOs.CoreService;
using System.Threading.Tasks;

namespace Talvoto.BeatMyTeam.Services.Interfaces
{
    public interface IUserAccountService
    {
        Task<LoginResultDto> Login(string guestId, string culture, string providerType);
        Task<LoginResultDto> LoginSocial(object registerViewmodel);
        Task<LoginResultDto> LoginSocial(object registerViewmodel, long userId);
        Task<LoginResultDto> Login(string userName, string password);
    }
}
