using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Services.MetricTriggers.Triggers
{
    /// <summary>
    /// Keeps the triggers' metric values on the phone, in the application's properties, as
    /// AppSettings.LocalSettings does.
    /// </summary>
    internal static class MetricStore
    {
        public static T Get<T>(string key, T defaultValue = default)
        {
            return Application.Current.Properties.TryGetValue(key, out var value) ? (T)value : defaultValue;
        }

        public static void Set(string key, object value)
        {
            Application.Current.Properties[key] = value;
        }
    }
}
