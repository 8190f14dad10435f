// Stand-in for Xamarin.Essentials.MainThread: hands the work to the Xamarin.Forms main thread.
using System;
using Xamarin.Forms;

namespace Xamarin.Essentials
{
    public static class MainThread
    {
        public static void BeginInvokeOnMainThread(Action action)
        {
            Device.BeginInvokeOnMainThread(action);
        }
    }
}
