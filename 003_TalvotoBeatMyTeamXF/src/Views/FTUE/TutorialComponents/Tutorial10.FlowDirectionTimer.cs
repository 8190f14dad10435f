/*
 * Flips the flow direction of the person and rarity shadow images every 80 milliseconds on a
 * repeating Xamarin.Forms timer.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views.FTUE.TutorialComponents
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Tutorial10 : Grid
    {
        private void StartFlowDirectionTimer()
        {
            Device.StartTimer(TimeSpan.FromMilliseconds(80), () =>
            {
                // Any value other than LeftToRight, including the MatchParent default, becomes
                // LeftToRight, so each tick alternates between the two.
                this.person.FlowDirection = this.person.FlowDirection switch
                {
                    FlowDirection.LeftToRight => FlowDirection.MatchParent,
                    _ => FlowDirection.LeftToRight
                };

                // Toggled in the same tick so both images stay in step.
                this.RarityShadowImage.FlowDirection = this.RarityShadowImage.FlowDirection switch
                {
                    FlowDirection.LeftToRight => FlowDirection.MatchParent,
                    _ => FlowDirection.LeftToRight
                };
                // Returning true keeps the timer firing, and nothing here stops it.
                return true;
            });
        }
    }
}
