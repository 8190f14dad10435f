/*
 * Builds a grid with five rows added in code after the XAML loads, where one star-sized row fills
 * the height left between fixed rows sized through Converter.ToScreenWidth.
 */
using Talvoto.BeatMyTeam.XF.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DiamondInfo: Grid
	{
		public DiamondInfo()
		{
			InitializeComponent();

            // Rows get indices 0 to 4 in call order, so reordering these calls moves content
            // between rows.
            RowDefinitions.Add(new RowDefinition { Height = Converter.ToScreenWidth(10) });
            // Takes whatever height remains after the four fixed rows.
            RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            RowDefinitions.Add(new RowDefinition { Height = Converter.ToScreenWidth(4) });
            RowDefinitions.Add(new RowDefinition { Height = Converter.ToScreenWidth(1) });
            RowDefinitions.Add(new RowDefinition { Height = Converter.ToScreenWidth(4) });
        }
	}
}
