/*
 * Wraps a cached sequence of contest request maps together with the time that cache was last
 * updated.
 */
using Talvoto.BeatMyTeam.API.DTOs.ContestService;
using Talvoto.BeatMyTeam.API.DTOs.CoreService;
using System;
using System.Collections.Generic;

namespace Talvoto.BeatMyTeam.XF.Models
{
    public class ContestRequestMapCachingModel
    {
        private DateTime _dateUpdated;

        public IEnumerable<ContestRequestExtendedMap> Model { get; set; }

        public DateTime DateUpdated
        {
            get
            {
                // A DateTime that was never assigned has Kind Unspecified, so the first read
                // stamps the current UTC time; a value set with Unspecified kind is likewise
                // replaced on read.
                if(_dateUpdated.Kind == DateTimeKind.Unspecified)
                {
                    _dateUpdated = DateTime.UtcNow;
                }

                return _dateUpdated;
            }
            set
            {
                _dateUpdated = value;
            }
        }

        public ContestRequestMapCachingModel()
        {
            Model = new List<ContestRequestExtendedMap>();
        }
    }
}
