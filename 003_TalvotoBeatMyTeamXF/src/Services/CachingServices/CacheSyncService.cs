/*
 * Runs queued asynchronous jobs in the background, and repeats or retries them. Registered
 * services get repeating jobs keyed by their type's full name, while ad-hoc jobs get a fresh GUID
 * key. StartSync launches one polling loop, which dequeues each job and starts Execute for it.
 * Execute runs the job and counts consecutive failures per key. It then waits the job's interval
 * and requeues a clone if the job repeats or failed. A key whose failure count passes the
 * threshold is reported to telemetry and is not requeued.
 */
using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;

namespace Talvoto.BeatMyTeam.XF.Services.CachingServices
{
    public class CacheSyncService : ISyncService
    {
        /// <summary>
        /// Holds one entry per registered service type, so a second registration of the same type
        /// can be rejected.
        /// </summary>
        private ConcurrentDictionary<string, SyncContext> syncActions = new ConcurrentDictionary<string, SyncContext>();
        /// <summary>
        /// Counts consecutive failures for each job key; a success removes the entry.
        /// </summary>
        private ConcurrentDictionary<string, int> failedActions = new ConcurrentDictionary<string, int>();
        private ConcurrentQueue<SyncContext> syncQueue = new ConcurrentQueue<SyncContext>();
        private bool syncing;

        private ITelemetryService _telemetryService;

        /// <summary>
        /// A key is dropped on its sixth failure in a row, because the count must exceed 5.
        /// </summary>
        private const short FAIL_THRESHOLD = 5;

        public CacheSyncService(ITelemetryService telemetryService)
        {
            this._telemetryService = telemetryService;
        }

        /// <summary>
        /// The interval is in milliseconds and is passed to Task.Delay between runs. Throws if the
        /// service's concrete type is already registered.
        /// </summary>
        public void RegisterSyncService(BaseSyncableCacheService service, Func<Task<bool>> syncAction, int interval = 5000)
        {
            var key = service.GetType().FullName;

            if (syncActions.ContainsKey(key))
                throw new Exception($"Sync service {key} already registered for syncing!");

            var syncActionData = new SyncContext(key, syncAction, interval);

            syncActions.TryAdd(key, syncActionData);
            syncQueue.Enqueue(syncActionData);
        }
        
        /// <summary>
        /// Repeat is false, so the job runs once unless it returns false or throws; then it is
        /// retried after nextTaskDelay.
        /// </summary>
        public void AddSyncJob(Func<Task<bool>> syncAction, int nextTaskDelay = 100)
        {
            var syncActionData = new SyncContext(Guid.NewGuid().ToString(), syncAction, nextTaskDelay, false);
            syncQueue.Enqueue(syncActionData);
        }
        
        /// <summary>
        /// Wraps a synchronous action so it reports success whenever it returns without throwing.
        /// </summary>
        public void AddSyncJob(Action syncAction, int nextTaskDelay = 100)
        {
            var key = Guid.NewGuid().ToString();
            var syncActionData = new SyncContext(key, async () =>
            {
                syncAction.Invoke();
                return await Task.FromResult(true);
            }, nextTaskDelay, false);
            
            syncQueue.Enqueue(syncActionData);
        }

        /// <summary>
        /// Runs Sync on a long-running task without awaiting it, so the caller returns at once.
        /// </summary>
        public void StartSync()
        {
            Task.Factory.StartNew(async () =>
            {
                await Sync();
            }, TaskCreationOptions.LongRunning);
        }

        /// <summary>
        /// The flag stops a second call from starting another loop; the loop itself never exits.
        /// </summary>
        public async Task Sync()
        {
            if (syncing)
                return;

            syncing = true;

            while (true)
            {
                if (syncQueue.Count > 0)
                {
                    if (syncQueue.TryDequeue(out var syncTask))
                    {
                        // StartNew with an async delegate yields a Task<Task>. Awaiting it
                        // completes when Execute reaches its first incomplete await, so the loop
                        // moves on while jobs are still running.
                        await Task.Factory.StartNew(async () =>
                        {
                            await Execute(syncTask);
                        });
                    }
                }
                else
                {
                    // Nothing is queued: wait a moment instead of spinning a core.
                    await Task.Delay(50);
                }
            }
        }

        private async Task Execute(SyncContext syncTask)
        {
            bool taskSuccess;
            try
            {                
                taskSuccess = await syncTask.Function.Invoke();
            }
            catch (Exception e)
            {
                _telemetryService.TrackException(e, null);
                taskSuccess = false;
            }
            
            // Failure counts 1 through 5 still lead to a retry; a count of 6 stops it.
            if (!taskSuccess && RecordFailedAction(syncTask.Key) > FAIL_THRESHOLD)
            {
                _telemetryService.TrackException(new Exception($"{syncTask.Key} SYNC EXCEEDED FAIL THRESHOLD"), null);
                return; 
            }
            
            // The delay comes before requeueing, so a job's next run starts no sooner than
            // Interval after this one ends.
            await Task.Delay(syncTask.Interval);
            
            if (syncTask.Repeat || !taskSuccess)
                syncQueue.Enqueue(SyncContext.Clone(syncTask));
            
            // The failure counter is cleared only after the delay and requeue.
            if (taskSuccess)
                RecordSuccessAction(syncTask.Key);
        }
        
        private void RecordSuccessAction(string actionKey)
        {
            failedActions.TryRemove(actionKey, out _);
        }
        
        private int RecordFailedAction(string actionKey)
        {
            // The first failure stores 1; each later failure adds 1 and returns the new count.
            return failedActions.AddOrUpdate(actionKey, 1, (s, i) =>
            {
                i++;
                return i;
            });
        }
        
        #region IDisposable

        /// <summary>
        /// When called from Dispose, drops the references to the queue and the registration map.
        /// </summary>
        void Dispose(bool disposing)
        {
            if (!disposing) return;
            syncQueue = null;
            syncActions = null;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        } 

        #endregion

    }
}
