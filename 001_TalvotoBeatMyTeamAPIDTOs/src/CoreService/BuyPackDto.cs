/*
 * Describes a pack purchase request, optionally tied to a competition, combination or virtual
 * contest, and its result with status, drawn cards and an optional pack id.
 */
using System.Collections.Generic;

namespace Talvoto.BeatMyTeam.API.DTOs.CoreService
{
    public class BuyPackDto
    {
        public long UserId { get; set; }
        public long PackId { get; set; }
        public long? CompetitionId { get; set; }
        public long? CombinationId { get; set; }
        public bool IsVirtualContest { get; set; }
    }

    public class BuyPackResult
    {
        public BuyPackStatus Status { get; set; }
        public List<CardDto> Cards { get; set; }
        public long? PackId { get; set; }
        /// <summary>
        /// Success shares the value of Succeeded (0), so both names compare equal and an unset
        /// Status reads as Succeeded.
        /// </summary>
        public enum BuyPackStatus
        {
            Succeeded,
            NotEnoughFunds,
            Success = Succeeded
        }
    }
}
