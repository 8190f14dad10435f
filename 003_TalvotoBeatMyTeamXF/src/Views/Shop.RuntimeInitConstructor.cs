/*
 * Defines the Shop view, a Grid whose layout is loaded from its XAML markup when constructed.
 */
using Talvoto.BeatMyTeam.XF.BindingModels;
using Talvoto.BeatMyTeam.XF.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Shop : Grid
    {
        public Shop()
        {
            // Elements declared in the markup are only available after this call returns.
            __InitComponentRuntime();
        }        
    }
}
