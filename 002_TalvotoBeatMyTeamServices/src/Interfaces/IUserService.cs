/*
 * Reads a user's info, details and profile, and lists avatars and languages. The setters for name,
 * avatar, language and favourite competition each take the user id last and return bool.
 */
using Talvoto.BeatMyTeam.API.DTOs.CoreService;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Talvoto.BeatMyTeam.Services.Interfaces
{
    public interface IUserService
    {
        Task<UserInfoDto> GetInfo(long userId);
        Task<IEnumerable<AvatarDto>> GetAvatars();
        Task<IEnumerable<LanguageDto>> GetLanguages();
        Task<bool> SetName(string name, long userId);
        Task<bool> SetAvatar(string url, long userId);
        Task<bool> SetLanguage(long languageId, long userId);
        Task<UserDetailsDto> GetUserDetails(long userId);
        Task<bool> SetFavCompetition(long competitionId, long userId);
        /// <summary>
        /// A DTO-based favourite competition change with its own result type. The amount query
        /// below takes no user id.
        /// </summary>
        Task<ChangeFavoriteCompetitionResult> ChangeFavoriteCompetitionAsync(ChangeFavoriteCompetitionDto dto);
        Task<int> ChangeFavoriteCompetitionAmountAsync();
        Task<UserProfileDetailsDto> GetUserProfileDetailsAsync(long userId);
    }
}
