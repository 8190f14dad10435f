/*
 * Placeholder view whose header shows one of two translated messages, chosen by the constructor
 * flag.
 */
using Talvoto.BeatMyTeam.XF.Helpers;

namespace Talvoto.BeatMyTeam.XF.Views.Components.Deck
{
    public partial class NoAddedTeam : Xamarin.Forms.ContentView
    {
        public NoAddedTeam(bool IsFirst)
        {

            InitializeComponent();
            // labelHeader exists only after InitializeComponent, so this must follow it.
            labelHeader.Text = IsFirst ? Translations.Get("NO PLAYERS ADDED") : Translations.Get("YOU MADE NO CHANGES");
        }
    }
}
