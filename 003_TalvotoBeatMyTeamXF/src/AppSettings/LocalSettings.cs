using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.AppSettings
{
    /// <summary>
    /// Settings kept on the phone, in the application's properties, so every instance reads the
    /// same values.
    /// </summary>
    public class LocalSettings
    {
        public MetricSettings MetricSettings { get; } = new MetricSettings();
    }

    public class MetricSettings
    {
        public bool RatingRated
        {
            get { return Application.Current.Properties.TryGetValue(nameof(RatingRated), out var value) && (bool)value; }
            set { Application.Current.Properties[nameof(RatingRated)] = value; }
        }
    }
}
