/*
 * Contract for background sync: a service registers a bool-returning task with an interval that
 * defaults to 5000. One-off jobs, async or not, take a delay that defaults to 100.
 */
using System;
using System.Threading.Tasks;

namespace Talvoto.BeatMyTeam.XF.Services.CachingServices
{
    public interface ISyncService
    {
        void RegisterSyncService(BaseSyncableCacheService service, Func<Task<bool>> syncAction, int interval = 5000);
        void StartSync();
        void AddSyncJob(Func<Task<bool>> syncAction, int nextTaskDelay = 100);
        void AddSyncJob(Action syncAction, int nextTaskDelay = 100);
    }
}
