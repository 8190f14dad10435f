/*
 * Shows a training-start status view. Start cycles two translated messages for 1.25 s each, then a
 * wait text, on the UI thread. Stop sets IsStarted, which ends that sequence at its next check,
 * then plays an animated 3-2-1 countdown and fades out the whole view.
 */
using Talvoto.BeatMyTeam.XF.Helpers;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views.Shared
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StartTraining : ContentView
    {
        public StartTraining()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Set only by Stop. Start checks it after each delay.
        /// </summary>
        public bool IsStarted { get; private set; }

        public void Start()
        {
            // Start returns at once and does not wait for this sequence to finish.
            Device.BeginInvokeOnMainThread(async () =>
            {
                labelStatus.Text = Translations.Get("Start_Training_Info_1");
                labelStatus.IsVisible = true;
                await Task.Delay(1250);
                labelStatus.IsVisible = false;
                // This check comes after the label is hidden, so a Stop during the delay leaves no
                // message showing.
                if (IsStarted) return;

                labelStatus.Text = Translations.Get("Start_Training_Info_2");
                labelStatus.IsVisible = true;
                await Task.Delay(1250);
                labelStatus.IsVisible = false;
                if (IsStarted) return;

                labelStatus.Text = Translations.Get("Please wait") + "...";
                labelStatus.IsVisible = true;
            });
        }

        public async Task Stop()
        {
            IsStarted = true;

            labelStatus.IsVisible = false;

            //3
            labelStatusExtra.Text = "3";
            // The fade is not awaited, so it runs alongside the scale. Each digit takes about 600
            // ms (350 + 250).
            labelStatusExtra?.FadeTo(1, 250);
            await labelStatusExtra.ScaleTo(1, 350);
            labelStatusExtra?.ScaleTo(0, 250);
            await labelStatusExtra.FadeTo(0, 250);

            //2
            labelStatusExtra.Text = "2";
            labelStatusExtra?.FadeTo(1, 250);
            await labelStatusExtra?.ScaleTo(1, 350);
            labelStatusExtra?.FadeTo(0, 250);
            await labelStatusExtra.ScaleTo(0, 250);

            //1
            labelStatusExtra.Text = "1";
            labelStatusExtra?.FadeTo(1, 250);
            await labelStatusExtra.ScaleTo(1, 350);
            labelStatusExtra?.FadeTo(0, 250);

            // This fade is not awaited, so it runs together with the fade of the whole view.
            labelStatus.FadeTo(0, 250);
            await this.FadeTo(0, 250);
        }
    }
}
