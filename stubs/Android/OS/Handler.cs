// Stand-in for Android.OS.Handler: posts work to a looper's thread, now or after a delay.
using System;

namespace Android.OS
{
    public class Handler
    {
        public Handler(Looper looper)
        {
            Looper = looper ?? throw new ArgumentNullException(nameof(looper));
        }

        public Looper Looper { get; }

        /// <summary>False when the looper has quit.</summary>
        public bool Post(Action action) => Looper.Enqueue(action, 0);

        public bool PostDelayed(Action action, long delayMillis) => Looper.Enqueue(action, delayMillis);

        public void RemoveCallbacks(Action action) => Looper.Remove(action);
    }
}
