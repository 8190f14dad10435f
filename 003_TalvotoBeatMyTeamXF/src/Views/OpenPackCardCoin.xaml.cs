/*
 * A XAML-compiled StackLayout whose constructor only loads its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OpenPackCardCoin : Xamarin.Forms.StackLayout
    {
        public OpenPackCardCoin()
        {
			// Named XAML elements stay null until this runs.
			InitializeComponent();
        }
	}
}
