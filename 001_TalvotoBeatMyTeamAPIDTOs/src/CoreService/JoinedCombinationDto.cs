/*
 * Links a user to a joined combination, with the medal won if any, whether its prizes were
 * claimed, and the medal prize list.
 */
using Talvoto.BeatMyTeam.API.DTOs.Shared;
using System.Collections.Generic;

namespace Talvoto.BeatMyTeam.API.DTOs.CoreService
{
    public class JoinedCombinationDto
    {
        public long Id { get; set; }
        public Medal? Medal { get; set; }
        public bool? MedalPrizesClaimed { get; set; }
        public CombinationDto Combination { get; set; }
        public List<MedalPrizeDto> MedalPrizes { get; set; }
    }
}
