/*
 * Drives a collapsible leaderboard panel with two lists, contest and friends, that slide sideways
 * inside leaderboardList. Tapping the header animates the panel open or shut, and
 * IsLeaderboardCollapsed records the outcome. The two tab handlers switch lists by sliding them
 * and resizing the panel. All three handlers commit their animation under the handle "CL" on this
 * view, so starting one replaces any that is still running.
 */
using System.Collections.ObjectModel;
using Talvoto.BeatMyTeam.XF.BindingModels;
using Talvoto.BeatMyTeam.XF.Helpers;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Views
{
    public partial class JoinContestLeaderboard : ContentView
    {
        public JoinContestLeaderboard()
        {
            InitializeComponent();
            // The grid is shown or hidden by the converter's reading of CombinationStatus, so no
            // code here toggles its visibility.
            leaderboardGrid.SetBinding(IsVisibleProperty, new Binding("Model.ContestBindingModel.CombinationStatus", converter: new Converters.CombinationIsStartedEndedConverter()));
        }
        /// <summary>
        /// Starts false, so the first header tap collapses the panel.
        /// </summary>
        public bool IsLeaderboardCollapsed { get; private set; }
        private async void TapGestureRecognizer_Tapped_2(object sender, System.EventArgs e)
        {
            // The Settings flag blocks re-entry while an animation runs, so rapid taps cannot flip
            // the state twice.
            if (Helpers.Settings.IsLeaderBoardCollapsing)
            {
                return;
            }
            Helpers.Settings.IsLeaderBoardCollapsing = true;

            double height = 0;
            // The collapse height depends on the visible list, picked by position; only the contest
            // list slid exactly into place counts as active, otherwise the friends list is
            // measured.
            if (contestLeaderboardList.TranslationX == 0)
            {
                // Each row counts as ToScreenWidth(10), and the tab header as ToScreenWidth(18)
                // only when tabGrid is visible. For example, 5 rows with tabs gives
                // 5×ToScreenWidth(10)+ToScreenWidth(18). ItemsSource must be an
                // ObservableCollection<ContestLeaderboardBindingModel>, or the cast yields null
                // and Count throws.
                height = (contestLeaderboardList.ItemsSource as ObservableCollection<ContestLeaderboardBindingModel>).Count * Converter.ToScreenWidth(10) + (tabGrid.IsVisible ? Converter.ToScreenWidth(18) : 0);
            }
            else
            {
                // The friends branch always adds the tab height, since the friends list is
                // reachable only through the tabs.
                height = (friendsLeaderboardList.ItemsSource as ObservableCollection<ContestLeaderboardBindingModel>).Count * Converter.ToScreenWidth(10) + Converter.ToScreenWidth(18);
            }

            if (IsLeaderboardCollapsed)
            {
                // Expanding grows the height over the first 75% of the run, then fades the rows in
                // during the last 25%, so the rows appear only once there is room for them.
                Animation animation1 = new Animation();
                animation1.Add(.75, 1, new Animation(v => leaderboardList.Opacity = v, 0, 1));
                animation1.Add(0, 1, new Animation(v => leaderboardArrow.Rotation = v, 180, 0));
                animation1.Add(0, .75, new Animation(v => leaderboardList.HeightRequest = v, 0, height));
                animation1.Commit(this, "CL", 16, 500, Easing.CubicIn);
                IsLeaderboardCollapsed = false;
            }
            else
            {
                // Collapsing mirrors the expand order: fade out first, then shrink from the
                // current rendered Height to zero.
                Animation animation1 = new Animation();
                animation1.Add(0, .25, new Animation(v => leaderboardList.Opacity = v, 1, 0));
                animation1.Add(0, 1, new Animation(v => leaderboardArrow.Rotation = v, 0, 180));
                animation1.Add(0.25, .75, new Animation(v => leaderboardList.HeightRequest = v, leaderboardList.Height, 0));
                animation1.Commit(this, "CL", 16, 500, Easing.CubicIn);
                IsLeaderboardCollapsed = true;
            }
            // The 500 ms wait matches the animation length given to Commit, so the guard clears
            // only after the run ends.
            await System.Threading.Tasks.Task.Delay(500);
            Helpers.Settings.IsLeaderBoardCollapsing = false;
        }

        private void ContestLeaderboard_Tapped(object sender, System.EventArgs e)
        {
            contestLabel.TextColor = Color.FromHex("AFFA3B");
            friendsLabel.TextColor = Color.FromHex("1e2046");

            var leaderboardItems = contestLeaderboardList.ItemsSource as ObservableCollection<ContestLeaderboardBindingModel>;
            Animation animation1 = new Animation();
            animation1.Add(0, 1, new Animation(v => divisonActiveTab.Opacity = v, divisonActiveTab.Opacity, 1));
            animation1.Add(0, 1, new Animation(v => divisionDeActiveTab.Opacity = v, divisionDeActiveTab.Opacity, 0));
            animation1.Add(0, 1, new Animation(v => friendsActiveTab.Opacity = v, friendsActiveTab.Opacity, 0));
            animation1.Add(0, 1, new Animation(v => friendsDeActiveTab.Opacity = v, friendsDeActiveTab.Opacity, 1));
            animation1.Add(0, 1, new Animation(v => friends_icon_active.Opacity = v, friends_icon_active.Opacity, 0));
            animation1.Add(0, 1, new Animation(v => friends_icon_inactive.Opacity = v, friends_icon_inactive.Opacity, 1));

            // Moving the contest list to TranslationX 0 is what the collapse handler reads as
            // "contest tab active".
            animation1.Add(0, 1, new Animation(v => contestLeaderboardList.TranslationX = v, contestLeaderboardList.TranslationX, 0));
            // The friends list parks ToScreenWidth(96) to the right, out of view.
            animation1.Add(0, 1, new Animation(v => friendsLeaderboardList.TranslationX = v, friendsLeaderboardList.TranslationX, Converter.ToScreenWidth(96)));
            // The new height uses tabGrid's measured Height, not the fixed ToScreenWidth(18) used
            // by the collapse handler.
            animation1.Add(0.25, .75, new Animation(v => leaderboardList.HeightRequest = v, leaderboardList.Height, leaderboardItems.Count * Converter.ToScreenWidth(10) + tabGrid.Height));

            animation1.Commit(this, "CL", 16, 500, Easing.CubicIn);
        }

        private void FriendsLeaderboard_Tapped(object sender, System.EventArgs e)
        {
            friendsLabel.TextColor = Color.FromHex("AFFA3B");
            contestLabel.TextColor = Color.FromHex("1e2046");

            var leaderboardItems = friendsLeaderboardList.ItemsSource as ObservableCollection<ContestLeaderboardBindingModel>;
            Animation animation1 = new Animation();
            animation1.Add(0, 1, new Animation(v => divisonActiveTab.Opacity = v, divisonActiveTab.Opacity, 0));
            // Unlike the contest tab, the division tab's inactive state is half-faded, not hidden.
            animation1.Add(0, 1, new Animation(v => divisionDeActiveTab.Opacity = v, divisionDeActiveTab.Opacity, 0.5));
            animation1.Add(0, 1, new Animation(v => friendsActiveTab.Opacity = v, friendsActiveTab.Opacity, 1));
            animation1.Add(0, 1, new Animation(v => friends_icon_active.Opacity = v, friends_icon_active.Opacity, 1));
            animation1.Add(0, 1, new Animation(v => friends_icon_inactive.Opacity = v, friends_icon_inactive.Opacity, 0));
            animation1.Add(0, 1, new Animation(v => friendsDeActiveTab.Opacity = v, friendsDeActiveTab.Opacity, 0));

            // The contest list slides left by the same offset, so its TranslationX is no longer 0.
            animation1.Add(0, 1, new Animation(v => contestLeaderboardList.TranslationX = v, contestLeaderboardList.TranslationX, -Converter.ToScreenWidth(96)));
            animation1.Add(0, 1, new Animation(v => friendsLeaderboardList.TranslationX = v, friendsLeaderboardList.TranslationX, 0));
            // This height change spans the whole run, while the contest tab's spans only 25–75%.
            animation1.Add(0, 1, new Animation(v => leaderboardList.HeightRequest = v, leaderboardList.Height, leaderboardItems.Count * Converter.ToScreenWidth(10) + tabGrid.Height));

            animation1.Commit(this, "CL", 16, 500, Easing.CubicIn);
        }
    }
}
