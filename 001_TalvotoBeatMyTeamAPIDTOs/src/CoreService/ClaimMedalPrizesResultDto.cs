/*
 * Reports whether claiming medal prizes succeeded and lists the prizes; the list is not
 * initialised here and may be null.
 */
using System.Collections.Generic;

namespace Talvoto.BeatMyTeam.API.DTOs.CoreService
{
    public class ClaimMedalPrizesResultDto
    {
        public bool Succeeded { get; set; }
        public List<PrizeWinningResultDto> Prizes { get; set; }
    }
}
