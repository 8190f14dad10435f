/*
 * Holds a start-up flag and a completion source for a string dictionary, both set up in the
 * constructor before Initialize runs.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Talvoto.BeatMyTeam.XF.Enums;

namespace Talvoto.BeatMyTeam.XF.Services
{
    public class DelayedStartServices
    {
        private bool _appInitialized;
        private TaskCompletionSource<Dictionary<string, string>> _delayedStartupCompletionSource;

        public DelayedStartServices()
        {
            _appInitialized = false;
            _delayedStartupCompletionSource = new TaskCompletionSource<Dictionary<string, string>>();
            Initialize();
        }

        private void Initialize()
        {
            // Starts a background task that checks _appInitialized every 100 ms and ends once the
            // flag is true; the task is neither awaited nor stored.
            System.Threading.Tasks.Task.Factory.StartNew(async () =>
            {
                while (!_appInitialized)
                    await System.Threading.Tasks.Task.Delay(100);
            });
        }

        public async Task NavigatePush(string contentType, string contentValue)
        {
        }
    }
}
