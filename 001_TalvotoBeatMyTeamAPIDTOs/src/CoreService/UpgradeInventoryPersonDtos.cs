/*
 * A request to upgrade one inventory person for a user, and its result: a status plus optional
 * goal points earned.
 */
using Talvoto.BeatMyTeam.API.DTOs.Enums;

namespace Talvoto.BeatMyTeam.API.DTOs.CoreService
{
    public class UpgradeInventoryPersonDto
    {
        public long UserId { get; set; }
        public long InventoryPersonId { get; set; }
    }

    public class UpgradeInventoryPersonResult
    {
        public UpgradeInventoryPersonStatus Status { get; set; }
        public int? GoalPointsEarned { get; set; }
    }
}
