/*
 * Code-behind for a XAML content view that adds no behaviour beyond loading its markup.
 */
using Talvoto.BeatMyTeam.XF.Models;
using Xamarin.Forms;
using Talvoto.BeatMyTeam.XF.ViewModels;
using Talvoto.BeatMyTeam.XF.Controls;
using Prism.Navigation;
using Xamarin.Forms.Xaml;
using Talvoto.BeatMyTeam.XF.Converters;

namespace Talvoto.BeatMyTeam.XF.Views.Components.Main
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NFTMission : ContentView
    {
        public NFTMission()
        {
            // Builds the controls declared in the compiled XAML, so it must run before any named
            // element is used.
            InitializeComponent();
        }
    }
}
