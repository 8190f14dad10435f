/*
 * Groups shared settings: promotion requirements, edit costs, and lists of prize winnings for
 * striker promotion, each list under its own long key.
 */
using Talvoto.BeatMyTeam.API.DTOs.CoreService;
using System.Collections.Generic;

namespace Talvoto.BeatMyTeam.API.DTOs.CommonSettingsService
{
    public class CommonSettingsDto
    {
        public List<PromotionRequirementsDto> PromotionRequirements { get; set; }
        public List<EditCostsDto> EditCosts { get; set; }
        public Dictionary<long, List<PrizeWinningDto>> StrikerPromotionPrizeWinnings { get; set; }
    }
}
