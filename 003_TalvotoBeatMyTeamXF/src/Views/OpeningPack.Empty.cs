using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Views {
    public partial class OpeningPack : Grid {
    }
}
