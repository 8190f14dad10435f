/*
 * Maps deck carousel items to the person or booster template by exact runtime type, and returns
 * null for a null item or for any other type.
 */
using Talvoto.BeatMyTeam.XF.BindingModels;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.DataTemplates
{
    public class DeckDataTemplate : DataTemplateSelector
    {
        public DataTemplate BoostersTemplate { get; set; }
        public DataTemplate PersonsTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            if (item == null)
                return null;

            // Exact type equality means a subclass of either binding model matches neither check
            // and falls through to null.
            if (item.GetType() == typeof(DeckPersonCarouselBindingModel))
                return PersonsTemplate;

            if (item.GetType() == typeof(DeckBoosterCarouselBindingModel))
                return BoostersTemplate;

            return null;
        }
    }
}
