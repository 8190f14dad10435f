using System;
using System.Threading.Tasks;

namespace Talvoto.BeatMyTeam.XF.Services.MetricTriggers.Triggers
{
    /// <summary>
    /// Counts the in-app purchases made since start-up (the value is the number bought) and is
    /// met after each one.
    /// </summary>
    public class IAPTrigger : IMetricTrigger
    {
        private int _purchases;

        public event IMetricTrigger.Triggered TriggerTriggered;

        public Task Build()
        {
            return Task.CompletedTask;
        }

        public Task Update(object val)
        {
            _purchases += Convert.ToInt32(val);
            return Task.CompletedTask;
        }

        public Task Check()
        {
            if (_purchases > 0)
                TriggerTriggered?.Invoke(this, _purchases);
            return Task.CompletedTask;
        }
    }
}
