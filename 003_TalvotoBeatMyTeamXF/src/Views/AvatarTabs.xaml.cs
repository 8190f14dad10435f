/*
 * Content view whose visual tree is declared in its XAML markup, which is compiled at build time
 * rather than parsed at runtime.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Talvoto.BeatMyTeam.XF.Extensions;
using Talvoto.BeatMyTeam.XF.Converters;
using FFImageLoading.Transformations;
using Talvoto.BeatMyTeam.XF.Interfaces;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Prism;
using Prism.Ioc;

namespace Talvoto.BeatMyTeam.XF.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AvatarTabs : ContentView
    {
        public AvatarTabs()
        {
            // Builds the markup's elements and assigns named fields, so anything touching them
            // must come after this call.
            InitializeComponent();
        }
    }
}
