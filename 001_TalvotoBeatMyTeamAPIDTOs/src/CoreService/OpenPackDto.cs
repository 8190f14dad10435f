/*
 * Describes a request to open a pack, picked by an optional inventory pack id and optionally tied
 * to a competition, combination or virtual contest, and the result with status, cards and pack id.
 */
using System.Collections.Generic;

namespace Talvoto.BeatMyTeam.API.DTOs.CoreService
{
    public class OpenPackDto
    {
        public long UserId { get; set; }
        public long? InventoryPackId { get; set; }
        public long? CompetitionId { get; set; }
        public long? CombinationId { get; set; }
        public bool IsVirtualContest { get; set; }
    }

    public class OpenPackResult
    {
        public OpenPackStatus Status { get; set; }
        public List<CardDto> Cards { get; set; }
        public long? PackId { get; set; }
        /// <summary>
        /// Ok, Success and SUCCESS all alias Succeeded (0), so any of them matches a default
        /// Status; only NotEnoughFunds (1) differs.
        /// </summary>
        public enum OpenPackStatus
        {
            Succeeded,
            NotEnoughFunds,
            Ok = Succeeded,
            Success = Succeeded,
            SUCCESS = Succeeded
        }

    }
}
