/*
 * Code-behind for a StackLayout component whose markup is compiled ahead of time from XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views.Components.JoinContest
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JoinPerson : StackLayout
    {
        public JoinPerson()
        {
            // Builds the child views declared in the paired XAML; skipping this leaves the layout
            // empty.
            InitializeComponent();
        }
    }
}
