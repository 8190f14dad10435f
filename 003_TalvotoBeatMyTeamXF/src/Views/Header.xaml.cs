/*
 * Loads the header grid from XAML, then subscribes its HeaderViewModel binding context.
 */
using Talvoto.BeatMyTeam.XF.ViewModels;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Views
{
    public partial class Header : Grid
    {
        public Header()
        {
            // Runs before the BindingContext is read and cast below.
            InitializeComponent();
            (BindingContext as HeaderViewModel).Subscribe();
        }
    }
}
