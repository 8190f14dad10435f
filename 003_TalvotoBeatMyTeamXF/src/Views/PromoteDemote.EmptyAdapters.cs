using FFImageLoading.Transformations;
using Talvoto.BeatMyTeam.XF.Adapters;
using Talvoto.BeatMyTeam.XF.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PromoteDemote : ContentView
    {
    }
}
