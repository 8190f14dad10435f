/*
 * Defines a Grid whose partial XAML is parsed at runtime because compilation is set to Skip.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views.FTUE.TutorialComponents
{
    [XamlCompilation(XamlCompilationOptions.Skip)]
    public partial class Tutorial3: Grid
    {
        public Tutorial3()
        {
            // Without this call none of the XAML-declared content is added to the Grid.
            InitializeComponent();
        }
    }
}
