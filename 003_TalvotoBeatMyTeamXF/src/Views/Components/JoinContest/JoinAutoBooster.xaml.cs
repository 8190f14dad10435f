/*
 * Code-behind for a StackLayout component whose constructor builds its XAML-declared content.
 */
using FFImageLoading.Forms;
using Talvoto.BeatMyTeam.XF.Extensions;
using Prism.Ioc;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Talvoto.BeatMyTeam.XF.Views.Components.JoinContest
{
    public partial class JoinAutoBooster : StackLayout
    {
        public JoinAutoBooster()
        {
            // Named XAML elements stay null until this call creates them.
            InitializeComponent();
        }
    }
}
