using Talvoto.BeatMyTeam.XF.BindingModels;
using Talvoto.BeatMyTeam.XF.Helpers;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Views.Components.DivisionLeaderboard
{
    /// <summary>
    /// The campaign (NFTational) board that replaces the division board while campaigns are active:
    /// the same board, listing the campaign's entries.
    /// </summary>
    public class LeaderboardCampaigns : Leaderboard
    {
        public LeaderboardCampaigns()
        {
            this.FindByName<CollectionView>("divisionCollectionView").SetBinding(ItemsView.ItemsSourceProperty, "Model.NFTationalLeaderboardItems");

            // Below the boards, the link to the campaign's page (NavigateNFTationalCommand opens it in
            // the browser).
            var link = new Label { Text = Translations.Get("NFTational"), HorizontalOptions = LayoutOptions.Center };
            var tap = new TapGestureRecognizer();
            tap.SetBinding(TapGestureRecognizer.CommandProperty, "NavigateNFTationalCommand");
            link.GestureRecognizers.Add(tap);
            var grid = (Grid)Content;
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            Grid.SetRow(link, grid.RowDefinitions.Count - 1);
            grid.Children.Add(link);
        }

        protected override void HandTo(DivisionLeaderboardBindingModel model)
        {
            model.LeaderboardCampaigns = this;
        }
    }
}
