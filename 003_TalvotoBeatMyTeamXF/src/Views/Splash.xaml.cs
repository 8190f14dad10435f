/*
 * Splash overlay with two animation sequences: AnimateProgress sends loading messages and swaps
 * the splash element for the first child, while AnimateSplash fades in two lights, fades the whole
 * grid out and then detaches it from the main page.
 */
using System;
using System.Threading.Tasks;
using Talvoto.BeatMyTeam.XF.Events;
using Talvoto.BeatMyTeam.XF.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Splash : Grid
    {
        public Splash()
        {
            InitializeComponent();
            
            animation.Animation = Helpers.Translations.IsFileExists("bmt_logo_stars");
        }

        public async Task AnimateSplash()
        {
            // Not awaited, so the left fade runs alongside the following delay and the right fade.
            leftLight?.FadeTo(1, 1000, Easing.BounceOut);
            await Task.Delay(750);
            await rightLight.FadeTo(1, 1000, Easing.BounceIn);
            await Task.Delay(300);
            await this.FadeTo(0, 250, Easing.SinIn);
            
            // Assumes the current MainPage's content is a Grid holding this overlay, since both
            // casts are dereferenced without a null check.
            Device.BeginInvokeOnMainThread(() =>
            {
                ((Application.Current.MainPage as MainPage).Content as Grid).Children.Remove(this);
            });
        }

        public async Task AnimateProgress()
        {
            // Reports 10 to SplashLoading subscribers here and again after the reveal finishes.
            MessagingCenter.Send<object, int>(this, MessagingEvents.SplashLoading, 10);
            await Task.Delay(250);
            Children[0].IsVisible = true;
            await Task.Delay(250);
            splash?.FadeTo(0, 250);
            await Children[0].FadeTo(1, 500, Easing.CubicIn);
            splash.IsVisible = false;
            
            MessagingCenter.Send<object, int>(this, MessagingEvents.SplashLoading, 10);
        }
    }
}
