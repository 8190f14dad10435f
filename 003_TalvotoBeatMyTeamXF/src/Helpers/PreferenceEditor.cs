using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Helpers
{
    /// <summary>
    /// One value kept in the application's properties under a fixed key; every read and write
    /// goes to the stored value.
    /// </summary>
    public class PreferenceEditor<T>
    {
        private readonly string _key;

        public PreferenceEditor(string key)
        {
            _key = key;
        }

        public T Value
        {
            get { return Application.Current.Properties.TryGetValue(_key, out var value) ? (T)value : default(T); }
            set { Application.Current.Properties[_key] = value; }
        }
    }

    public static class FTUEScreenIndex
    {
        public static PreferenceEditor<ushort> Default { get; } = new PreferenceEditor<ushort>(nameof(FTUEScreenIndex));
    }

    public static class FTUEFavouriteIdIndex
    {
        public static PreferenceEditor<System.Guid?> Default { get; } = new PreferenceEditor<System.Guid?>(nameof(FTUEFavouriteIdIndex));
    }
}
