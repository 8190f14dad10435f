/*
 * Builds a tutorial Grid from its XAML, then appends five rows in code, where one star row takes
 * the height the four fixed rows leave.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Talvoto.BeatMyTeam.XF.Helpers;

namespace Talvoto.BeatMyTeam.XF.Views.FTUE.TutorialComponents
{    
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class Tutorial6 : Grid
	{
		public Tutorial6 ()
		{
			InitializeComponent ();

            // These rows are appended after InitializeComponent, so they follow any rows the XAML
            // declares.
            RowDefinitions.Add(new RowDefinition { Height = Converter.ToScreenWidth(12) });
            RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            RowDefinitions.Add(new RowDefinition { Height = Converter.ToScreenWidth(05) });
            RowDefinitions.Add(new RowDefinition { Height = Converter.ToScreenWidth(01) });
            RowDefinitions.Add(new RowDefinition { Height = Converter.ToScreenWidth(05) });
        }
    }
}
