using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace Talvoto.BeatMyTeam.XF.Views.Components.DivisionLeaderboard
{
    [XamlFilePath("Views\\Components\\DivisionLeaderboard\\Leaderboard.xaml")]
    public partial class Leaderboard : ContentView
    {
    }
}
