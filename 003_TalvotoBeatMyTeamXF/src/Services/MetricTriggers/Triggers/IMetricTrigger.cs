/*
 * Metric trigger contract in which Build, Check and Update are asynchronous. The nested Triggered
 * delegate hands event subscribers the firing trigger and an object value.
 */
using System.Threading.Tasks;

namespace Talvoto.BeatMyTeam.XF.Services.MetricTriggers.Triggers
{
    public interface IMetricTrigger
    {
        event Triggered TriggerTriggered;
        Task Check();
        Task Update(object val);
        Task Build();

        public delegate void Triggered(IMetricTrigger trigger, object value);
    }
}
