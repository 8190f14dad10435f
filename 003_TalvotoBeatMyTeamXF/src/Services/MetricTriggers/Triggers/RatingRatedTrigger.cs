using System.Threading.Tasks;

namespace Talvoto.BeatMyTeam.XF.Services.MetricTriggers.Triggers
{
    /// <summary>
    /// Records that the user rated the app (the value) in LocalSettings.MetricSettings.RatingRated
    /// and, once rated, is met so that the rating popup is no longer asked for.
    /// </summary>
    public class RatingRatedTrigger : IMetricTrigger
    {
        public event IMetricTrigger.Triggered TriggerTriggered;

        public Task Build()
        {
            return Task.CompletedTask;
        }

        public Task Update(object val)
        {
            App.LocalSettings.MetricSettings.RatingRated = (bool)val;
            return Task.CompletedTask;
        }

        public Task Check()
        {
            if (App.LocalSettings.MetricSettings.RatingRated)
                TriggerTriggered?.Invoke(this, true);
            return Task.CompletedTask;
        }
    }
}
