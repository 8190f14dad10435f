/*
 * A reusable view whose only work is building its layout from paired XAML markup.
 */
using Talvoto.BeatMyTeam.XF.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views.Components.NewContest
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NoMoreAvailableContest : ContentView
    {
        public NoMoreAvailableContest()
        {
            // Creates the elements declared in the XAML; they don't exist before this call.
            InitializeComponent();
        }
    }
}
