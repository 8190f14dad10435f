/*
 * Shows ended-contest carousel items with FinishedTemplate and every other item with
 * RunningTemplate.
 */
using Talvoto.BeatMyTeam.XF.BindingModels;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.DataTemplates
{
    public class ContestDataTemplates : DataTemplateSelector
    {
        public DataTemplate RunningTemplate { get; set; }
        public DataTemplate UpcommingTemplate { get; set; }
        public DataTemplate FinishedTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // GetType compares the exact runtime type, so even a subclass of
            // ContestEndedCarouselBindingModel gets RunningTemplate. Because GetType is called on
            // item, the item must not be null.
            if (item.GetType() != typeof(ContestEndedCarouselBindingModel))
                return RunningTemplate;
            return FinishedTemplate;
        }
    }
}
