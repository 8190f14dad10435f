/*
 * Keeps a list of extended contest request maps both in memory and as one JSON string in the
 * application's persisted properties, and refreshes it from the contest service. Sync, Init and
 * Sync(long) fetch maps, merge them through AddOrUpdate keyed on CombinationId, then reload the
 * in-memory copy from storage. Every write goes through SaveCache, which serializes the whole list
 * with the current time as DateUpdated, and the next incremental fetch sends that time. Get reads
 * only the in-memory copy, so Load, Init or a sync must have filled it first.
 */
using Talvoto.BeatMyTeam.API.DTOs.ContestService;
using System.Threading.Tasks;
using System;
using System.Collections.Generic;
using System.Linq;
using Talvoto.BeatMyTeam.Services.Interfaces;
using System.Threading;
using Talvoto.BeatMyTeam.XF.Helpers;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Services.CachingServices
{
    /// <summary>
    /// This cache service will register itself on the Sync service
    /// </summary>
    public class ContestRequestMapCachingService : BaseSyncableCacheService, IContestRequestMapCachingService
    {
        private ITelemetryService _telemetry;
        /// <summary>
        /// In-memory copy of the stored model, null until Load, Init, a sync or ClearAll fills it;
        /// AddOrUpdate and Remove edit its Model list in place through Load.
        /// </summary>
        private Models.ContestRequestMapCachingModel _cache = null;
        private IContestService _contestService;
        private const string CACHE_KEY = "CONTESTREQUESTMAP_CACHE";

        /// <summary>
        /// Created with a count of one, so only one AddOrUpdate at a time runs its load, merge and
        /// save sequence.
        /// </summary>
        private SemaphoreSlim semaphore;

        /// <summary>
        /// Set through Pause; while true, the parameterless Sync returns true at once without
        /// contacting the service.
        /// </summary>
        bool IsPause = false;

        /// <summary>
        /// Initializes a new instance of the <see cref="T:Talvoto.BeatMyTeam.XF.Services.CachingServices.ContestRequestMapCachingService"/> class.
        /// </summary>
        /// <param name="contestService">Contest service.</param>
        public ContestRequestMapCachingService(IContestService contestService, ISyncService syncService, ITelemetryService telemetry) 
            : base(syncService)
        {
            _telemetry = telemetry;
            _contestService = contestService;

            this.semaphore = new SemaphoreSlim(1, 1);
        }
        /// <summary>
        /// Registers the sync.
        /// </summary>
        protected override void RegisterSync()
        {
            // Hands the sync service this instance, a callback to the parameterless Sync and the
            // value 30000; how that value is used is decided by the sync service.
            _syncService.RegisterSyncService(this, () => Sync(), (30000));
        }

        /// <summary>
        /// Clears the stored cache.
        /// </summary>
        public async Task ClearAll()
        {
            // Stores an empty string rather than removing the key; LoadCache treats an empty value
            // as no cache and returns a new empty model. The in-memory _cache is reset to match.
            Application.Current.Properties[CACHE_KEY] = string.Empty;
            await Application.Current.SavePropertiesAsync();
            _cache = await LoadCache();
        }

        /// <summary>
        /// Sync this instance.
        /// </summary>
        /// <returns>Task<bool></returns>
        public async Task<bool> Sync()
        {
            try
            {
                if (IsPause)
                    return true;

                // Sends the time of the last save. SaveCache stamps DateUpdated with local time,
                // so it is converted to UTC before the call. _cache is read directly, so it must
                // already be loaded.
                var contests = await _contestService.GetExtended(Settings.UserInfo.Id, _cache.DateUpdated.ToUniversalTime());

                if (contests != null && contests.Count() > 0)
                {
                    await AddOrUpdate(contests);
                }

                // Reloading from storage picks up the DateUpdated written by SaveCache;
                // AddOrUpdate only edits the list, so without this the next Sync would send the
                // older timestamp again. When nothing was fetched this just rereads the same
                // stored data.
                _cache = await LoadCache();
                return true;
            }
            catch (Exception ex)
            {
                // Any failure, from the fetch, the merge or the save, is reported to telemetry and
                // swallowed, so the method returns true on every path.
                _telemetry.TrackException(ex);
            }

            return true;
        }

        /// <summary>
        /// Sync the specified contestRequestId.
        /// </summary>
        /// <param name="contestRequestId">Contest request identifier.</param>
        /// <returns>True.</returns>
        public async Task<bool> Sync(long contestRequestId)
        {
            // Fetches one map even while paused; unlike the parameterless overload, failures here
            // are not caught.
            var contest = await _contestService.GetExtended(contestRequestId);

            if (contest != null)
            {
                await AddOrUpdate(contest);
            }

            _cache = await LoadCache();
            return true;
        }

        /// <summary>
        /// Init this instance.
        /// </summary>
        public async Task Init()
        {
            // Reads straight from storage rather than through Load, so the fetch uses the
            // persisted timestamp even if _cache was already set.
            var currentCache = await LoadCache();
            var contests = await _contestService.GetExtended(Settings.UserInfo.Id, currentCache.DateUpdated.ToUniversalTime());

            if (contests != null && contests.Count() > 0)
            {
                await AddOrUpdate(contests);
            }

            _cache = await LoadCache();
        }

        /// <summary>
        /// Search the specified Id.
        /// </summary>
        /// <param name="Id">identifier.</param>
        public async Task<ContestRequestExtendedMap> Search(long Id)
        {
            // Looks up by ContestRequestId in memory first; only a miss goes to the service, and a
            // fetched map is stored so the next search for that id is served locally. Returns null
            // when neither has it.
            var mapResult = Get(s => s.ContestRequestId == Id).FirstOrDefault();

            if (mapResult == null)
            {
                mapResult = await _contestService.GetExtended(Id);

                if (mapResult != null)
                {
                    await AddOrUpdate(mapResult);
                }
            }

            return mapResult;
        }

        /// <summary>
        /// Adds the or update.
        /// </summary>
        /// <returns>The or update.</returns>
        /// <param name="maps">Maps.</param>
        public async Task AddOrUpdate(IEnumerable<ContestRequestExtendedMap> maps)
        {
            await semaphore.WaitAsync();
            
            try
            {
                // Load returns _cache itself, so docs is the in-memory list and the merge below
                // changes _cache before anything is saved.
                var docs = (List<ContestRequestExtendedMap>)(await Load()).Model;

                foreach (var map in maps)
                {
                    // Entries match on CombinationId. Example: docs holds A with id 5, and maps
                    // holds B with 5 and C with 7; A is removed and B appended, then C is
                    // appended. A replaced entry moves to the end of the list, and if maps has the
                    // same id twice the later one wins.
                    ContestRequestExtendedMap temp = docs.Where(s => s.CombinationId == map.CombinationId).FirstOrDefault();

                    if (temp != null)
                    {
                        docs.Remove(temp);
                        docs.Add(map);
                    }
                    else
                    {
                        docs.Add(map);
                    }
                }

                // Saves the full merged list; the in-memory _cache keeps its old DateUpdated until
                // LoadCache runs again.
                await SaveCache(docs);

            }
            finally
            {
                // Released in finally so a failed load or save does not leave later AddOrUpdate
                // calls waiting forever.
                semaphore.Release();
            }
        }

        /// <summary>
        /// Adds the or update.
        /// </summary>
        /// <returns>The or update.</returns>
        /// <param name="map">Map.</param>
        public async Task AddOrUpdate(ContestRequestExtendedMap map)
        {
            await semaphore.WaitAsync();

            try
            {
                var docs = (List<ContestRequestExtendedMap>)(await Load()).Model;

                // Same replace-or-append rule as the list overload, applied to one map.
                var temp = docs.Where(s => s.CombinationId == map.CombinationId).FirstOrDefault();

                if (temp != null)
                {
                    docs.Remove(temp);
                    docs.Add(map);
                }
                else
                {
                    docs.Add(map);
                }

                await SaveCache(docs);

            }
            finally
            {
                semaphore.Release();
            }
        }

        /// <summary>
        /// Remove the specified map.
        /// </summary>
        /// <param name="map">Map.</param>
        public async Task Remove(ContestRequestExtendedMap map)
        {
            var docs = (List<ContestRequestExtendedMap>)(await Load()).Model;

            // Only the first entry with the same CombinationId is removed, and the list is saved
            // even when nothing matched.
            var temp = docs.Where(s => s.CombinationId == map.CombinationId).FirstOrDefault();

            if (temp != null)
            {
                docs.Remove(temp);
            }

            await SaveCache(docs);
        }
        /// <summary>
        /// 複数件を条件付き削除
        /// </summary>
        /// <returns>The async.</returns>
        /// <param name="predicate">Predicate.</param>
        public async Task Remove(Predicate<ContestRequestExtendedMap> predicate)
        {
            var docs = (List<ContestRequestExtendedMap>)(await Load()).Model;
            // Removes every entry the predicate matches; with zero matches storage is still
            // rewritten with a fresh DateUpdated.
            docs.RemoveAll(predicate);

            await SaveCache(docs);
        }

        /// <summary>
        /// Load this instance.
        /// </summary>
        /// <returns>The load.</returns>
        public async Task<Models.ContestRequestMapCachingModel> Load()
        {
            // Fills _cache from storage on first use; later calls return the same object without
            // rereading.
            var model = _cache
                        ?? (_cache = await LoadCache());
            return model;
        }

        /// <summary>
        /// Get the specified predicate.
        /// </summary>
        /// <param name="predicate">Predicate.</param>
        public IEnumerable<ContestRequestExtendedMap> Get(Func<ContestRequestExtendedMap, bool> predicate)
        {
            // Where is evaluated lazily, so the result reflects whatever the list holds when it is
            // enumerated.
            return _cache.Model.Where(predicate);
        }

        /// <summary>
        /// Saves the cache.
        /// </summary>
        /// <returns>The cache.</returns>
        /// <param name="cache">Cache.</param>
        async Task SaveCache(IEnumerable<ContestRequestExtendedMap> cache)
        {
            if (cache == null)
            {
                throw new ArgumentNullException("Cache object is null");
            }

            // The whole list is written as one JSON value under CACHE_KEY together with the save
            // time that later drives incremental fetches.
            var strToSave = Newtonsoft.Json.JsonConvert.SerializeObject(new Models.ContestRequestMapCachingModel
            {
                Model = cache,
                DateUpdated = DateTime.Now
            });
            Application.Current.Properties[CACHE_KEY] = strToSave;
            await Application.Current.SavePropertiesAsync();
        }

        /// <summary>
        /// Loads the cache.
        /// </summary>
        /// <returns>The cache.</returns>
        async Task<Models.ContestRequestMapCachingModel> LoadCache()
        {
            string cacheStr = null;

            // A missing key, an empty string as written by ClearAll, or JSON that fails to
            // deserialize all end in a new empty model; deserialization errors are only reported
            // to telemetry.
            if (Application.Current.Properties.ContainsKey(CACHE_KEY))
            {
                cacheStr = Application.Current.Properties[CACHE_KEY].ToString();
            }

            if (!string.IsNullOrEmpty(cacheStr))
            {
                try
                {
                    return Newtonsoft.Json.JsonConvert.DeserializeObject<Models.ContestRequestMapCachingModel>(cacheStr);
                }
                catch (Exception ex)
                {
                    _telemetry.TrackException(ex);
                }
            }

            return new Models.ContestRequestMapCachingModel();
        }

        public void Pause(bool isPause)
        {
            this.IsPause = isPause;
        }
    }
}
