/*
 * Data sent to register a device for push notifications: language, installation and user ids,
 * platform, device handle and tags.
 */
namespace Talvoto.BeatMyTeam.XF.Models
{
    public class PushNotificationRegistration
    {
        public string LanguageId { get; set; }
        public string InstallationId { get; set; }
        public string UserId { get; set; }
        public Platform Platform { get; set; }
        public string Handle { get; set; }
        public string[] Tags { get; set; }
    }
}
