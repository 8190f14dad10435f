/*
 * Plays an entrance animation once the view is built: two labels fade in while a frame scales up,
 * then a third label fades and slides into place, and finally the close button fades in.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views.Components.DivisionLeaderboard
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TopScorer : ContentView
    {
        public TopScorer()
        {
            InitializeComponent();
            // Queued on the main thread because a constructor cannot await.
            Device.BeginInvokeOnMainThread(async () =>
            {
                await AnimateTop();
            });
        }

        private async Task AnimateTop()
        {
            await Task.Delay(250);
            // The fades are not awaited, so both labels run alongside the frame's scale.
            if (this.topGrid.Children[0] is Label top1Label) top1Label.FadeTo(1, 250, Easing.CubicIn);
            if (this.topGrid.Children[1] is Label top2Label) top2Label.FadeTo(1, 250, Easing.CubicIn);
            await (this.topGrid.Children[2] as Frame).ScaleTo(1, 250, Easing.CubicOut);

            if (this.labelTheBest is Label theBestLabel) theBestLabel.FadeTo(1);
            // Awaiting the slide back to its layout position holds the close button until the
            // label has arrived.
            await this.labelTheBest.TranslateTo(0, 0);
            await this.closeButton.FadeTo(1);
        }
    }
}
