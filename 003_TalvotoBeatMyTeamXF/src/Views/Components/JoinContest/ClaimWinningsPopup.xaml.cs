/*
 * A Grid-based view whose content is declared in its paired XAML, which is compiled at build time
 * instead of being parsed at runtime.
 */
using Talvoto.BeatMyTeam.XF.BindingModels;
using Talvoto.BeatMyTeam.XF.Extensions;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views.Components.JoinContest
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ClaimWinningsPopup : Grid
    {
        public ClaimWinningsPopup()
        {
            // Builds the XAML-declared children; named elements from the XAML are null until this
            // call runs.
            InitializeComponent();
        }
    }
}
