/*
 * Shows persons in a carousel and keeps a separately placed selected-person view aligned with the
 * carousel's scroll. Messages either scroll the carousel to the top or reset the scroll state. The
 * binding context supplies the person list and receives the selected-person view. Scroll events
 * store the offset in shared statics, which position that view.
 */
using Talvoto.BeatMyTeam.API.DTOs;
using Talvoto.BeatMyTeam.XF.BindingModels;
using Talvoto.BeatMyTeam.XF.Events;
using Talvoto.BeatMyTeam.XF.Helpers;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views.Components.Inventory
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InventoryPersonTab : Grid
    {
        public InventoryPersonTab()
        {
            InitializeComponent();

            carousel.ItemTemplate = new InventoryPersonSelector();

            // Binds by property path on whatever context is set later, so the carousel stays empty
            // until a model with PersonsTest arrives.
            carousel.SetBinding(CarouselView.ItemsSourceProperty, nameof(InventoryPersonCarouselBindingModel.PersonsTest));

            MessagingCenter.Subscribe<object>(this, MessagingEvents.ScrollTopInventory, (s) =>
            {
                carousel.ScrollTo(0, -1, position: ScrollToPosition.MakeVisible, true);
            });
            MessagingCenter.Subscribe<object>(this, MessagingEvents.InventoryPersonScrollReset, (s) =>
            {
                ResetScroll();
            });


            // Four rows scaled through Converter.ToScreenWidth, then a star row that takes the
            // remaining height.
            RowDefinitions.Add(new RowDefinition() { Height = Converter.ToScreenWidth(16) });
            RowDefinitions.Add(new RowDefinition() { Height = Converter.ToScreenWidth(18) });
            RowDefinitions.Add(new RowDefinition() { Height = Converter.ToScreenWidth(5) });
            RowDefinitions.Add(new RowDefinition() { Height = Converter.ToScreenWidth(10) });
            RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });
        }

        private void ResetScroll()
        {
            carousel.ScrollTo(0, -1, position: ScrollToPosition.MakeVisible, true);
            InventoryPersonSelected.Hide();
            SharedStatics.ScrolledInventoryValue = SharedStatics.PersonInventoryYScrollValue * -1;
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // Only this model type gets a fresh InventoryPersonTestBinding and a reference to the
            // view. Any other context leaves both unchanged.
            if(BindingContext is InventoryPersonCarouselBindingModel carousel)
            {
                InventoryPersonSelected.BindingContext = new InventoryPersonTestBinding();
                carousel.InventoryPersonSelected = InventoryPersonSelected;
            }
        }

        private void CollectionView_Scrolled(object sender, ItemsViewScrolledEventArgs e)
        {
            SharedStatics.PersonInventoryYScrollValue = e.VerticalOffset;

            if (InventoryPersonSelected.IsEnabled && InventoryPersonSelected.BindingContext is InventoryPersonTestBinding model)
            {
                InventoryPersonSelected.TranslationY = model.YLocation - SharedStatics.PersonInventoryYScrollValue - SharedStatics.ScrolledInventoryValue;
            }
        }
    }
}
