/*
 * Fluent builder in which AddNewService and WithTrigger return the builder for chaining and need
 * types with a parameterless constructor. BuildService returns the result as IMetricTriggerService
 * or as a requested type T, and that generic form has no new() constraint.
 */
using Talvoto.BeatMyTeam.XF.Services.MetricTriggers.Services;
using Talvoto.BeatMyTeam.XF.Services.MetricTriggers.Triggers;

namespace Talvoto.BeatMyTeam.XF.Services.MetricTriggers
{
    public interface ITriggerServiceBuilder
    {
        ITriggerServiceBuilder AddNewService<T>() where T : IMetricTriggerService, new();
        ITriggerServiceBuilder WithTrigger<T>() where T : IMetricTrigger, new();

        IMetricTriggerService BuildService();

        T BuildService<T>() where T : IMetricTriggerService;
    }
}
