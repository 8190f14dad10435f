/*
 * Creates one TriggerServiceManager, registers that same instance in the Prism container as
 * ITriggerServiceManager, and returns a TriggerServiceBuilder built over that instance.
 */
using Prism.Ioc;

namespace Talvoto.BeatMyTeam.XF.Services.MetricTriggers
{
    public static class ContainerRegistryMetricBuilderExtensions
    {
        public static ITriggerServiceBuilder AddTriggerServiceManager(this IContainerRegistry containerRegistry)
        {
            var tracker = new TriggerServiceManager();
            var builder = new TriggerServiceBuilder(tracker);
            containerRegistry.RegisterInstance(tracker as ITriggerServiceManager);
            return builder;
        }
    }
}
