/*
 * Shows a formatted GP amount, then reveals the labels and bonus icon in timed waves that start
 * after construction.
 */
using Xamarin.Forms;
using System.Threading.Tasks;

namespace Talvoto.BeatMyTeam.XF.Views.Components.Inventory
{
    public partial class InventoryUpgradeAllGPs : ContentView
    {
        public InventoryUpgradeAllGPs(int leaderboardGp)
        {
            InitializeComponent();

            // Group separators depend on the current culture: 1234567 becomes "+1,234,567", and 0
            // becomes just "+" because "#" prints no digit for zero.
            labelGp.Text = $"+{leaderboardGp.ToString("###,###,###")}";

            // Queues the animation on the UI thread so the constructor returns without waiting for
            // it.
            Device.BeginInvokeOnMainThread(async () =>
            {
                await Animate();
            });
        }

        private async Task Animate()
        {
            await Task.Delay(250);
            // These animations are not awaited, so each group runs together and the 250 ms delays
            // stagger the groups.
            labelYouGot?.FadeTo(1, 350, Easing.CubicIn);
            labelYouGot?.TranslateTo(0, 0, 350, Easing.CubicIn);
            await Task.Delay(250);
            labelGp?.FadeTo(1, 350, Easing.CubicIn);
            labelGp?.ScaleTo(1, 350, Easing.CubicIn);
            labelLeaderboard?.FadeTo(1, 350, Easing.CubicIn);
            labelLeaderboard?.TranslateTo(0, 0, 350, Easing.CubicIn);
            labelPoints?.FadeTo(1, 350, Easing.CubicIn);
            labelPoints?.TranslateTo(0, 0, 350, Easing.CubicIn);
            await Task.Delay(250);
            iconBonus?.FadeTo(1, 350, Easing.CubicIn);
            iconBonus?.ScaleTo(1, 350, Easing.CubicIn);
            // Only this fade is awaited, so Animate completes when the close hint is fully shown.
            await labelTapToClose.FadeTo(1, 350, Easing.CubicIn);
        }
    }
}
