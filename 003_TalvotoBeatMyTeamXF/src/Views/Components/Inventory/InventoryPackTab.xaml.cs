/*
 * Sets up a grid with four fixed rows, sized from values passed to Converter.ToScreenWidth,
 * followed by one row that fills the remaining height.
 */
using Talvoto.BeatMyTeam.XF.Helpers;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Views.Components.Inventory
{
    public partial class InventoryPackTab : Grid
    {
        public InventoryPackTab()
        {
            InitializeComponent();
            // These rows are appended after InitializeComponent, so any rows declared in the XAML
            // come before them.
            RowDefinitions.Add(new RowDefinition() { Height = Converter.ToScreenWidth(16) });
            RowDefinitions.Add(new RowDefinition() { Height = Converter.ToScreenWidth(19) });
            RowDefinitions.Add(new RowDefinition() { Height = Converter.ToScreenWidth(5) });
            RowDefinitions.Add(new RowDefinition() { Height = Converter.ToScreenWidth(2) });
            // A single 1* row takes all height left after the fixed rows.
            RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });
        }
    }
}
