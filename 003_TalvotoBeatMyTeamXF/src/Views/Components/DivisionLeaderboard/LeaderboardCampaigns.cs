using Talvoto.BeatMyTeam.XF.BindingModels;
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
        }

        protected override void HandTo(DivisionLeaderboardBindingModel model)
        {
            model.LeaderboardCampaigns = this;
        }
    }
}
