/*
 * Reaches the core and pack REST services for a user's inventory: opening packs, buying boosters,
 * upgrading persons, and reading packs, boosters and persons. Write actions POST a DTO to
 * RestCoreUrl and return the typed result. Reads use GET, with pack reads going to RestPackUrl
 * instead. The booster readers are generic, so the caller chooses the type the response is read
 * into. No state is kept beyond the configuration and network service held by ServiceBase.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Talvoto.BeatMyTeam.API.DTOs.CoreService;
using Talvoto.BeatMyTeam.Services.Interfaces;

namespace Talvoto.BeatMyTeam.Services.Services
{
    public class InventoryService : ServiceBase, IInventoryService
    {
        public InventoryService(ServiceConfiguration serviceConfig, INetworkService networkService) : base(serviceConfig, networkService)
        {
        }

        public async Task<OpenPackResult> OpenStarterPackAsync(OpenPackDto dto)
        {
            var requestUri = new System.Uri(string.Format(_serviceConfig.RestCoreUrl, "Packs/OpenStarter"));
            return await PostAsync<OpenPackResult>(requestUri, dto);
        }

        public async Task<OpenPackResult> OpenPackAsync(OpenPackDto dto)
        {
            var requestUri = new System.Uri(string.Format(_serviceConfig.RestCoreUrl, "Packs/Open"));
            return await PostAsync<OpenPackResult>(requestUri, dto);
        }

        public async Task<BuyBoosterResult> BuyBoosterAsync(BuyBoosterDto dto)
        {
            var requestUri = new System.Uri(string.Format(_serviceConfig.RestCoreUrl, "Boosters/Buy"));
            return await PostAsync<BuyBoosterResult>(requestUri, dto);
        }

        public async Task<UpgradeInventoryPersonResult> UpgradePersonAsync(UpgradeInventoryPersonDto dto)
        {
            var requestUri = new System.Uri(string.Format(_serviceConfig.RestCoreUrl, "InventoryPersons/Upgrade"));
            return await PostAsync<UpgradeInventoryPersonResult>(requestUri, dto);
        }

        public async Task<IEnumerable<InventoryPackDto>> GetPacks(long userId, int leagueLevel)
        {
            // Pack lists come from RestPackUrl, not RestCoreUrl. For example, user 7 at league
            // level 2 gives InventoryPacks/User/7/LeagueLevel/2.
            var requestUri = new System.Uri(string.Format(_serviceConfig.RestPackUrl, string.Format("InventoryPacks/User/{0}/LeagueLevel/{1}", userId,leagueLevel)));
            return await GetListAsync<InventoryPackDto>(requestUri);
        }

        /// <summary>
        /// The caller picks T, so this one Boosters endpoint can be read into whichever booster
        /// type the caller needs.
        /// </summary>
        public async Task<IEnumerable<T>> Boosters<T>()
        {
            var requestUri = new System.Uri(string.Format(_serviceConfig.RestCoreUrl, "Boosters"));
            return await GetListAsync<T>(requestUri);
        }

        public async Task<IEnumerable<T>> GetBooster<T>(long userId)
        {
            var requestUri = new System.Uri(string.Format(_serviceConfig.RestCoreUrl, string.Format("InventoryBoosters?userId={0}", userId)));
            return await GetListAsync<T>(requestUri);
        }

        public async Task<List<InventoryPersonDto>> GetPersons(long userId, int pageSize = 20, int pageIndex = 0, string ids = null)
        {
            // With the defaults, user 7 yields InventoryPersons?userId=7&pageSize=20&pageIndex=0,
            // placed in the RestCoreUrl template.
            var path = string.Format(_serviceConfig.RestCoreUrl, string.Format("InventoryPersons?userId={0}&pageSize={1}&pageIndex={2}", userId, pageSize, pageIndex));
            
            // The ids filter is added only when it is non-empty, and it is appended as given:
            // "3,5" adds &ids=3,5. Because it is appended after string.Format, it lands at the
            // very end of the full URL, after anything the template puts behind its placeholder.
            if(!string.IsNullOrEmpty(ids))
            {
                path += "&ids=" + ids;
            }            

            var requestUri = new System.Uri(path);
            var persons =  await GetListAsync<InventoryPersonDto>(requestUri);

            // A null response and an empty one both become a new empty list, so a completed call
            // never hands the caller null.
            if(persons != null && persons.Any())
            {
                return persons.ToList();
            }

            return new List<InventoryPersonDto>();
        }

        public async Task<InventoryPersonDto> GetPersonByIdAsync(long id)
        {
            var requestUri = new System.Uri(string.Format(_serviceConfig.RestCoreUrl, string.Format("InventoryPersons/{0}", id)));
            return await GetAsync<InventoryPersonDto>(requestUri);
        }

        public async Task<InventoryPackDto> GetPackByIdAsync(long id, long leagueLevelId)
        {
            // The pack id and the league level both go into the path. For example, pack 10 at
            // league level 3 gives InventoryPacks/10/leaguelevel/3.
            var requestUri = new System.Uri(string.Format(_serviceConfig.RestPackUrl, string.Format("InventoryPacks/{0}/leaguelevel/{1}", id, leagueLevelId)));
            return await GetAsync<InventoryPackDto>(requestUri);
        }

        public async Task<IEnumerable<InventoryPackDto>> GetPackByPackTypeAsync(long packTypeId, long userId,long leagueLevelId)
        {
            var requestUri = new System.Uri(string.Format(_serviceConfig.RestPackUrl, string.Format("InventoryPacks/packtype/{0}/User/{1}/leaguelevel/{2}", packTypeId, userId, leagueLevelId)));
            return await GetAsync<IEnumerable<InventoryPackDto>>(requestUri);
        }

        public async Task<T> GetBoosterByIdAsync<T>(long id)
        {
            var requestUri = new System.Uri(string.Format(_serviceConfig.RestCoreUrl, string.Format("InventoryBoosters/{0}", id)));
            return await GetAsync<T>(requestUri);
        }

        public async Task<UpgradeInventoryPersonsToMaxResult> UpgradePersonsToMaxAsync(UpgradeInventoryPersonsToMaxDto dto)
        {
            var requestUri = new System.Uri(string.Format(_serviceConfig.RestCoreUrl, "InventoryPersons/UpgradeAllToMax"));
            return await PostAsync<UpgradeInventoryPersonsToMaxResult>(requestUri, dto);
        }

        /// <summary>
        /// Posts the same DTO type as UpgradePersonsToMaxAsync to a sibling endpoint, and reads the
        /// reply as a plain int rather than a result object.
        /// </summary>
        public async Task<int> UpgradePersonsToMaxAmountAsync(UpgradeInventoryPersonsToMaxDto dto)
        {
            var requestUri = new System.Uri(string.Format(_serviceConfig.RestCoreUrl, "InventoryPersons/UpgradeAllToMaxAmount"));
            return await PostAsync<int>(requestUri, dto);
        }
    }
}
