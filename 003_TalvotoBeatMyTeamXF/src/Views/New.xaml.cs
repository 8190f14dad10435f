/*
 * Code-behind for a XAML-compiled content view whose constructor only loads its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class New : ContentView
    {
        public New()
        {
            InitializeComponent();
        }
    }
}
