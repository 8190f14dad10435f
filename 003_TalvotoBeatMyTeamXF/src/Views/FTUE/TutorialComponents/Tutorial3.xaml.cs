/*
 * Builds a tutorial grid with five rows added in code: rows of 12, 5, 1 and 5 units sized through
 * Helpers.Converter.ToScreenWidth, plus a star row.
 */
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Views.FTUE.TutorialComponents
{
    public partial class Tutorial3 : Grid
    {
        public Tutorial3()
        {
            InitializeComponent();
            // These rows are appended after InitializeComponent, so any rows declared in XAML keep
            // the lower indexes.
            RowDefinitions.Add(new RowDefinition
            {
                Height = Helpers.Converter.ToScreenWidth(12),
            });
            // The star row takes whatever height the fixed rows leave.
            RowDefinitions.Add(new RowDefinition
            {
                Height = new GridLength(1, GridUnitType.Star),
            });
            RowDefinitions.Add(new RowDefinition
            {
                Height = Helpers.Converter.ToScreenWidth(5),
            });
            RowDefinitions.Add(new RowDefinition
            {
                Height = Helpers.Converter.ToScreenWidth(1),
            });
            RowDefinitions.Add(new RowDefinition
            {
                Height = Helpers.Converter.ToScreenWidth(5),
            });
        }
    }
}
