/*
 * Code-behind for a reusable content view whose constructor builds its layout from compiled XAML
 * and adds no other behaviour.
 */
using Talvoto.BeatMyTeam.XF.Interfaces;
using Talvoto.BeatMyTeam.XF.Views;
using Prism.Navigation;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace Talvoto.BeatMyTeam.XF.Views.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ActiveTenGoalPackMission : ContentView
    {
        public ActiveTenGoalPackMission() => InitializeComponent();
    }
}
