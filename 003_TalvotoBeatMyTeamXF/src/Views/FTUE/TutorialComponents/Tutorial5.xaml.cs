/*
 * Lays out a tutorial page as a Grid, appending five rows after the XAML loads: one flexible row
 * set among four rows sized through Converter.ToScreenWidth.
 */
using Talvoto.BeatMyTeam.XF.Helpers;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views.FTUE.TutorialComponents
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Tutorial5 : Grid
    {
        public Tutorial5()
        {
            InitializeComponent();
            RowDefinitions.Add(new RowDefinition { Height = Converter.ToScreenWidth(12) });
            // This star row takes whatever height the four converted rows leave, so its content
            // stretches or shrinks with the screen.
            RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            RowDefinitions.Add(new RowDefinition { Height = Converter.ToScreenWidth(5) });
            RowDefinitions.Add(new RowDefinition { Height = Converter.ToScreenWidth(1) });
            RowDefinitions.Add(new RowDefinition { Height = Converter.ToScreenWidth(5) });
        }
    }
}
