/*
 * Shows the confetti overlay and plays the coin animation each time the animation view becomes
 * enabled, then stops playback and hides the overlay when it finishes. The finish handler is
 * attached in the constructor and detached in Dispose.
 */
using Lottie.Forms;
using System;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DailyMissions : ContentView, IDisposable
    {
        public DailyMissions()
        {
            InitializeComponent();
            coinAnim.OnFinish += CoinAnim_OnFinish;
        }

        private void CoinAnim_OnFinish(object sender, EventArgs e)
        {
            // Clears the playing flag so that the next enable can start playback again.
            coinAnim.IsPlaying = false;
            confettiGrid.IsVisible = false;
        }

        private void coinAnim_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a change of IsEnabled to true starts playback; disabling leaves any running
            // animation as it is.
            if (e.PropertyName == "IsEnabled")
            {
                if (coinAnim.IsEnabled)
                {
                    confettiGrid.IsVisible = true;
                    coinAnim.IsPlaying = true;
                    coinAnim.Play();
                }
            }
        }

        public void Dispose()
        {
            coinAnim.OnFinish -= CoinAnim_OnFinish;
        }
    }
}
