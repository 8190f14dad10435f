/*
 * Shows a sequence of slides, held as children of the root Grid, by moving them sideways by
 * screen-scaled offsets. The constructor reveals the replay control after three seconds and marks
 * the first-run flag in settings. Tapping that control runs Replay, which moves every child to the
 * right and starts SetTimer. SetTimer advances one slide every sixteen seconds, and taps on the
 * slides advance at once. Both paths share Index and Timer.
 */
using Talvoto.BeatMyTeam.XF.Helpers;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views.Components.JoinContest
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FirstTrainingInfoModal : ContentView
    {
        public bool IsReplay = false;
        int Count;
        int Index = 0;
        int Timer = 0;
        int TimerLoop = 0;
        public FirstTrainingInfoModal()
        {
            InitializeComponent();

            // Count leaves out one child of the grid, so slide indexes run from 0 to Count - 1;
            // with four children, Count is 3.
            Count = (Content as Grid).Children.Count - 1;

            Device.BeginInvokeOnMainThread(async () =>
            {
                await Task.Delay(3000);

                pancakeReplay.TranslationX = 0;
                await pancakeReplay.FadeTo(1);
                pancakeReplay.IsEnabled = true;
                Helpers.Settings.UserInfo.FtueCompleted = true;
            });

            pancakeReplay.CornerRadius = new CornerRadius(0, ((double)2).ToScreenWidth(), 0, ((double)2).ToScreenWidth());
        }

        private async Task Replay()
        {
            IsReplay = true;
            Index = 0;

            await pancakeReplay.FadeTo(0);
            pancakeReplay.IsEnabled = false;

            // The TranslateTo calls are not awaited, so all children slide out together.
            foreach (var it in (Content as Grid).Children)
            {
                if (it == null)
                    continue;

                it.TranslateTo(((double)100).ToScreenWidth(), 0, 250, Easing.SinIn);
            }

            // A loop that is already running also stops, because SetTimer increments TimerLoop.
            IsReplay = false;
            await SetTimer();
        }

        async Task SetTimer()
        {
            // The loop exits after the last slide, when IsReplay is true or when a newer loop has
            // been started; Replay sets IsReplay back to false before calling SetTimer again.
            int loop = ++TimerLoop;
            while (!IsReplay && loop == TimerLoop)
            {
                await Task.Delay(1000);
                if (IsReplay || loop != TimerLoop)
                    break;
                Timer++;
                // Timer reaches 16 on the sixteenth one-second tick, so each slide stays about
                // sixteen seconds.
                if (Timer > 15)
                {
                    Timer = 0;
                    Index++;
                }

                // Past the last slide Index stays at Count - 1 and the loop ends.
                if(Index > Count - 1)
                {
                    Index = Count - 1;
                    break;
                }
  
                if (Index - 1 >= 0)
                    (Content as Grid)?.Children[Index - 1].TranslateTo(-((double)100).ToScreenWidth(), 0);

                (Content as Grid)?.Children[Index].TranslateTo(0, 0);
            }
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            var grid = Content as Grid;

            if (Index < Count && grid != null)
            {
                grid.Children[Index].TranslateTo(-((double)100).ToScreenWidth(), 0);
            }

            if (Index < Count - 1 && grid != null)
            {
                grid.Children[Index + 1].TranslateTo(0, 0);
            }

            // Resetting Timer gives the newly shown slide a full interval before the timed loop
            // advances it.
            Timer = 0;

            // The test uses Index before the increment. With Count 3, a tap at Index 3 shows the
            // replay control and leaves Index at 4.
            if (Index++ > Count - 1)
            {
                pancakeReplay.TranslationX = 0;
                pancakeReplay.FadeTo(1);
                pancakeReplay.IsEnabled = true;

            }
        }

        private void TapGestureRecognizer_Tapped_1(object sender, EventArgs e)
        {
            Device.BeginInvokeOnMainThread(async () =>
             {
                 await Replay();
             });
        }
    }
}
