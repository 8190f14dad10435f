/*
 * Leaderboard view that hands its confetti animation control to the bound view model's model, then
 * fades out and hides the confetti grid when that animation finishes.
 */
using Talvoto.BeatMyTeam.XF.ViewModels;
using Talvoto.BeatMyTeam.XF.Views.Components;
using Prism.Mvvm;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DivisionLeaderboard : ContentView
    {
        private DivisionLeaderboardViewModel BContext => BindingContext as DivisionLeaderboardViewModel;

        public DivisionLeaderboard()
        {
            InitializeComponent();
            confettiAnimation.OnFinish += ConfettiAnimation_OnFinish;
        }

        private async void ConfettiAnimation_OnFinish(object sender, EventArgs e)
        {
            await confettiGrid?.FadeTo(0);
            confettiGrid.IsVisible = false;
            // Detaching here makes the fade-and-hide run only on the first finish.
            confettiAnimation.OnFinish -= ConfettiAnimation_OnFinish;
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // Runs on each binding context change, so every new view model receives this view's
            // animation control.
            if (BindingContext != null)
                BContext.Model.ConfettiAnimation = confettiAnimation;
        }
    }
}
