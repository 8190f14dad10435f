/*
 * Selects the new-contest card template from the contest's SimplifiedContestType.
 */
using Talvoto.BeatMyTeam.XF.BindingModels;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.DataTemplates
{
    public class NewContestDataTemplates : DataTemplateSelector
    {
        public DataTemplate ContestReal { get; set; }
        public DataTemplate ContestVirtual { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            var contestType = (item as ContestBindingModel).SimpleContestType;
           

            // Real and Virtual both map to ContestReal. Every other SimplifiedContestType value,
            // Training for example, gets ContestVirtual.
            if(contestType == ContestBindingModel.SimplifiedContestType.Real || contestType == ContestBindingModel.SimplifiedContestType.Virtual)
                return ContestReal;

            return ContestVirtual;
        }
    }
}
