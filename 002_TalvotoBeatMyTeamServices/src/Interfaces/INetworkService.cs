/*
 * Generic async retry wrappers whose TException type argument must derive from Exception.
 */
using System;
using System.Threading.Tasks;

namespace Talvoto.BeatMyTeam.Services.Interfaces
{
    public interface INetworkService
    {

        Task<T> Retry<T, TException>(Func<Task<T>> func, int retryCount, Action<Exception, int> retryAction) where TException : Exception;
        /// <summary>
        /// Unlike Retry, retryCount comes last here, and the second argument maps an int to a
        /// TimeSpan.
        /// </summary>
        Task<T> WaitAndRetry<T, TException>(Func<Task<T>> func, Func<int, TimeSpan> sleepDurationProvider, int retryCount) where TException : Exception;
    }
}
