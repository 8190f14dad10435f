/*
 * Constructs the Shop grid, whose layout comes from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Shop : Grid
    {
        public Shop()
        {
            InitializeComponent();
        }
    }
}
