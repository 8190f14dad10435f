/*
 * Loads the XAML, then gives the grid five rows from top to bottom: a Converter.ToScreenWidth row,
 * fixed rows of 65 and 35 units, then two more Converter.ToScreenWidth rows.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Talvoto.BeatMyTeam.XF.Helpers;

namespace Talvoto.BeatMyTeam.XF.Views.FTUE.MainComponents
{
    public partial class StarterPack : Grid
    {
        public StarterPack ()
		{
			InitializeComponent ();
            // Rows are appended in order, so this becomes row 0, and children's Grid.Row values
            // index into this sequence.
            RowDefinitions.Add(new RowDefinition { Height = Converter.ToScreenWidth(12) });
            RowDefinitions.Add(new RowDefinition { Height = new GridLength(65, GridUnitType.Absolute) });
            RowDefinitions.Add(new RowDefinition { Height = new GridLength(35, GridUnitType.Absolute) });
            RowDefinitions.Add(new RowDefinition { Height = Converter.ToScreenWidth(9) });
            RowDefinitions.Add(new RowDefinition { Height = Converter.ToScreenWidth(1) });
        }
    }
}
