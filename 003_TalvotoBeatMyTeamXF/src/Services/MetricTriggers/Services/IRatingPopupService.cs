/*
 * Exposes one settable flag for showing the trigger UI.
 */
namespace Talvoto.BeatMyTeam.XF.Services.MetricTriggers.Services
{
    public interface IRatingPopupService
    {
        bool ShowTriggerUI { get; set; }
        
    }
}
