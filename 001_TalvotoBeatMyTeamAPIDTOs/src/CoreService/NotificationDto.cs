/*
 * Carries one notification for a user, with new and read flags, optional links to a contest,
 * division level or pack, an optional start and expiry window and any prizes attached. Content,
 * MessageParams, ContentType and ContentValue are plain strings whose format is not defined here.
 */
using System;
using System.Collections.Generic;

namespace Talvoto.BeatMyTeam.API.DTOs.CoreService
{
    public class NotificationDto
    {
        public long NotificationId { get; set; }
        public long NotificationTypeId { get; set; }
        public long UserId { get; set; }
        public long? ContestId { get; set; }
        public string Content { get; set; }
        public string MessageParams { get; set; }
        public bool IsNew { get; set; }
        public bool IsRead { get; set; }
        public long? ReachedDivisionLevelId { get; set; }
        public long? PackId { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? ExpirationDate { get; set; }
        public DateTime CreatedDate { get; set; }
        public string ContentType { get; set; }
        public string ContentValue { get; set; }
        public List<PrizeWinningDto> Prizes { get; set; } 

        /// <summary>
        /// Starts Prizes as an empty list so callers can add prizes without a null check; a later
        /// setter call can still replace it.
        /// </summary>
        public NotificationDto()
        {
            Prizes = new List<PrizeWinningDto>();
        }
    }

}
