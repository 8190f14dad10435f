/*
 * Builds a tutorial panel as a five-row grid, where the second row stretches to fill the remaining
 * height and the other four take fixed heights from Converter.ToScreenWidth, then starts a timer.
 */
using System;
using Talvoto.BeatMyTeam.XF.Helpers;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Views.FTUE.TutorialComponents
{
    public partial class Tutorial10 : Grid
    {
        public Tutorial10()
        {
            InitializeComponent();
            // These rows are appended after InitializeComponent, so they come after any row
            // definitions the XAML declares.
            RowDefinitions.Add(new RowDefinition() { Height = Converter.ToScreenWidth(12) });
            RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });
            RowDefinitions.Add(new RowDefinition() { Height = Converter.ToScreenWidth(5) });
            RowDefinitions.Add(new RowDefinition() { Height = Converter.ToScreenWidth(1) });
            RowDefinitions.Add(new RowDefinition() { Height = Converter.ToScreenWidth(5) });
            StartFlowDirectionTimer();
        }
    }
}
