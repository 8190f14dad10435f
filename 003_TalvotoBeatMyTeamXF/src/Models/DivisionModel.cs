/*
 * Display data for a league division: its name, level text and two image names.
 */
namespace Talvoto.BeatMyTeam.XF.Models
{
    public class DivisionModel
    {
        public string Name { get; set; }

        public string Level { get; set; }

        public string Image { get; set; }

        public string ImageShadow { get; set; }
    }
}
