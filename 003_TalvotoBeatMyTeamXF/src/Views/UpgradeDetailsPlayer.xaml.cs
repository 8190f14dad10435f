using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views
{
    /// <summary>
    /// Upgrade popup of an inventory player, opened from the player card or the player info. The
    /// person id arrives afterwards through SetUpgradePerson (UpgradeDetailsPlayerViewModel).
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UpgradeDetailsPlayer : ContentView
    {
        public UpgradeDetailsPlayer()
        {
            InitializeComponent();
        }
    }
}
