/*
 * Picks one of three person card views for a deck inventory person: the max-level view, the plain
 * view or the upgradeable view.
 */
using Talvoto.BeatMyTeam.XF.BindingModels;
using Talvoto.BeatMyTeam.XF.Views.Components.Deck.Persons;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.DataTemplates
{
    public class InventoryDeckPersonSelector : DataTemplateSelector
    {
        public DataTemplate Person =  new DataTemplate(() => new InventoryDeckPerson());
        public DataTemplate PersonMaxLevel = new DataTemplate(() => new InventoryDeckPersonMaxLevel());
        public DataTemplate PersonUpgradeable = new DataTemplate(() => new InventoryDeckPersonUpgradeable());

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            var model = item as DeckInventoryPersonBindingModel;
            // Order matters here. IsMaxLevel wins even when Upgradeable is also true, so only a
            // person that is not at max level and is upgradeable gets the upgradeable view.
            if (model.IsMaxLevel)
                return PersonMaxLevel;
            if (!model.Upgradeable)
                return Person;
            return PersonUpgradeable;
        }
    }
}
