/*
 * Builds the first tutorial panel as a grid with five rows: a fixed top band, a stretching middle
 * row, and three fixed bands below it.
 */
using Talvoto.BeatMyTeam.XF.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views.FTUE.TutorialComponents
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Tutorial1 : Grid
    {
        public Tutorial1()
        {
            // Runs before the rows are added, so these five rows are appended after any rows the
            // XAML declares.
            InitializeComponent();

            RowDefinitions.Add(new RowDefinition { Height = Converter.ToScreenWidth(12) });
            // The star height gives this row whatever space is left after the four fixed rows are
            // sized.
            RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            RowDefinitions.Add(new RowDefinition { Height = Converter.ToScreenWidth(5) });
            RowDefinitions.Add(new RowDefinition { Height = Converter.ToScreenWidth(1) });
            RowDefinitions.Add(new RowDefinition { Height = Converter.ToScreenWidth(5) });
        }
    }
}
