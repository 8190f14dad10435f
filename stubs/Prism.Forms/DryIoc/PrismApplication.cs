// Stand-in for Prism.DryIoc.PrismApplication (Prism.DryIoc.Forms): the app base class; the container behind it
// is the one PrismApplicationBase builds (Microsoft.Extensions.DependencyInjection, not DryIoc).
namespace Prism.DryIoc
{
    public abstract class PrismApplication : PrismApplicationBase
    {
        protected PrismApplication(IPlatformInitializer platformInitializer = null) : base(platformInitializer)
        {
        }
    }
}
