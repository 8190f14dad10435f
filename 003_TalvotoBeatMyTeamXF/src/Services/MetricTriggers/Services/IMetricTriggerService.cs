/*
 * Holds a settable list of metric triggers and registers triggers one at a time.
 */
using Talvoto.BeatMyTeam.XF.Services.MetricTriggers.Triggers;
using System.Collections.Generic;

namespace Talvoto.BeatMyTeam.XF.Services.MetricTriggers.Services
{
    public interface IMetricTriggerService
    {
        List<IMetricTrigger> Triggers { get; set; }

        void RegisterTrigger(IMetricTrigger t);
    }
}
