/*
 * Lays out a tutorial panel as a Grid whose five rows are added in code after the XAML loads: one
 * fixed top row, one star row, then three fixed rows.
 */
using Talvoto.BeatMyTeam.XF.Controls;
using Talvoto.BeatMyTeam.XF.Helpers;
using Talvoto.BeatMyTeam.Resources;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views.FTUE.TutorialComponents
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Tutorial7 : Grid
    {
        public Tutorial7()
        {
            InitializeComponent();

            // Add appends rows, so children's row indexes 0 to 4 follow this order.
            this.RowDefinitions.Add(new RowDefinition { Height = Converter.ToScreenWidth(12) });
            // This is the only star row, so it takes whatever height the fixed rows leave.
            this.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            this.RowDefinitions.Add(new RowDefinition { Height = Converter.ToScreenWidth(5) });
            this.RowDefinitions.Add(new RowDefinition { Height = Converter.ToScreenWidth(1) });
            this.RowDefinitions.Add(new RowDefinition { Height = Converter.ToScreenWidth(5) });
        }
    }
}
