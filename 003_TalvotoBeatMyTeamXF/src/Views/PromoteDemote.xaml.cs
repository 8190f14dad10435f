using Talvoto.BeatMyTeam.XF.Helpers;
using Xamarin.Essentials;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PromoteDemote : Xamarin.Forms.ContentView
    {
    }
}
