/*
 * Plays a timed slideshow over the content grid's children: after every ten 700 ms ticks, the
 * current slide moves out to the left and the next moves in, until none are left and the replay
 * control fades in. Index, Count, Timer and IsReplay are shared state, and setting IsReplay ends
 * the loop at its next tick.
 */
using Talvoto.BeatMyTeam.XF.Helpers;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views.Components.JoinContest
{
    public partial class FirstTrainingInfoModal : ContentView
    {
        async Task TutorialRun()
        {
            var grid = Content as Grid;
            // Not awaited, so the first slide moves in while the loop starts.
            grid?.Children[0].TranslateTo(0, 0, 250, Easing.SinIn);

            Timer = 0;

            while (true)
            {
                if (IsReplay)
                    break;

                await Task.Delay(700);
                Timer++;

                // A Timer already past 10 ends the run at once and shows replay.
                if (Timer > 10)
                {
                    pancakeReplay.TranslationX = 0;
                    await pancakeReplay.FadeTo(1, 250);
                    pancakeReplay.IsEnabled = true;
                    break;
                }

                // With Index 0 and Count 2, slide 0 leaves, slide 1 enters and Index becomes 1;
                // the next advance reaches 2 and shows replay.
                if (Timer == 10)
                {
                    if (Index < Count)
                        grid?.Children[Index].TranslateTo(-Converter.ToScreenWidth(100), 0, 250, Easing.SinIn);

                    if (Index < Count - 1)
                        grid?.Children[Index + 1].TranslateTo(0, 0, 250, Easing.SinIn);

                    Index++;

                    if (Index >= Count)
                    {
                        pancakeReplay.TranslationX = 0;
                        await pancakeReplay.FadeTo(1, 250);
                        pancakeReplay.IsEnabled = true;
                        break;
                    }

                    Timer = 0;
                }
            }
        }
    }
}
