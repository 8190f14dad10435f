/*
 * Supports cache services that register periodic sync work. The base class stores the sync service
 * and calls the derived RegisterSync from its own constructor, which runs before the derived
 * constructor body, so an override can rely on _syncService but not on fields the subclass sets in
 * its constructor. SyncContext describes one job: a key, an async function returning success, an
 * interval and whether it repeats.
 */
using System;
using System.Threading.Tasks;

namespace Talvoto.BeatMyTeam.XF.Services.CachingServices
{
    public abstract class BaseSyncableCacheService
    {
        protected ISyncService _syncService;

        public BaseSyncableCacheService(ISyncService syncService)
        {
            _syncService = syncService;
            RegisterSync();
        }

        protected abstract void RegisterSync();
    }

    public class SyncContext
    {
        private const int DefaultSyncInterval = 5000;

        public string Key { get; }

        public Func<Task<bool>> Function { get; set; }

        public int Interval { get; set; }

        public bool Repeat { get; set; }

        /// <summary>
        /// With only a key, Repeat is true but Function is null and Interval is 0.
        /// </summary>
        public SyncContext(string key)
        {
            Key = key;
            Repeat = true;
        }

        public SyncContext(string key,
                           Func<Task<bool>> func) : this(key)
        {
            Function = func;
            Interval = DefaultSyncInterval;
        }

        public SyncContext(string key,
                           Func<Task<bool>> func,
                           int interval) : this(key,
                                                func)
        {
            Interval = interval;
        }

        public SyncContext(string key,
                           Func<Task<bool>> func,
                           int interval,
                           bool repeat) : this(key,
                                               func,
                                               interval)
        {
            Repeat = repeat;
        }

        /// <summary>
        /// Copies all four values into a new context; the Function delegate is shared, not
        /// duplicated.
        /// </summary>
        public static SyncContext Clone(SyncContext syncContext)
        {
            return new SyncContext(syncContext.Key,
                                   syncContext.Function,
                                   syncContext.Interval,
                                   syncContext.Repeat);
        }
    }
}
