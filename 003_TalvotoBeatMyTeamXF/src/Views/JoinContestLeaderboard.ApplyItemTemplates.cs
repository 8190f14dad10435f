/*
 * Builds the leaderboard view and gives both of its lists the same row template, a
 * ContestLeaderboardItem.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views
{
    public partial class JoinContestLeaderboard : ContentView
    {
        public JoinContestLeaderboard()
        {
            InitializeComponent();
            // Must follow InitializeComponent, which assigns the named list fields used here.
            ApplyItemTemplates();
        }

        private void ApplyItemTemplates()
        {
            // The factory creates a new row view for each item the list displays.
            contestLeaderboardList.ItemTemplate = new DataTemplate(() => new ContestLeaderboardItem());
            friendsLeaderboardList.ItemTemplate = new DataTemplate(() => new ContestLeaderboardItem());
        }
    }
}
