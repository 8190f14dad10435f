// Stand-in for Android.OS.Looper: a thread's message loop. The phone prepares the main looper on its
// main thread and runs Loop there; Handlers post work to it, immediately or after a delay. Preparing a
// looper also installs a SynchronizationContext that posts to it, so `await` on that thread comes
// back to it. An exception thrown by a message goes to AndroidEnvironment.UnhandledExceptionRaiser;
// unhandled there, it ends the loop by propagating (the app crashes, as on a phone).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Android.Runtime;

namespace Android.OS
{
    public sealed class Looper
    {
        [ThreadStatic]
        private static Looper _current;
        private static Looper _main;

        private readonly object _lock = new object();
        private readonly List<(long Due, long Seq, Action Action)> _messages = new List<(long Due, long Seq, Action Action)>();
        private readonly Stopwatch _clock = Stopwatch.StartNew();
        private long _seq;
        private bool _quit;

        private Looper()
        {
            Thread = Thread.CurrentThread;
            Queue = new MessageQueue(this);
        }

        public static Looper MainLooper => _main;

        public Thread Thread { get; }

        public bool IsCurrentThread => Thread == Thread.CurrentThread;

        public MessageQueue Queue { get; }

        public static Looper MyLooper() => _current;

        public static void Prepare()
        {
            if (_current != null)
                throw new InvalidOperationException("Only one Looper may be created per thread");

            _current = new Looper();
            SynchronizationContext.SetSynchronizationContext(new LooperSynchronizationContext(_current));
        }

        /// <summary>
        /// Makes this thread's new looper the main one (a phone restarted in the same process gets a
        /// new main looper).
        /// </summary>
        public static void PrepareMainLooper()
        {
            Prepare();
            _main = _current;
        }

        /// <summary>
        /// Runs this thread's messages in order of their due time until Quit.
        /// </summary>
        public static void Loop()
        {
            var looper = _current ?? throw new InvalidOperationException("No Looper; Looper.Prepare() wasn't called on this thread.");
            while (looper.Next(out var action))
            {
                try
                {
                    action();
                }
                catch (Exception ex)
                {
                    if (!AndroidEnvironment.Raise(ex))
                        throw;
                }
            }
        }

        /// <summary>
        /// Ends Loop; messages still queued are dropped.
        /// </summary>
        public void Quit()
        {
            lock (_lock)
            {
                _quit = true;
                Monitor.PulseAll(_lock);
            }
        }

        internal bool Enqueue(Action action, long delayMillis)
        {
            lock (_lock)
            {
                if (_quit)
                    return false;

                var message = (_clock.ElapsedMilliseconds + Math.Max(0, delayMillis), _seq++, action);
                var index = _messages.FindIndex(m => m.Due > message.Item1);
                _messages.Insert(index < 0 ? _messages.Count : index, message);
                Monitor.PulseAll(_lock);
                return true;
            }
        }

        internal void Remove(Action action)
        {
            lock (_lock)
                _messages.RemoveAll(m => m.Action == action);
        }

        internal bool IsIdle
        {
            get
            {
                lock (_lock)
                    return _messages.Count == 0 || _messages[0].Due > _clock.ElapsedMilliseconds;
            }
        }

        private bool Next(out Action action)
        {
            lock (_lock)
            {
                while (!_quit)
                {
                    if (_messages.Count == 0)
                    {
                        Monitor.Wait(_lock);
                        continue;
                    }

                    var wait = _messages[0].Due - _clock.ElapsedMilliseconds;
                    if (wait <= 0)
                    {
                        action = _messages[0].Action;
                        _messages.RemoveAt(0);
                        return true;
                    }

                    Monitor.Wait(_lock, (int)Math.Min(wait, int.MaxValue));
                }
            }

            action = null;
            return false;
        }

        private sealed class LooperSynchronizationContext : SynchronizationContext
        {
            private readonly Looper _looper;

            public LooperSynchronizationContext(Looper looper)
            {
                _looper = looper;
            }

            public override void Post(SendOrPostCallback d, object state)
            {
                _looper.Enqueue(() => d(state), 0);
            }

            public override void Send(SendOrPostCallback d, object state)
            {
                if (_looper.IsCurrentThread)
                {
                    d(state);
                    return;
                }

                using (var done = new ManualResetEventSlim())
                {
                    Exception error = null;
                    _looper.Enqueue(() =>
                    {
                        try { d(state); }
                        catch (Exception ex) { error = ex; }
                        finally { done.Set(); }
                    }, 0);
                    done.Wait();
                    if (error != null)
                        throw error;
                }
            }

            public override SynchronizationContext CreateCopy() => new LooperSynchronizationContext(_looper);
        }
    }

    /// <summary>
    /// Stand-in for Android.OS.MessageQueue: whether the looper has nothing to run now.
    /// </summary>
    public sealed class MessageQueue
    {
        private readonly Looper _looper;

        internal MessageQueue(Looper looper)
        {
            _looper = looper;
        }

        public bool IsIdle => _looper.IsIdle;
    }
}
