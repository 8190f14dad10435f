using Talvoto.BeatMyTeam.XF.BindingModels;
using Talvoto.BeatMyTeam.XF.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace Talvoto.BeatMyTeam.XF.Views.Components.DivisionLeaderboard
{
    public partial class Leaderboard : ContentView
    {
        public Leaderboard()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Called once the screen's loads have finished: each top-leaders section shows only when
        /// it has rows.
        /// </summary>
        public void SetTopLeaderBoard()
        {
            var model = (BindingContext as DivisionLeaderboardViewModel)?.Model;
            topLeaderboard.IsVisible = model?.TopCurrentMonthLeaderboardItems?.Count > 0;
            prevMonthLeaderboard.IsVisible = model?.TopPrevMonthLeaderboardItems?.Count > 0;
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // The screen model reaches this board through the model: it scrolls its list and calls
            // SetTopLeaderBoard.
            if (BindingContext is DivisionLeaderboardViewModel viewModel)
                HandTo(viewModel.Model);
        }

        protected virtual void HandTo(DivisionLeaderboardBindingModel model)
        {
            model.LeaderBoard = this;
        }
    }
}
