/*
 * Names one medal prize by id, prize type and quantity.
 */
using System;

namespace Talvoto.BeatMyTeam.API.DTOs.CoreService
{
    public class MedalPrizeDto
    {
        public long Id { get; set; }
        public PrizeType Type { get; set; }
        public int Quantity { get; set; }
    }
}
