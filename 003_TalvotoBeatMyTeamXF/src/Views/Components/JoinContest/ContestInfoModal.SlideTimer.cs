using Talvoto.BeatMyTeam.XF.Helpers;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Views.Components.JoinContest {
    public partial class ContestInfoModal : ContentView {
        /// <summary>
        /// Shows each slide for about seven seconds, then moves it off and the next one in. It
        /// returns early, without showing the replay button, once IsReplay is set or a newer
        /// loop has been started.
        /// </summary>
        private async Task SetTimer(){
            int loop = ++TimerLoop;
            var g = Content as Grid;
            if (g != null)
                g.Children[0].TranslateTo(0, 0, 250, Easing.SinIn);

            // The loop condition compares Index before incrementing it, so the last slide also
            // gets its full wait before the loop ends.
            do{
                Timer = 0;
                // Ten 700 ms ticks make the seven seconds. IsReplay is checked before each tick,
                // so a replay stops the wait within one tick.
                while (Timer != 10){
                    if (IsReplay || loop != TimerLoop)
                        return;

                    await Task.Delay(700);
                    Timer += 1;

                    if (Timer > 10){
                        pancakeReplay.TranslationX = 0;
                        await pancakeReplay.FadeTo(1, 250);
                        pancakeReplay.IsEnabled = true;
                        return;
                    }
                }

                if (Index < Count){
                    // The animations are not awaited, so the outgoing and incoming slides move at
                    // the same time.
                    if (g != null)
                        g.Children[Index].TranslateTo(-Converter.ToScreenWidth(100), 0, 250, Easing.SinIn);
                }

                if (Index < Count - 1){
                    if (g != null)
                        g.Children[Index+1].TranslateTo(0, 0, 250, Easing.SinIn);
                }
            } while (Index++ < Count - 1);

            pancakeReplay.TranslationX = 0;
            await pancakeReplay.FadeTo(1, 250);
            pancakeReplay.IsEnabled = true;
        }
    }
}
