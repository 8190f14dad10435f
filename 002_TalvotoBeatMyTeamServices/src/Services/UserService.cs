/*
 * Reads and updates user profile data through the core REST API. Each method puts a relative path
 * into the RestCoreUrl format string and calls an inherited GetAsync or PostAsync helper. Reads
 * turn the response into DTOs. The Set methods send every value in the query string and return
 * only the bool from PostAsync. ChangeFavoriteCompetitionAsync is the one write that sends a DTO
 * body and gets a typed result back. No state is kept between calls.
 */
using Talvoto.BeatMyTeam.API.DTOs.CoreService;
using Talvoto.BeatMyTeam.Services.Interfaces;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Talvoto.BeatMyTeam.Services.Services
{
    public class UserService : ServiceBase, IUserService
    {
        public UserService(ServiceConfiguration serviceConfig, INetworkService networkService) : base(serviceConfig, networkService)
        {
        }

        public async Task<UserInfoDto> GetInfo(long userId)
        {
            var uriGetUser = new Uri(string.Format(_serviceConfig.RestCoreUrl, string.Format($"Users/{userId}")));
            return await GetAsync<UserInfoDto>(uriGetUser);
        }

        public async Task<UserDetailsDto> GetUserDetails(long userId)
        {
            var uriGetUser = new Uri(string.Format(_serviceConfig.RestCoreUrl, string.Format($"Users/UserInfo/{userId}")));
            return await GetAsync<UserDetailsDto>(uriGetUser);
        }

        public async Task<IEnumerable<LanguageDto>> GetLanguages()
        {
            var uriGetLanguages = new Uri(string.Format(_serviceConfig.RestCoreUrl, string.Format($"Languages")));
            return await GetAsync<IEnumerable<LanguageDto>>(uriGetLanguages);
        }

        public async Task<IEnumerable<AvatarDto>> GetAvatars()
        {
            var uriGetAvatars = new Uri(string.Format(_serviceConfig.RestCoreUrl, string.Format($"Avatars")));
            return await GetAsync<IEnumerable<AvatarDto>>(uriGetAvatars);
        }

        public async Task<bool> SetName(string name, long userId)
        {
            // The name is percent-encoded with Uri.EscapeDataString so that spaces, '&' or '='
            // cannot break the query, and a null name is sent as an empty value; for example, "Ann
            // Lee" becomes "Ann%20Lee".
            var uriSetName = new Uri(string.Format(_serviceConfig.RestCoreUrl, $"Users/SetName?userId={userId}&name={Uri.EscapeDataString(name ?? string.Empty)}"));
            // Null is passed as the body argument, so all data for this request travels in the
            // query string.
            return await PostAsync(uriSetName, null);
        }
        public async Task<bool> SetAvatar(string url, long userId)
        {
            // This uses the same escaping as SetName, so an image URL that contains '?' or '&' is
            // encoded and those characters stay inside the imageUrl value instead of starting new
            // parameters.
            var uriSetAvatar = new Uri(string.Format(_serviceConfig.RestCoreUrl, $"Users/SetProfilePic?userId={userId}&imageUrl={Uri.EscapeDataString(url ?? string.Empty)}"));
            return await PostAsync(uriSetAvatar, null);
        }
        public async Task<bool> SetLanguage(long languageId, long userId)
        {
            // Both values are longs and are put into the query without escaping.
            var uriSetLanguage = new Uri(string.Format(_serviceConfig.RestCoreUrl, $"Users/SetLanguage?userId={userId}&languageId={languageId}"));
            return await PostAsync(uriSetLanguage, null);
        }
        public async Task<bool> SetFavCompetition(long competitionId, long userId)
        {
            var uriSetLanguage = new Uri(string.Format(_serviceConfig.RestCoreUrl, $"Users/SetFavoriteCompetition?userId={userId}&favoriteCompetitionId={competitionId}"));
            return await PostAsync(uriSetLanguage, null);
        }

        public async Task<ChangeFavoriteCompetitionResult> ChangeFavoriteCompetitionAsync(ChangeFavoriteCompetitionDto dto)
        {
            var uri = new Uri(string.Format(_serviceConfig.RestCoreUrl, $"Users/ChangeFavoriteCompetition"));
            return await PostAsync<ChangeFavoriteCompetitionResult>(uri, dto);
        }

        public async Task<int> ChangeFavoriteCompetitionAmountAsync()
        {
            var uri = new Uri(string.Format(_serviceConfig.RestCoreUrl, $"Users/ChangeFavoriteCompetitionAmount"));
            // This takes no arguments, and the endpoint's response is turned directly into the int
            // result.
            return await GetAsync<int>(uri);
        }


        public async Task<UserProfileDetailsDto> GetUserProfileDetailsAsync(long userId)
        {
            var uriGetUser = new Uri(string.Format(_serviceConfig.RestCoreUrl, string.Format($"Users/{userId}/ProfileDetails")));
            return await GetAsync<UserProfileDetailsDto>(uriGetUser);
        }
    }
}
