/*
 * Pairs a type id with the PackPage used for a pack animation.
 */
namespace Talvoto.BeatMyTeam.XF.Models
{
    public class PackAnimationModal
    {
        public long TypeId { get; set; }
        public PackPage PackPage { get; set; }
    }
}
