/*
 * A Grid whose child elements are declared in XAML that is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Talvoto.BeatMyTeam.XF.Extensions;

namespace Talvoto.BeatMyTeam.XF.Views.Templates.NFTBanner {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NFTGivenOut : Grid {
    	public NFTGivenOut() {
			// Without this call the grid would have no children.
			InitializeComponent ();
		}
    }
}
