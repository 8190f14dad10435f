/*
 * Builds this App instance from its XAML markup, parsed at runtime.
 */
using Prism.DryIoc;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF
{
    public partial class App : PrismApplication
    {
        private void __InitComponentRuntime()
        {
            // The type argument picks which XAML resource is loaded.
            this.LoadFromXaml(typeof(App));
        }
    }
}
