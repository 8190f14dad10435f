/*
 * Code-behind for a XAML content view, whose markup is compiled at build time; the constructor
 * only builds it.
 */
using Talvoto.BeatMyTeam.Services;
using Talvoto.BeatMyTeam.XF.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContestEvents : ContentView
    {
		public ContestEvents ()
		{
			// Loads the XAML-defined children; named elements stay null until this call runs.
			InitializeComponent ();
		}
    }
}
