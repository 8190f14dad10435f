/*
 * Plays an entrance animation for the claim-winnings view when a SetClaimWinningItems message
 * arrives, then accepts a single tap that plays a sound, slides the scroll view out and broadcasts
 * ClaimWinningsEnded. The isReady flag links the two steps: taps are ignored until the entrance
 * finishes. Exceptions in each step are sent to telemetry instead of propagating.
 */
using Talvoto.BeatMyTeam.XF.Events;
using Talvoto.BeatMyTeam.XF.Helpers;
using Talvoto.BeatMyTeam.XF.Interfaces;
using Talvoto.BeatMyTeam.XF.Services;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ClaimWinnings : ContentView
    {
        /// <summary>
        /// False until SetItems completes; the tap handler clears it again, so only one tap sends
        /// the end message.
        /// </summary>
        bool isReady;

        readonly ITelemetryService telemetryService = Prism.PrismApplicationBase.Current.Container.Resolve(typeof(ITelemetryService)) as ITelemetryService;

        public ClaimWinnings()
        {
            try
            {
                InitializeComponent();
                // Animations touch UI elements, so the handler is marshaled to the main thread.
                MessagingCenter.Subscribe<object>(this, MessagingEvents.SetClaimWinningItems, s => Device.BeginInvokeOnMainThread(async () => await SetItems()));
            }
            catch (Exception ex)
            {
                telemetryService.TrackException(ex);
            }
        }

        async Task SetItems()
        {
            // Unsubscribing first makes the entrance run once even if the message is sent again.
            MessagingCenter.Unsubscribe<object>(this, MessagingEvents.SetClaimWinningItems);
            try
            {
                await stackHeader.FadeTo(1, 350, Easing.CubicOut);
                // Not awaited, so these fades run alongside the translate below.
                labelYouGot?.FadeTo(1, 350, Easing.CubicOut);
                scrollView?.FadeTo(1, 350, Easing.CubicOut);
                await scrollView.TranslateTo(0, 0, 350, Easing.CubicOut);
                await gridReward.ScaleTo(1, 250, Easing.CubicIn);
                await buttonDone.ScaleTo(1, 250, Easing.CubicIn);
            }
            catch (Exception ex)
            {
                telemetryService.TrackException(ex);
            }
            // Set after the catch, so taps still work if an animation throws.
            isReady = true;
        }

        void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            if (isReady)
            {
                // handle the tap
                isReady = false;
                try
                {
                    DependencyService.Get<IAudio>().PlaySound(Sounds.CardOut);
                    scrollView?.FadeTo(0, 350, Easing.CubicOut);
                    // Not awaited; the end message is sent while the exit animation is still
                    // running.
                    scrollView.TranslateTo(0, Converter.ToScreenWidth(-5), 350, Easing.CubicOut);
                    MessagingCenter.Send<object>(this, MessagingEvents.ClaimWinningsEnded);
                }
                catch (Exception ex)
                {
                    telemetryService.TrackException(ex);
                } 
            }
        }
    }
}
