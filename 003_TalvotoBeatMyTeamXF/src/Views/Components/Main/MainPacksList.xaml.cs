/*
 * Code-behind for a Xamarin.Forms view whose layout is declared in its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views.Components.Main
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPacksList : ContentView
    {
        public MainPacksList()
        {
            // Builds the XAML-declared child elements; without this call the view renders empty.
            InitializeComponent();
        }
    }
}
