// Stand-in for Android.Runtime.AndroidEnvironment: an exception that no code caught on a looper's
// thread is raised here first; a handler may mark it handled, else the app crashes.
using System;

namespace Android.Runtime
{
    public static class AndroidEnvironment
    {
        public static event EventHandler<RaiseThrowableEventArgs> UnhandledExceptionRaiser;

        internal static bool Raise(Exception exception)
        {
            var args = new RaiseThrowableEventArgs(exception);
            UnhandledExceptionRaiser?.Invoke(null, args);
            return args.Handled;
        }
    }

    public class RaiseThrowableEventArgs : EventArgs
    {
        public RaiseThrowableEventArgs(Exception exception)
        {
            Exception = exception;
        }

        public Exception Exception { get; }

        public bool Handled { get; set; }
    }
}
