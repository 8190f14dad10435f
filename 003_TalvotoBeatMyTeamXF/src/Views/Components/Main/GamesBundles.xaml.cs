/*
 * Xamarin.Forms view whose layout comes from its XAML markup, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views.Components.Main {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class GamesBundles : ContentView {
		public GamesBundles () {
			// Builds the XAML-declared content; named elements are null until this runs.
			InitializeComponent ();
		}
	}
}
