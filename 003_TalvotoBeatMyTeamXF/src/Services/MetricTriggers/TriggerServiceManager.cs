using Talvoto.BeatMyTeam.XF.Services.MetricTriggers.Services;
using Talvoto.BeatMyTeam.XF.Services.MetricTriggers.Triggers;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Talvoto.BeatMyTeam.XF.Services.MetricTriggers
{
    /// <summary>
    /// Hands each metric value to its trigger and lets the trigger check its condition; a service
    /// that registered the trigger hears when it is met.
    /// </summary>
    public class TriggerServiceManager : ITriggerServiceManager
    {
        public List<IMetricTriggerService> Services { get; set; } = new List<IMetricTriggerService>();
        public List<IMetricTrigger> RegisteredTriggers { get; set; } = new List<IMetricTrigger>();

        public IMetricTrigger FindTrigger<T>() where T : IMetricTrigger, new()
        {
            return RegisteredTriggers.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// A trigger type that no service registered is ignored.
        /// </summary>
        public async Task UpdateTrigger<T>(object value) where T : IMetricTrigger
        {
            var trigger = RegisteredTriggers.OfType<T>().FirstOrDefault();
            if (trigger == null)
                return;

            await trigger.Update(value);
            await trigger.Check();
        }
    }
}
