/*
 * Code-behind for a Xamarin.Forms content view whose layout comes from XAML compiled at build
 * time.
 */
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ChangeName : ContentView
	{
		public ChangeName()
		{
			// Builds the controls declared in the XAML into this view.
			InitializeComponent();
		}
	}
}
