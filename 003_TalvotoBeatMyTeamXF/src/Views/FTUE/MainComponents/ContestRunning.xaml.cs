/*
 * Builds a grid after its XAML loads, adding four rows: three sized through
 * Converter.ToScreenWidth and a star row between them.
 */
using Talvoto.BeatMyTeam.XF.Helpers;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views.FTUE.MainComponents
{
	public partial class ContestRunning : Grid
	{
		public ContestRunning()
		{
			InitializeComponent();
			RowDefinitions.Add(new RowDefinition { Height=Converter.ToScreenWidth(12) });
			// Star row fills whatever height the three fixed rows leave.
			RowDefinitions.Add(new RowDefinition { Height=new GridLength(1, GridUnitType.Star)});
			RowDefinitions.Add(new RowDefinition { Height = Converter.ToScreenWidth(9) });
			RowDefinitions.Add(new RowDefinition { Height = Converter.ToScreenWidth(1) }); 
		}
	}
}
