/*
 * Animates a field between two views while showing status text. Show reveals showField, plays a
 * sound and starts SetStatusText, which pulses the extra label until Hide sets IsTrainingLoaded.
 * Hide then waits for SetStatusText to set IsLoaded, shows a random win chance, and switches to
 * hideField and plays it. These two flags are the only handshake between the phases, so Hide
 * returns only after Show has started the pulse loop. The hideField event handlers each detach
 * after their first run.
 */
using Talvoto.BeatMyTeam.XF.Helpers;
using Talvoto.BeatMyTeam.XF.Interfaces;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views.Shared
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Field : ContentView
    {
        public bool IsLoaded { get; private set; }
        public bool IsTrainingLoaded { get; private set; }

        public Field()
        {
            InitializeComponent();

            hideField.OnFinish += HideField_OnFinish;
            hideField.OnPlay += HideField_OnPlay;

            // Both fields scale to height/width times 0.665 when the width is 411, and times 0.625
            // otherwise; for example 640/360 ≈ 1.778 × 0.625 ≈ 1.111.
            if (Helpers.Settings.ScreenWidth == 411)
                showField.Scale = hideField.Scale = (double)Helpers.Settings.ScreenHeight / (double)Helpers.Settings.ScreenWidth - (double)Helpers.Settings.ScreenHeight / (double)Helpers.Settings.ScreenWidth * 0.335;
            else
                showField.Scale = hideField.Scale = (double)Helpers.Settings.ScreenHeight / (double)Helpers.Settings.ScreenWidth - (double)Helpers.Settings.ScreenHeight / (double)Helpers.Settings.ScreenWidth * 0.375;
        }

        async void HideField_OnPlay(object sender, EventArgs e)
        {
            await Task.Delay(1100);
            labelStatus?.FadeTo(0, 250);
            labelStatusExtra?.FadeTo(0, 250);
            // Unsubscribing here means the label fade runs only on the first play.
            hideField.OnPlay -= HideField_OnPlay;
        }

        public void Show()
        {
            showField.Opacity = 1;
            hideField.Opacity = 0;

            showField.IsPlaying = true;
            hideField.IsPlaying = false;

            DependencyService.Get<IAudio>().PlaySound(Sounds.Woosh);
            Device.BeginInvokeOnMainThread(async () => await SetStatusText());
        }
        public async Task Hide()
        {
            IsTrainingLoaded = true;
            // Polls until SetStatusText leaves its pulse loop, so the two routines do not animate
            // the labels at the same time.
            while (!IsLoaded)
            {
                await Task.Delay(50);
            }

            await labelStatus.FadeTo(0, 250);
            labelStatusExtra.Text = string.Empty;
            labelStatus.Text = Translations.Get("Chance to win") + ":";
            await labelStatus.FadeTo(1, 250);
            await Task.Delay(350);

            await labelStatusExtra.FadeTo(0, 250);
            // Next's upper bound is exclusive, so the shown chance ranges from 49 to 84.
            labelStatusExtra.Text = $" {new Random().Next(49, 85)}%";
            labelStatusExtra?.FadeTo(1, 250);
            await Task.Delay(2000);

            showField.Opacity = 0;
            hideField.Opacity = 1;

            hideField.IsPlaying = true;
            hideField.Play();
            showField.IsPlaying = false;

            await Task.Delay(300);
            DependencyService.Get<IAudio>().PlaySound(Sounds.Woosh);
            await Task.Delay(1250);
        }

        private async Task SetStatusText()
        {
            IsLoaded = false;
            await Task.Delay(500);
            labelStatus.Text = Translations.Get("Preparing Training");
            labelStatusExtra.Text = Translations.Get("...");
            await labelStatus.FadeTo(1, 250);
            await labelStatusExtra.FadeTo(1, 250);

            // The flag is checked only after each two-second pulse, so IsLoaded can be set up to
            // two seconds after Hide is called.
            while (!IsTrainingLoaded)
            {
                await labelStatusExtra.FadeTo(0, 1000, Easing.CubicIn);
                await labelStatusExtra.FadeTo(1, 1000, Easing.CubicOut);
            }

            IsLoaded = true;
        }

        private void HideField_OnFinish(object sender, EventArgs e)
        {
            showField.Opacity = 0;
            hideField.Opacity = 0;
            showField.IsPlaying = false;
            hideField.IsPlaying = false;
            // Detaching makes this reset run only once for each Field instance.
            hideField.OnFinish -= HideField_OnFinish;
        }
    }
}
