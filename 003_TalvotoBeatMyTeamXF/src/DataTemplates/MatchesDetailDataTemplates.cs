/*
 * Shows a match detail row as an away-team row when AwayTeamPlayer has text, and as a home-team
 * row otherwise.
 */
using Talvoto.BeatMyTeam.XF.BindingModels;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.DataTemplates
{
    public class MatchesDetailDataTemplates : DataTemplateSelector
    {
        public DataTemplate HomeTeam { get; set; }
        public DataTemplate AwayTeam { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            var data = item as MatchDetailBindingModel;
            // Null and empty strings both count as having no away player, so both give HomeTeam.
            if (!string.IsNullOrEmpty(data.AwayTeamPlayer))
                return AwayTeam;
            return HomeTeam;
        }
    }
}
