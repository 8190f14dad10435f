/*
 * Runs async operations under Polly retry policies. Only exceptions of type TException trigger a
 * retry; other exceptions propagate at once, as does the last failure once retries run out.
 */
using Talvoto.BeatMyTeam.Services.Interfaces;
using Polly;
using System;
using System.Threading.Tasks;

namespace Talvoto.BeatMyTeam.Services.Services
{
    public class NetworkService : INetworkService
    {
        /// <summary>
        /// func runs at most retryCount + 1 times. retryAction receives each exception and its
        /// 1-based retry number.
        /// </summary>
        public async Task<T> Retry<T, TException>(Func<Task<T>> func, int retryCount, Action<Exception, int> retryAction) where TException : Exception
        {
            return await Policy.Handle<TException>()
                        .RetryAsync(retryCount, retryAction)
                        .ExecuteAsync(func);
        }

        /// <summary>
        /// sleepDurationProvider receives retry numbers 1 to retryCount; for example, n =&gt; 2^n
        /// seconds waits 2, 4 and then 8 seconds.
        /// </summary>
        public async Task<T> WaitAndRetry<T, TException>(Func<Task<T>> func, Func<int, TimeSpan> sleepDurationProvider, int retryCount) where TException : Exception
        {
            return await Policy.Handle<TException>()
                        .WaitAndRetryAsync(retryCount, sleepDurationProvider)
                        .ExecuteAsync(func);
        }
    }
}
