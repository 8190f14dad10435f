// Stand-in for Xamarin.Essentials.VersionTracking: the installed app's version is the version of the
// assembly that holds the running Xamarin.Forms Application.
using System.Reflection;
using Xamarin.Forms;

namespace Xamarin.Essentials
{
    public static class VersionTracking
    {
        public static string CurrentVersion
        {
            get
            {
                var assembly = Application.Current?.GetType().Assembly ?? Assembly.GetEntryAssembly();
                return assembly?.GetName().Version?.ToString();
            }
        }
    }
}
