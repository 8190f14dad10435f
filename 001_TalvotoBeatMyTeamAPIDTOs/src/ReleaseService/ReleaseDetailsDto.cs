/*
 * Describes a client release: version string, install URL, and flags for a mandatory update and
 * the latest release.
 */
using System;

namespace Talvoto.BeatMyTeam.API.DTOs.ReleaseService
{
    public class ReleaseDetailsDto
    {
        public int Id { get; set; }
        public string Version { get; set; }
        public string InstallUrl { get; set; }
        public bool MandatoryUpdate { get; set; }
        public bool IsLatest { get; set; }
    }
}
