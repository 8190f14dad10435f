using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Views.Components.Main;

public partial class ClaimWinningsBoard : ContentView
{
}
