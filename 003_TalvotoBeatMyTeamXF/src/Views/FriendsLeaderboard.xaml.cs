/*
 * A Xamarin.Forms content view whose code-behind only loads its XAML-declared layout.
 */
using Talvoto.BeatMyTeam.API.DTOs;
using Talvoto.BeatMyTeam.Services;
using Talvoto.BeatMyTeam.Services.External;
using Talvoto.BeatMyTeam.Services.Utils;
using Talvoto.BeatMyTeam.XF.Managers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views
{
    public partial class FriendsLeaderboard : ContentView
    {
        public FriendsLeaderboard()
        {
            // Builds the controls declared in the paired XAML, so named elements are null until
            // this runs.
            InitializeComponent();
        }
    }
}
