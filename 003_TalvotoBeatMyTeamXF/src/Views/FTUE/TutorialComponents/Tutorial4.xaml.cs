/*
 * Builds a tutorial-step grid whose five rows are added in code after the XAML content loads, with
 * one star row taking the leftover height between fixed rows sized through
 * Converter.ToScreenWidth.
 */
using System;
using Talvoto.BeatMyTeam.XF.Helpers;
using Talvoto.BeatMyTeam.XF.Views.FTUE;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views.FTUE.TutorialComponents
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Tutorial4 : Grid
    {
        public Tutorial4()
        {
            InitializeComponent();
            // Rows are appended in order, so Grid.Row indices 0 to 4 follow this sequence; only
            // row 1 stretches.
            RowDefinitions.Add(new RowDefinition { Height = Converter.ToScreenWidth(12) });
            RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            RowDefinitions.Add(new RowDefinition { Height = Converter.ToScreenWidth(5) });
            RowDefinitions.Add(new RowDefinition { Height = Converter.ToScreenWidth(1) });
            RowDefinitions.Add(new RowDefinition { Height = Converter.ToScreenWidth(5) });
        }
    }
}
