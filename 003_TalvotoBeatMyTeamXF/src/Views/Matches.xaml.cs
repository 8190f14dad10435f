/*
 * Code-behind for a Xamarin.Forms view whose content comes from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views {
    
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Matches : ContentView {
        
        public Matches() {
            // Builds the XAML-declared elements; they don't exist until this call runs.
            this.InitializeComponent();
        }
    }
}
