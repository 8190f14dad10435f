/*
 * Builds a deck tab with an inventory carousel bound to InventoryPersons and a deck collection
 * bound to DeckPersons, and sizes their rows through Converter.ToScreenWidth. MessagingCenter
 * messages scroll the carousel on inventory updates and new selections. Closing the deck resets
 * the shared scroll values in SharedStatics and removes the three subscriptions. A matching
 * binding model receives the tab's two selected-person views. The scroll handler then keeps those
 * views aligned by subtracting the stored scroll offsets from each item's YLocation.
 */
using Talvoto.BeatMyTeam.XF.BindingModels;
using Talvoto.BeatMyTeam.XF.Events;
using Talvoto.BeatMyTeam.XF.Helpers;
using Talvoto.BeatMyTeam.XF.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views.Components.Deck
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DeckPersonTab : Grid
    {
        /// <summary>
        /// Raised by an inventory update and cleared by the next scroll event, so only one offset
        /// is captured per update.
        /// </summary>
        public bool IsAdded { get; private set; }
        public bool IsDeckPerson { get; private set; }

        public DeckPersonTab()
        {
            InitializeComponent();

            // After an update the carousel returns to its first item, and the scroll event that
            // follows records the offset it had.
            MessagingCenter.Subscribe<object>(this, MessagingEvents.DeckInventoryUpdated, (s) =>
            {
                IsAdded = true;
                carousel.ScrollTo(0);
            });

            RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            RowDefinitions.Add(new RowDefinition { Height = Converter.ToScreenWidth(13) });

            collectionHeaderGrid.RowDefinitions.Add(new RowDefinition { Height = Converter.ToScreenWidth(2) });
            collectionHeaderGrid.RowDefinitions.Add(new RowDefinition { Height = Converter.ToScreenWidth(52) });
            collectionHeaderGrid.RowDefinitions.Add(new RowDefinition { Height = Converter.ToScreenWidth(3) });
            collectionHeaderGrid.RowDefinitions.Add(new RowDefinition { Height = Converter.ToScreenWidth(10) });
            collectionHeaderGrid.RowDefinitions.Add(new RowDefinition { Height = Converter.ToScreenWidth(1) });
            collectionHeaderGrid.RowDefinitions.Add(new RowDefinition { Height = Converter.ToScreenWidth(13) });
            collectionHeaderGrid.RowDefinitions.Add(new RowDefinition { Height = Converter.ToScreenWidth(2) });
            collectionHeaderGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

            carousel.ItemTemplate = new DataTemplates.InventoryDeckPersonSelector();

            carousel.SetBinding(ItemsView.ItemsSourceProperty, "InventoryPersons");
            collectionDeckPerson.SetBinding(ItemsView.ItemsSourceProperty, "DeckPersons");
            collectionDeckPerson.ItemTemplate = CreatePersonDeckTemplate();
            rarityLevels.ItemTemplate = CreateRarityTemplate();

            // The payload is the item index to centre on; a group index of -1 means the items are
            // not grouped.
            MessagingCenter.Subscribe<object, int>(this, MessagingEvents.NewPersonSelected, (s, indexY) =>
            {
                carousel.ScrollTo(indexY, -1, ScrollToPosition.Center);
            });
            MessagingCenter.Subscribe<object>(this, MessagingEvents.DeckClosing, (s) =>
            {
                SharedStatics.ScrolledDeckValue = 0;
                SharedStatics.PersonDeckYScrollValue = 0;
                // The handler also removes its own subscription, so after closing this tab gets
                // none of the three messages.
                MessagingCenter.Unsubscribe<object>(this, MessagingEvents.DeckClosing);
                MessagingCenter.Unsubscribe<object>(this, MessagingEvents.NewPersonSelected);
                MessagingCenter.Unsubscribe<object>(this, MessagingEvents.DeckInventoryUpdated);
            });
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (BindingContext is DeckPersonCarouselBindingModel bindingModel)
            {
                // Hands the model references to the overlay views so it can set their binding
                // context and placement.
                bindingModel.DeckPersonSelected = this.DeckPersonSelected;
                bindingModel.DeckInventoryPersonSelected = this.DeckInventoryPersonSelected;
            }
        }

        private void CollectionView_Scrolled(object sender, ItemsViewScrolledEventArgs e)
        {
            SharedStatics.PersonDeckYScrollValue = e.VerticalOffset;
            if (DeckInventoryPersonSelected.IsEnabled)
            {
                if (DeckInventoryPersonSelected.BindingContext is DeckInventoryPersonBindingModel deckPersonBindingModel)
                {
                    // Example: YLocation 400, offset 120 and ScrolledDeckValue -50 give 400 - 120
                    // + 50 = 330.
                    DeckInventoryPersonSelected.TranslationY = deckPersonBindingModel.YLocation - SharedStatics.PersonDeckYScrollValue - SharedStatics.ScrolledDeckValue;
                }
            }
            if (DeckPersonSelected.IsEnabled)
            {
                if (DeckPersonSelected.BindingContext is DeckPersonBindingModel deckPersonBindingModel)
                {
                    DeckPersonSelected.TranslationY = deckPersonBindingModel.YLocation - SharedStatics.PersonDeckYScrollValue - SharedStatics.ScrolledDeckValue;
                }
            }
            if (IsAdded)
            {
                IsAdded = false;

                // The offset is stored negated so later subtractions add it back: offset 80 stores
                // -80, and at offset 200 a YLocation of 400 gives 280.
                SharedStatics.ScrolledDeckValue = e.VerticalOffset * -1;
            }
        }
    }
}
