/*
 * Describes a reward by type and quantity, with a selector data string and a readable description.
 */
namespace Talvoto.BeatMyTeam.API.DTOs.MissionService
{
    public class RewardObjectDto
    {
        public string RewardSelectorData { get; set; }
        public string RewardDescription { get; set; }
        public int Quantity { get; set; }
        public RewardTypes RewardType { get; set; }
    }
} 
