/*
 * Plain data holder describing one booster for display: its name, description, icon and image
 * paths, and the BoosterType it belongs to.
 */
using Talvoto.BeatMyTeam.API.DTOs.Enums;

namespace Talvoto.BeatMyTeam.XF.Models
{
    public class BoosterModelDetail
    {
        public string Name { get; set; }

        public string Image { get; set; }

        public string Icon { get; set; }

        public string Description { get; set; }

        public string BackgroundImage { get; set; }

        public BoosterType BoosterType { get; internal set; }
    }
}
