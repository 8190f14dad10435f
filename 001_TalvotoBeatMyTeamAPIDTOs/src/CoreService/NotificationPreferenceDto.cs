/*
 * Records whether one notification type is switched on for a user; NotificationTypeId uses the
 * NotificationType enum while PrefTypeId stays a raw number.
 */
using Talvoto.BeatMyTeam.API.DTOs.CoreService.Enums;

namespace Talvoto.BeatMyTeam.API.DTOs.CoreService
{
    public class NotificationPreferenceDto
    {
        public NotificationType NotificationTypeId { get; set; }
        public bool State { get; set; }
        public long PrefTypeId { get; set; }
        public long UserId { get; set; }
    }
}
