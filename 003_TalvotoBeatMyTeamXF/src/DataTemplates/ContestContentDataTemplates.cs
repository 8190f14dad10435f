/*
 * Chooses a contest list template in a fixed order: header rows first, then training contests, and
 * every other contest type uses the real-contest template.
 */
using Talvoto.BeatMyTeam.XF.BindingModels;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.DataTemplates
{
    public class ContestContentDataTemplates : DataTemplateSelector
    {
        public DataTemplate HeaderTemplate { get; set; }
        public DataTemplate RealContestTemplate { get; set; }
        public DataTemplate TrainingContestTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            var model = item as ContestBindingModel;
            // IsHeader is tested before the contest type, so a header row gets HeaderTemplate
            // whatever its SimpleContestType holds.
            if (model.IsHeader)
                return HeaderTemplate;

            if (model.SimpleContestType == ContestBindingModel.SimplifiedContestType.Training)
                return TrainingContestTemplate;

            return RealContestTemplate;
        }
    }
}
