/*
 * Reusable Xamarin.Forms content view whose constructor builds its XAML-declared layout.
 */
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Views.Templates.Leaderboard
{
	public partial class LeaderboardTemplate : ContentView
	{
		public LeaderboardTemplate()
		{
			// Must run first, before any named XAML elements are accessed.
			this.InitializeComponent();
		}
	}
}
