// The named elements that JoinContestLeaderboard's code-built InitializeComponent (JoinContestLeaderboard.cs)
// assigns and its handlers (JoinContestLeaderboard.xaml.cs) use, which a XAML build would have generated,
// and the two row-template loaders it hands to the contest and friends lists: both rows are a
// ContestLeaderboardItem.
using FFImageLoading.Forms;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Views
{
    public partial class JoinContestLeaderboard : ContentView
    {
        private Grid leaderboardGrid;
        private Grid leaderboardList;
        private Grid tabGrid;
        private Grid selectedTab1;
        private Grid selectedTab2;
        private CachedImage leaderboardArrow;
        private CachedImage divisonActiveTab;
        private CachedImage divisionDeActiveTab;
        private CachedImage friendsActiveTab;
        private CachedImage friendsDeActiveTab;
        private CachedImage friends_icon_active;
        private CachedImage friends_icon_inactive;
        private Label contestLabel;
        private Label friendsLabel;
        private CollectionView contestLeaderboardList;
        private CollectionView friendsLeaderboardList;

        private sealed class ContestLeaderboardItemTemplate
        {
            internal JoinContestLeaderboard root;

            internal object LoadDataTemplate() => new ContestLeaderboardItem();
        }

        private sealed class FriendsLeaderboardItemTemplate
        {
            internal JoinContestLeaderboard root;

            internal object LoadDataTemplate() => new ContestLeaderboardItem();
        }
    }
}
