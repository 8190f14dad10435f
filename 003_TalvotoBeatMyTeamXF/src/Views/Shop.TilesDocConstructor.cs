/*
 * A Grid-based view whose layout comes from XAML compiled at build time.
 */
using Talvoto.BeatMyTeam.XF.Extensions;
using Talvoto.BeatMyTeam.XF.ViewModels;
using Prism.Ioc;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class Shop : Grid
	{
		public Shop()
		{
			// Builds the XAML-declared children; named elements stay null until this call.
			InitializeComponent();
		}
	}
}
