/*
 * Code-behind for a XAML content view; its constructor only builds the elements declared in the
 * markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views
{
	public partial class LeaderboardProfile : ContentView
	{
		public LeaderboardProfile ()
		{
			InitializeComponent ();
		}
	}
}
