/*
 * A request to upgrade several inventory persons, listed by id, to max for a user, and its result:
 * a status plus optional goal points earned.
 */
using System.Collections.Generic;

namespace Talvoto.BeatMyTeam.API.DTOs.CoreService
{
    public class UpgradeInventoryPersonsToMaxDto
    {
        public long UserId { get; set; }
        public List<long> InventoryPersonIds { get; set; }
    }

    public class UpgradeInventoryPersonsToMaxResult
    {
        public UpgradeInventoryPersonsToMaxStatus Status { get; set; }
        public int? GoalPointsEarned { get; set; }
    }
}
