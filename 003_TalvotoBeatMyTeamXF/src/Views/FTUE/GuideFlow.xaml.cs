/*
 * A content view whose constructor only loads its XAML-declared layout.
 */
using Talvoto.BeatMyTeam.XF.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views.FTUE
{
    public partial class GuideFlow : ContentView
    {
        public GuideFlow()
        {
            // Creates the XAML-defined children; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
