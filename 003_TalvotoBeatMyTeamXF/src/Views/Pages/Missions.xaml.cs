/*
 * Code-behind for a Xamarin.Forms view whose layout comes from its paired XAML.
 */
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Views.Pages {
	public partial class Missions : ContentView {
		public Missions() {
			// Builds the XAML-defined children, so they exist only after this call.
			InitializeComponent();
		}
	}
}
