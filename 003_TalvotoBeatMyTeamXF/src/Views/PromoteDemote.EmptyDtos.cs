using Prism.Navigation;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Talvoto.BeatMyTeam.API.DTOs;

using Talvoto.BeatMyTeam.Resources;

namespace Talvoto.BeatMyTeam.XF.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PromoteDemote : ContentView
    { }
}
