/*
 * Keeps the first start time and a fired flag through MetricStore. Build must load the stored date
 * before Update, or the first Update would save the current start as a new install date.
 */
using System;
using System.Threading.Tasks;

namespace Talvoto.BeatMyTeam.XF.Services.MetricTriggers.Triggers
{
    /// <summary>
    /// Keeps the date of the first start (the value is the start time) and is met once, on the
    /// first start at least DaysAfterInstall days later.
    /// </summary>
    public class InstallDateTrigger : IMetricTrigger
    {
        public const int DaysAfterInstall = 3;
        private const string InstallDateKey = "MetricInstallDate";
        private const string TriggeredKey = "MetricInstallDateTriggered";

        private DateTime? _installDate;
        private DateTime _startDate;

        public event IMetricTrigger.Triggered TriggerTriggered;

        public Task Build()
        {
            _installDate = MetricStore.Get<DateTime?>(InstallDateKey);
            return Task.CompletedTask;
        }

        public Task Update(object val)
        {
            _startDate = (DateTime)val;
            if (!_installDate.HasValue)
            {
                _installDate = _startDate;
                MetricStore.Set(InstallDateKey, _startDate);
            }
            return Task.CompletedTask;
        }

        public Task Check()
        {
            // Measures against the start time passed to Update, not the clock. For example,
            // install at 10:00 on day 1 and a start at 09:00 on day 4 give 2.96 days, so the
            // trigger is not met.
            if (_installDate.HasValue && (_startDate - _installDate.Value).TotalDays >= DaysAfterInstall
                && !MetricStore.Get<bool>(TriggeredKey))
            {
                // The flag is saved before the event is raised, so the trigger fires at most once
                // across starts.
                MetricStore.Set(TriggeredKey, true);
                TriggerTriggered?.Invoke(this, _installDate.Value);
            }
            return Task.CompletedTask;
        }
    }
}
