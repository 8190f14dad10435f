/*
 * Builds a Grid of five rows in code: four fixed-height rows sized through Converter.ToScreenWidth
 * around one star row that takes the remaining height.
 */
using Talvoto.BeatMyTeam.XF.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CoinInfo : Grid
    {
        public CoinInfo()
        {
            // Rows are added after the XAML loads, so they come after any rows the markup itself
            // declares.
            InitializeComponent();

            RowDefinitions.Add(new RowDefinition { Height = Converter.ToScreenWidth(10) });
            // The only proportional row, so it takes all height left over by the four fixed rows.
            RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            RowDefinitions.Add(new RowDefinition { Height = Converter.ToScreenWidth(4) });
            RowDefinitions.Add(new RowDefinition { Height = Converter.ToScreenWidth(1) });
            RowDefinitions.Add(new RowDefinition { Height = Converter.ToScreenWidth(4) });
        }
    }
}
