/*
 * Chooses the view for each booster item in a deck inventory list, showing locked boosters with
 * the locked view and all others with the regular one.
 */
using Talvoto.BeatMyTeam.XF.BindingModels;
using Talvoto.BeatMyTeam.XF.Views.Components.Deck.Booster;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Views.Components.Deck
{
    public class DeckInventoryBoosterDataSelector : DataTemplateSelector
    {
        /// <summary>
        /// Each template is built once per selector, and every item of its kind reuses it.
        /// </summary>
        public DataTemplate Booster = new DataTemplate(() => new DeckInventoryBooster());
        public DataTemplate BoosterLocked = new DataTemplate(() => new DeckInventoryBoosterLocked());
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // A null item, or one that is not a DeckInventoryBoosterBindingModel, makes this line
            // throw.
            bool locked = (item as DeckInventoryBoosterBindingModel).Locked;

            if (locked)
            {
                return BoosterLocked;
            }

            return Booster;
        }
    }
}
