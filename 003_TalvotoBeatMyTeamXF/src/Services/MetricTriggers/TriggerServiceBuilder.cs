using Talvoto.BeatMyTeam.XF.Services.MetricTriggers.Services;
using Talvoto.BeatMyTeam.XF.Services.MetricTriggers.Triggers;
using System.Linq;
using System.Threading.Tasks;

namespace Talvoto.BeatMyTeam.XF.Services.MetricTriggers
{
    /// <summary>
    /// Adds services and triggers to the manager it was made with.
    /// </summary>
    public class TriggerServiceBuilder : ITriggerServiceBuilder
    {
        private readonly TriggerServiceManager _manager;
        private IMetricTriggerService _currentService;

        public TriggerServiceBuilder(TriggerServiceManager manager)
        {
            _manager = manager;
        }

        public ITriggerServiceBuilder AddNewService<T>() where T : IMetricTriggerService, new()
        {
            _currentService = new T();
            _manager.Services.Add(_currentService);
            return this;
        }

        public ITriggerServiceBuilder WithTrigger<T>() where T : IMetricTrigger, new()
        {
            var trigger = new T();
            _currentService.RegisterTrigger(trigger);
            _manager.RegisteredTriggers.Add(trigger);
            return this;
        }

        /// <summary>
        /// Builds the current service's triggers (each loads its saved metric values) and returns
        /// the service.
        /// </summary>
        public IMetricTriggerService BuildService()
        {
            Task.WhenAll(_currentService.Triggers.Select(t => t.Build())).GetAwaiter().GetResult();
            return _currentService;
        }

        public T BuildService<T>() where T : IMetricTriggerService
        {
            return (T)BuildService();
        }
    }
}
