/*
 * Code-behind for a StackLayout whose child views are defined in compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views.Components.JoinContest
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JoinBooster : StackLayout
    {
        public JoinBooster()
        {
            // Builds the child views declared in the XAML.
            InitializeComponent();
        }
    }
}
