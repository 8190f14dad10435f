/*
 * Xamarin.Forms content view whose layout comes from generated XAML code.
 */
namespace Talvoto.BeatMyTeam.XF.Views.Popups {
    using Xamarin.Forms;
    
    
    public partial class ExitPopup : ContentView {
        
        public ExitPopup() {
            // Builds the XAML-declared elements; named children are null until then.
            this.InitializeComponent();
        }
    }
}
