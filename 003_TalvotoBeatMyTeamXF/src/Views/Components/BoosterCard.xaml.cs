/*
 * Grid-based view whose content is defined in its XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views.Components
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BoosterCard : Grid
    {
        public BoosterCard()
        {
            InitializeComponent();
        }
    }
}
