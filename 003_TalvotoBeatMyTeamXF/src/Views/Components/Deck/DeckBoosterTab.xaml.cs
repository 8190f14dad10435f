/*
 * Shows a vertical list of inventory boosters bound to InventoryBoosters and keeps two views for
 * the selected booster in line with their items as the list scrolls. When the binding context is a
 * carousel model, both views are handed to that model. Each scroll stores the vertical offset in
 * shared static state and moves each view to its model's YLocation minus that offset. Messages
 * scroll the list to a chosen booster index, and a deck-closing message removes both
 * subscriptions.
 */
using Talvoto.BeatMyTeam.XF.BindingModels;
using Talvoto.BeatMyTeam.XF.Events;
using Talvoto.BeatMyTeam.XF.Helpers;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views.Components.Deck
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DeckBoosterTab : Grid
    {
        public DeckBoosterTab()
        {
            InitializeComponent();
            collection.Margin = Converter.Thickness(2, 0);
            collection.ItemTemplate = new DeckInventoryBoosterDataSelector();
            collection.SetBinding(ItemsView.ItemsSourceProperty, "InventoryBoosters");
            MessagingCenter.Subscribe<object, int>(this, MessagingEvents.NewBoosterSelected, (s, e) =>
            {
                // Indexes 0 and 1 are centred in the list, while index 2 and above are scrolled to
                // the top edge.
                if (e < 2)
                    collection.ScrollTo(e, position: ScrollToPosition.Center);
                else
                    collection.ScrollTo(e, position: ScrollToPosition.Start);
            });
            MessagingCenter.Subscribe<object>(this, MessagingEvents.DeckClosing, (s) =>
            {
                // Both subscriptions end here, so this tab no longer reacts to either message once
                // the deck closes.
                MessagingCenter.Unsubscribe<object>(this, MessagingEvents.DeckClosing);
                MessagingCenter.Unsubscribe<object, int>(this, MessagingEvents.NewBoosterSelected);
            });
        }
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // Other binding contexts leave the model without references to the two views.
            if (BindingContext is DeckBoosterCarouselBindingModel boosterCarousel)
            {
                boosterCarousel.DeckBoosterSelected = DeckBoosterSelected;
                boosterCarousel.DeckInventoryBoosterSelected = DeckInventoryBoosterSelected;
            }
        }
        private void CollectionView_Scrolled(object sender, ItemsViewScrolledEventArgs e)
        {
            SharedStatics.BoosterDeckYScrollValue = e.VerticalOffset;

            if (DeckInventoryBoosterSelected.BindingContext is DeckInventoryBoosterBindingModel selectedInventoryBooster)
            {
                // For example, with YLocation 300 and a scroll offset of 120, the view sits at
                // 180.
                DeckInventoryBoosterSelected.TranslationY = selectedInventoryBooster.YLocation - SharedStatics.BoosterDeckYScrollValue;
            }

            if (DeckBoosterSelected.BindingContext is DeckBoosterBindingModel selectedBooster)
            {
                DeckBoosterSelected.TranslationY = selectedBooster.YLocation - SharedStatics.BoosterDeckYScrollValue;
            }
        }
    }
}
