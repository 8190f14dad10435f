/*
 * Chooses the view for a deck carousel item from its runtime type: a person model gets a person
 * tab, a booster model gets a booster tab, and any other item gets no template.
 */
using Talvoto.BeatMyTeam.XF.BindingModels;
using Talvoto.BeatMyTeam.XF.ViewModels;
using Talvoto.BeatMyTeam.XF.Views.Components.Deck;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Prism.Commands;
using Prism.Events;
using Talvoto.BeatMyTeam.Resources;
using Talvoto.BeatMyTeam.XF.Helpers;
using Xamarin.Essentials;

namespace Talvoto.BeatMyTeam.XF.Views
{
    /// <summary>
    /// Kiest het template voor de personen- of boostertab
    /// </summary>
    public class DeckBindingDataTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Kiest het template voor de personen- of boostertab
        /// </summary>
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // The check is on the exact type, so a subclass of either model falls through to null.
            if (item.GetType() == typeof(DeckPersonCarouselBindingModel))
            {
                // Each call builds a new template, whose factory creates a fresh tab view each
                // time the template is loaded.
                return new DataTemplate(() =>
                {
                    return new DeckPersonTab();
                });
            }
            else if (item.GetType() == typeof(DeckBoosterCarouselBindingModel))
            {
                return new DataTemplate(() =>
                {
                    return new DeckBoosterTab();
                });
            }
            return null;
        }

    }
}
