/*
 * Code-behind for a XAML-compiled content view that only loads its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Privacy : ContentView
    {
        public Privacy()
        {
            // Builds the elements declared in the paired XAML.
            InitializeComponent();
        }
    }
}
