// Stand-in for Prism.IPlatformInitializer (Prism.Forms): the platform head's registrations, run before the app's.
using Prism.Ioc;

namespace Prism
{
    public interface IPlatformInitializer
    {
        void RegisterTypes(IContainerRegistry containerRegistry);
    }
}
