/*
 * Code-behind for a XAML view compiled at build time, whose constructor only loads the markup.
 */
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GridJoin
    {
        public GridJoin()
        {
            InitializeComponent();
        }
    }
}
