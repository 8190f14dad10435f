/*
 * Sets up a Grid whose XAML content is loaded first and whose eight rows are then added in code,
 * seven with heights from Helpers.Converter.ToScreenWidth and one sized to its content.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BoosterInfo : Grid
    {
        public BoosterInfo()
        {
            InitializeComponent();

            RowDefinitions.Add(new RowDefinition { Height = Helpers.Converter.ToScreenWidth(10d) });
            RowDefinitions.Add(new RowDefinition { Height = Helpers.Converter.ToScreenWidth(8d) });
            RowDefinitions.Add(new RowDefinition { Height = Helpers.Converter.ToScreenWidth(50d) });
            RowDefinitions.Add(new RowDefinition { Height = Helpers.Converter.ToScreenWidth(3d) });
            // The fifth row alone is Auto, so its height follows whatever child is placed in it
            // rather than a fixed converted value.
            RowDefinitions.Add(new RowDefinition { Height = new GridLength(1d, GridUnitType.Auto) });
            RowDefinitions.Add(new RowDefinition { Height = Helpers.Converter.ToScreenWidth(4d) });
            RowDefinitions.Add(new RowDefinition { Height = Helpers.Converter.ToScreenWidth(1d) });
            RowDefinitions.Add(new RowDefinition { Height = Helpers.Converter.ToScreenWidth(4d) });
        }
    }
}
