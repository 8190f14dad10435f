/*
 * Code-behind for a reusable view template whose markup is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Talvoto.BeatMyTeam.XF.Extensions;

namespace Talvoto.BeatMyTeam.XF.Views.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ActiveDailyMission : ContentView
	{
		public ActiveDailyMission()
		{
			// Loads the paired XAML markup; without this call the view shows nothing.
			InitializeComponent();
		}
	}
}
