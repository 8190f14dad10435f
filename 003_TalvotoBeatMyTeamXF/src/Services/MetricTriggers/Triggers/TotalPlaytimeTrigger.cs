using System;
using System.Threading.Tasks;

namespace Talvoto.BeatMyTeam.XF.Services.MetricTriggers.Triggers
{
    /// <summary>
    /// Adds up the minutes spent in the app (the value is the minutes of one visit) and is met
    /// when the total passes RequiredMinutes.
    /// </summary>
    public class TotalPlaytimeTrigger : IMetricTrigger
    {
        public const double RequiredMinutes = 30;
        private const string TotalMinutesKey = "MetricTotalPlaytimeMinutes";

        private double _previousMinutes;
        private double _totalMinutes;

        public event IMetricTrigger.Triggered TriggerTriggered;

        public Task Build()
        {
            _totalMinutes = _previousMinutes = MetricStore.Get<double>(TotalMinutesKey);
            return Task.CompletedTask;
        }

        public Task Update(object val)
        {
            _previousMinutes = _totalMinutes;
            _totalMinutes += Convert.ToDouble(val);
            MetricStore.Set(TotalMinutesKey, _totalMinutes);
            return Task.CompletedTask;
        }

        public Task Check()
        {
            if (_previousMinutes < RequiredMinutes && _totalMinutes >= RequiredMinutes)
                TriggerTriggered?.Invoke(this, _totalMinutes);
            return Task.CompletedTask;
        }
    }
}
