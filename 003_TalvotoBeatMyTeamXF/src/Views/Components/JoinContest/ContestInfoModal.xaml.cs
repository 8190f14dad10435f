/*
 * Steps through the child pages of the root Grid: each tap slides the current child left and the
 * next one into place, and once the pages run out a replay button fades in. Replay slides every
 * child back to the right, resets Index and starts SetTimer again. After a two-second delay, a
 * user with FtueCompleted gets the replay button at once instead of SetTimer.
 */
using System;
using System.Threading.Tasks;
using Talvoto.BeatMyTeam.XF.Helpers;
using Xamarin.Forms;
using Settings = Talvoto.BeatMyTeam.XF.Helpers.Settings;

namespace Talvoto.BeatMyTeam.XF.Views.Components.JoinContest
{
    public partial class ContestInfoModal : ContentView
    {
        public bool IsReplay;
 
        private int Count;
        private int Index;
        private int Timer;
        private int TimerLoop;

        public ContestInfoModal()
        {
            InitializeComponent();

            // Count leaves one Grid child out of the paging range.
            Count = (Content as Grid).Children.Count - 1;

            Device.BeginInvokeOnMainThread(async () =>
            {
                await Task.Delay(2000);

                // For these users SetTimer is not called; the replay button is shown and enabled
                // instead.
                if (Helpers.Settings.UserInfo.FtueCompleted)
                {
                    pancakeReplay.TranslationX = 0;
                    await pancakeReplay.FadeTo(1, 250);
                    pancakeReplay.IsEnabled = true;
                    return;
                }

                await SetTimer();
            });

            pancakeReplay.CornerRadius = new CornerRadius(0, Converter.ToScreenWidth(2), 0, Converter.ToScreenWidth(2));
        }

        private async Task Replay()
        {
            IsReplay = true;
            Index = 0;
            await pancakeReplay.FadeTo(0, 250);
            pancakeReplay.IsEnabled = false;

            foreach (var child in (Content as Grid).Children)
            {
                if (child == null)
                    continue;

                // Not awaited, so all children start moving together and IsReplay is cleared
                // before the slides finish.
                child.TranslateTo(Converter.ToScreenWidth(100), 0, 250, Easing.SinIn);
            }

            IsReplay = false;

            await SetTimer();
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            var rootLayout = Content as Grid;

            if (Index < Count && rootLayout != null)
            {
                rootLayout.Children[Index].TranslateTo(-Converter.ToScreenWidth(100), 0, 250, Easing.SinIn);
            }

            if (Index < Count - 1 && rootLayout != null)
            {
                rootLayout.Children[Index + 1].TranslateTo(0, 0, 250, Easing.SinIn);
            }

            // Sets the Timer field back to zero after each tap.
            Timer = 0;

            // Compares Index before the increment: with Count 3, taps at Index 0 to 2 move pages,
            // and the tap at Index 3 shows the replay button.
            if (Index++ > Count - 1)
            {
                pancakeReplay.TranslationX = 0;
                pancakeReplay.FadeTo(1, 250);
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
