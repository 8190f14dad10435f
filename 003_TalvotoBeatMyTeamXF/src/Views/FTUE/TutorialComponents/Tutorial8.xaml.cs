/*
 * Builds a tutorial Grid with five rows: fixed bands sized through Helpers.Converter.ToScreenWidth
 * around a single star row that takes the remaining height.
 */
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Views.FTUE.TutorialComponents
{
	public partial class Tutorial8 : Grid
	{
		public Tutorial8()
		{
			InitializeComponent();

			// These rows are appended after InitializeComponent, so they follow any rows declared
			// in the XAML.
			RowDefinitions.Add(new RowDefinition { Height = Helpers.Converter.ToScreenWidth(12) });
			RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
			RowDefinitions.Add(new RowDefinition { Height = Helpers.Converter.ToScreenWidth(5) });

			RowDefinitions.Add(new RowDefinition { Height = Helpers.Converter.ToScreenWidth(1) });

			RowDefinitions.Add(new RowDefinition { Height = Helpers.Converter.ToScreenWidth(5) });
		}
	}
}
