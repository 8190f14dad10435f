using System;
using System.Threading.Tasks;

namespace Talvoto.BeatMyTeam.XF.Services.MetricTriggers.Triggers
{
    /// <summary>
    /// Keeps the user's division level (the value) and is met when it is higher than the level
    /// seen at the previous start.
    /// </summary>
    public class LeaguePromotedTrigger : IMetricTrigger
    {
        private const string DivisionLevelKey = "MetricDivisionLevel";

        private int? _divisionLevel;
        private bool _promoted;

        public event IMetricTrigger.Triggered TriggerTriggered;

        public Task Build()
        {
            _divisionLevel = MetricStore.Get<int?>(DivisionLevelKey);
            return Task.CompletedTask;
        }

        public Task Update(object val)
        {
            var level = Convert.ToInt32(val);
            _promoted = _divisionLevel.HasValue && level > _divisionLevel.Value;
            _divisionLevel = level;
            MetricStore.Set(DivisionLevelKey, level);
            return Task.CompletedTask;
        }

        public Task Check()
        {
            if (_promoted)
                TriggerTriggered?.Invoke(this, _divisionLevel);
            return Task.CompletedTask;
        }
    }
}
