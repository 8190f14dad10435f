// Part of the Xamarin.Forms Android platform stand-in: the system resources every Application starts
// from. The app's XAML uses none of the platform's styles, so there are none.
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    internal sealed class ResourcesProvider : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources()
        {
            return new ResourceDictionary();
        }
    }
}
