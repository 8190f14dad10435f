/*
 * Groups a pack purchase result, a pack opening result and the pack type id in one plain object
 * that raises no change notifications.
 */
using Talvoto.BeatMyTeam.API.DTOs.CoreService;

namespace Talvoto.BeatMyTeam.XF.BindingModels
{
    public class PackResultModel
    {
        public BuyPackResult BuyPackResult { get; set; }
        public OpenPackResult OpenPackResult { get; set; }
        public long PackTypeId { get; set; }
    }
}
