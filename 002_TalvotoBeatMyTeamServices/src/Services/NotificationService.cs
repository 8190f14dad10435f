/*
 * Wraps the core REST notification endpoints: paged and promotion lists, reading and writing
 * preferences, a count of new items, and marking notifications old or read. The read methods
 * return the inherited helper's result. The update and mark methods await their PUT or POST and
 * discard the result, so callers see only completion or an exception.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Talvoto.BeatMyTeam.API.DTOs.CoreService;
using Talvoto.BeatMyTeam.Services.Interfaces;

namespace Talvoto.BeatMyTeam.Services.Services
{
    public class NotificationService : ServiceBase, INotificationService
    {
        public NotificationService(ServiceConfiguration serviceConfig, INetworkService networkService) : base(serviceConfig, networkService)
        {
        }

        public async Task<IEnumerable<NotificationDto>> GetNotifications(long userId, int pageSize, int skipSize)
        {
            // Paging values are passed straight through. For example, user 5 with pageSize 20 and
            // skipSize 40 gives Notifications/User/5/Take/20/Skip/40.
            var requestUri = new System.Uri(string.Format(_serviceConfig.RestCoreUrl, $"Notifications/User/{userId}/Take/{pageSize}/Skip/{skipSize}"));
            return await GetListAsync<NotificationDto>(requestUri);
        }

        public async Task<IEnumerable<NotificationDto>> GetPromotionNotifications(long userId)
        {
            var requestUri = new System.Uri(string.Format(_serviceConfig.RestCoreUrl, $"Notifications/Promotion/User/{userId}"));
            return await GetListAsync<NotificationDto>(requestUri);
        }

        public async Task<IEnumerable<NotificationPreferenceDto>> GetNotificationPreferences(long userId)
        {
            var requestUri = new System.Uri(string.Format(_serviceConfig.RestCoreUrl, $"Notifications/Preferences/User/{userId}"));
            return await GetListAsync<NotificationPreferenceDto>(requestUri);
        }

        public async Task UpdateNotificationPreferences(long userId, List<NotificationPreferenceDto> preferences)
        {
            // Uses the same path as GetNotificationPreferences. Only the PUT verb and the
            // preferences body make it a write.
            var requestUri = new System.Uri(string.Format(_serviceConfig.RestCoreUrl, $"Notifications/Preferences/User/{userId}"));
            await PutAsync(requestUri, preferences);
        }

        public async Task UpdateContestNotificationPreferences(long userId, long contestRequestId,bool state)
        {
            // The bool is interpolated with its default text, so true gives State/True and false
            // gives State/False at the end of the path.
            var requestUri = new System.Uri(string.Format(_serviceConfig.RestCoreUrl, $"Notifications/Contest/{contestRequestId}/User/{userId}/State/{state}"));
            await PostAsync(requestUri, null);

        }

        public async Task<int> GetNewNotificationsNumber(long userId)
        {
            var requestUri = new System.Uri(string.Format(_serviceConfig.RestCoreUrl, $"Notifications/Countnew/User/{userId}"));
            return await GetAsync<int>(requestUri);
        }

        public async Task MarkAsOld(long userId)
        {
            var requestUri = new System.Uri(string.Format(_serviceConfig.RestCoreUrl, $"Notifications/MarkAsOld/User/{userId}"));
            // Takes only the user id and marks by user, unlike MarkAsReadAndClaim.
            await PutAsync(requestUri, null);
        }

        public async Task MarkAsReadAndClaim(long notificationId)
        {
            // Only the notification id is sent; no user id appears in this path.
            var requestUri = new System.Uri(string.Format(_serviceConfig.RestCoreUrl, $"Notifications/MarkAsRead/{notificationId}"));
            await PutAsync(requestUri, null);
        }
    }
}
