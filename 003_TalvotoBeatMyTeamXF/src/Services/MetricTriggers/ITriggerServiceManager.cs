/*
 * Holds metric trigger services and registered triggers as settable lists. FindTrigger finds a
 * trigger by type and needs a parameterless constructor. UpdateTrigger passes an object value to a
 * trigger type asynchronously and has no such constraint.
 */
using Talvoto.BeatMyTeam.XF.Services.MetricTriggers.Services;
using Talvoto.BeatMyTeam.XF.Services.MetricTriggers.Triggers;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Talvoto.BeatMyTeam.XF.Services.MetricTriggers
{
    public interface ITriggerServiceManager
    {
        List<IMetricTriggerService> Services { get; set; }
        List<IMetricTrigger> RegisteredTriggers { get; set; }

        IMetricTrigger FindTrigger<T>() where T: IMetricTrigger, new();

        Task UpdateTrigger<T>(object value) where T : IMetricTrigger;
    }
}
