using System;
using System.Threading.Tasks;

namespace Talvoto.BeatMyTeam.XF.Services.MetricTriggers.Triggers
{
    /// <summary>
    /// Keeps the time the rating popup was last skipped (a value above 0 is a skip, 0 a start) and
    /// is met on each start at least DaysAfterSkip days after it.
    /// </summary>
    public class ReshowRatingTrigger : IMetricTrigger
    {
        public const int DaysAfterSkip = 7;
        private const string LastSkipKey = "MetricRatingLastSkip";

        private DateTime? _lastSkip;

        public event IMetricTrigger.Triggered TriggerTriggered;

        public Task Build()
        {
            _lastSkip = MetricStore.Get<DateTime?>(LastSkipKey);
            return Task.CompletedTask;
        }

        public Task Update(object val)
        {
            if (Convert.ToInt32(val) > 0)
            {
                _lastSkip = DateTime.Now;
                MetricStore.Set(LastSkipKey, _lastSkip.Value);
            }
            return Task.CompletedTask;
        }

        public Task Check()
        {
            if (_lastSkip.HasValue && (DateTime.Now - _lastSkip.Value).TotalDays >= DaysAfterSkip)
                TriggerTriggered?.Invoke(this, _lastSkip.Value);
            return Task.CompletedTask;
        }
    }
}
