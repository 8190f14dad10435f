/*
 * A Grid-based view whose layout is defined in XAML and compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Match : Grid
    {
        /// <summary>
        /// Creates the children declared in the XAML layout.
        /// </summary>
        public Match() => InitializeComponent();
    }
}
