/*
 * Plays a staged entrance animation once the view is built: the constructor queues AnimateTop on
 * the main thread, which reveals the top-three grid in three groups, then slides in the heading
 * and list, and finally fades in the close button.
 */
using System;
using System.Threading.Tasks;
using Talvoto.BeatMyTeam.XF.Helpers;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Views.Components.DivisionLeaderboard
{
    public partial class HallofFame : ContentView
    {
        public HallofFame()
        {
            InitializeComponent();
            // Queued rather than awaited, since a constructor cannot be async; the named elements
            // already exist after InitializeComponent.
            Device.BeginInvokeOnMainThread(async () =>
            {
                await AnimateTop();
            });
        }

        private async Task AnimateTop()
        {
            await Task.Delay(250);
            (top3Grid.Children[0] as Label)?.FadeTo(1, 250, Easing.CubicIn);
            (top3Grid.Children[1] as Label)?.FadeTo(1, 250, Easing.CubicIn);
            // The label fades are not awaited, so they run alongside this scale, which gates the
            // next group.
            await (top3Grid.Children[2] as Frame).ScaleTo(1, 250, Easing.CubicOut);
            (top3Grid.Children[3] as Label)?.FadeTo(1, 250, Easing.CubicIn);
            (top3Grid.Children[4] as Label)?.FadeTo(1, 250, Easing.CubicIn);
            await (top3Grid.Children[5] as Frame)?.ScaleTo(1, 250, Easing.CubicOut);
            (top3Grid.Children[6] as Label)?.FadeTo(1, 250, Easing.CubicIn);
            (top3Grid.Children[7] as Label)?.FadeTo(1, 250, Easing.CubicIn);
            await (top3Grid.Children[8] as Frame).ScaleTo(1, 250, Easing.CubicOut);

            labelTheBest?.FadeTo(1);
            // Fades in while moving up by Converter.ToScreenWidth(-3).
            await labelTheBest.TranslateTo(0, Converter.ToScreenWidth(-3), 250);

            listContent?.FadeTo(1);
            await listContent.TranslateTo(0, Converter.ToScreenWidth(-3), 250);

            await closeButton.FadeTo(1);
        }
    }
}
