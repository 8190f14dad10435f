/*
 * Storage key names and one shared runtime flag. UserRegisterModel and LastActiviyDate are mutable
 * static fields rather than const, so they can be reassigned and cannot be used as switch labels
 * or attribute arguments.
 */
namespace Talvoto.BeatMyTeam.XF.Helpers
{
    public class Constants
    {
        public static string UserRegisterModel = "UserRegisterModel";
        public static string LastActiviyDate = "LastActiviyDate";
        public static bool IsLastestAndroidVersion { get; set; } = false;
        public const string FirstAppOpenKey = "FirstAppOpenKey";
        public const string FirstAppLoadKey = "FirstAppLoadKey";
        public const string FirstPurchaseKey = "FirstPurchaseKey";
        public const string TutorialStartKey = "TutorialStartKey";
        public const string TutorialFinishKey = "TutorialFinishKey";
        public const string IsLoginQuestion = "IsLoginQuestion";
        public const string IsGuest = "IsGuest";
    }
}
