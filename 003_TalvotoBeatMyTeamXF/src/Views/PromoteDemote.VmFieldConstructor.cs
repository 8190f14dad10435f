/*
 * Declares a XAML-compiled content view whose constructor builds its markup-defined controls and
 * which holds a view-model field that this constructor leaves unset.
 */
using Talvoto.BeatMyTeam.XF.ViewModels.Popups;
using Prism.Mvvm;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PromoteDemote : ContentView
    {
        private PromoteDemoteVM vm;

        public PromoteDemote()
        {
            // Named XAML elements exist only after this call.
            InitializeComponent();
        }
    }
}
