/*
 * On each size change, fixes the carousel at its current height and moves an oversized popup to
 * start one third down the grid.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views
{
    public partial class DeckTraining : Grid
    {
        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            carousel.HeightRequest = carousel.Height;

            // For a grid 600 high, the popup moves down 200 and asks for a height of 900.
            matchesPopup.TranslationY = this.Height - this.Height / 1.5;
            matchesPopup.HeightRequest = 1.5 * this.Height;
        }
    }
}
