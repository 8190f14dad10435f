/*
 * Code-behind for a content view whose layout comes from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Rating : ContentView
    {
        public Rating()
        {
            // Builds the controls declared in the paired XAML.
            InitializeComponent();
        }
    }
}
