/*
 * Holds a campaign name with its start and end dates; no check orders them.
 */
using System;

namespace Talvoto.BeatMyTeam.API.DTOs.CoreService
{
    public class CampaignsDto
    {
        public string Name { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
    }
}
