/*
 * Builds a seven-row grid layout, mixing fixed absolute row heights with heights from
 * Converter.ToScreenWidth.
 */
using Talvoto.BeatMyTeam.XF.Helpers;

using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Views.FTUE.MainComponents
{
    public partial class FavoriteCompetition : Grid
    {
        public FavoriteCompetition()
        {
            // The XAML loads first, so any rows it declares come before these appended rows and
            // shift their indexes.
            this.InitializeComponent();

            RowDefinitions.Add(new RowDefinition { Height = Converter.ToScreenWidth(12) });
            // Rows two to four use fixed absolute heights, unlike the other rows, which
            // Converter.ToScreenWidth sizes.
            RowDefinitions.Add(new RowDefinition { Height = new GridLength(25, GridUnitType.Absolute) });
            RowDefinitions.Add(new RowDefinition { Height = new GridLength(32, GridUnitType.Absolute) });
            RowDefinitions.Add(new RowDefinition { Height = new GridLength(30, GridUnitType.Absolute) });
            RowDefinitions.Add(new RowDefinition { Height = Converter.ToScreenWidth(5) });
            RowDefinitions.Add(new RowDefinition { Height = Converter.ToScreenWidth(1) });
            RowDefinitions.Add(new RowDefinition { Height = Converter.ToScreenWidth(5) });
        }
    }
}
