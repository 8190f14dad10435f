using Talvoto.BeatMyTeam.XF.Services.MetricTriggers.Triggers;
using System.Collections.Generic;

namespace Talvoto.BeatMyTeam.XF.Services.MetricTriggers.Services
{
    /// <summary>
    /// Asks for the rating popup when any of its triggers is met; the rated trigger withdraws the
    /// request. The main view shows the popup and clears ShowTriggerUI.
    /// </summary>
    public class RatingPopupMetricTriggerService : IMetricTriggerService, IRatingPopupService
    {
        public List<IMetricTrigger> Triggers { get; set; } = new List<IMetricTrigger>();

        public bool ShowTriggerUI { get; set; }

        public void RegisterTrigger(IMetricTrigger t)
        {
            Triggers.Add(t);
            t.TriggerTriggered += OnTriggerTriggered;
        }

        private void OnTriggerTriggered(IMetricTrigger trigger, object value)
        {
            ShowTriggerUI = !(trigger is RatingRatedTrigger);
        }
    }
}
