using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FFImageLoading;
using Talvoto.BeatMyTeam.Resources;
using Talvoto.BeatMyTeam.XF.BindingModels;
using Talvoto.BeatMyTeam.XF.Enums;
using Talvoto.BeatMyTeam.XF.ViewModels;
using Xamarin.Essentials;

namespace Talvoto.BeatMyTeam.XF.Views.Components.Deck
{
    public partial class DeckPersonTab : Grid
    {
    }
}
