/*
 * Supplies prize types from a fixed in-memory list and posts a user's mission prize winnings to
 * the core REST service. The list is built once in the constructor through PrepareData.
 * GetPrizeType and GetPrizeTypes both read it through GetData. ClaimMissionWinnings builds its
 * target URI from the configured core URL and sends the request through ServiceBase's PostAsync.
 */
using Talvoto.BeatMyTeam.API.DTOs.CoreService;
using Talvoto.BeatMyTeam.Services.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Talvoto.BeatMyTeam.Services.Services
{
    public class PrizeService : ServiceBase, IPrizeService, ICachedDataProvider<IEnumerable<PrizeTypeDto>>
    {
        /// <summary>
        /// Set only by PrepareData. GetData hands out this same list rather than a copy.
        /// </summary>
        IEnumerable<PrizeTypeDto> cachedPrizeTypes;

        public PrizeService(ServiceConfiguration serviceConfig, INetworkService networkService)
            : base(serviceConfig, networkService)
        {
            PrepareData();
        }

        #region ICachedDataProvider Implementation

        public void PrepareData()
        {
            // Ready the seed data for later use
            cachedPrizeTypes = new List<PrizeTypeDto>
            {
                // beat Pack
                new PrizeTypeDto { Id = 1, Name = "Beat Pack" },

                // free Pack
                new PrizeTypeDto { Id = 2, Name = "Free Pack" }
            };
        }

        public IEnumerable<PrizeTypeDto> GetData() => cachedPrizeTypes;

        #endregion

        public async Task<List<PrizeWinningResultDto>> ClaimMissionWinnings(long userId, IEnumerable<PrizeWinningDto> prizeWinnings)
        {
            // Target URI for call
            var targetUri = new Uri(string.Format(_serviceConfig.RestCoreUrl, $"prize/winnings/{userId}"));

            // Make network call through wrapper
            return await this.PostAsync<List<PrizeWinningResultDto>>(targetUri, prizeWinnings);
        }

        public PrizeTypeDto GetPrizeType(long Id)
        {
            // Returns null when no prize type has the id; only ids 1 and 2 are seeded.
            return GetData().Where(x => x.Id == Id).FirstOrDefault();
        }

        public async Task<IEnumerable<PrizeTypeDto>> GetPrizeTypes()
        {
            // Nothing is awaited, so this returns the cached list in a task that has already
            // completed.
            return GetData();
        }
    }
}
