/*
 * Reads a user's notifications and counts new ones, and updates notification preferences and read
 * state. Four of the seven methods return a plain Task with no value.
 */
using Talvoto.BeatMyTeam.API.DTOs.CoreService;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Talvoto.BeatMyTeam.Services.Interfaces
{
    public interface INotificationService
    {
        /// <summary>
        /// Pages by pageSize and skipSize, where other interfaces here take a size and an index.
        /// </summary>
        Task<IEnumerable<NotificationDto>> GetNotifications(long userId, int pageSize, int skipSize);
        Task<IEnumerable<NotificationDto>> GetPromotionNotifications(long userId);
        Task UpdateNotificationPreferences(long userId, List<NotificationPreferenceDto> preferences);
        Task UpdateContestNotificationPreferences(long userId, long contestRequestId, bool state);
        Task<int> GetNewNotificationsNumber(long userId);
        Task MarkAsOld(long userId);
        Task MarkAsReadAndClaim(long notificationId);
    }
}
