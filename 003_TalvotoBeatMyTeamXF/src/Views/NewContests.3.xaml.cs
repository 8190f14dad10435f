using Xamarin.Forms.Xaml;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class NewContests : Grid
	{
	}
}
