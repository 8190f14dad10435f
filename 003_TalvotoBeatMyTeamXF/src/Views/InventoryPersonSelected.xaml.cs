/*
 * Shows a selected inventory card as an overlay over a four-column card grid. Set binds the model,
 * places the overlay on the card's cell and animates it in. Hide fades it out, disables it and
 * moves it above its resting place.
 */
using Talvoto.BeatMyTeam.XF.BindingModels;
using Talvoto.BeatMyTeam.XF.Helpers;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InventoryPersonSelected : Grid
    {
        public InventoryPersonSelected()
        {
            InitializeComponent();
        }

        public void Hide()
        {
            Opacity = 0;
            IsEnabled = false;
            TranslationY = -Converter.ToScreenWidth(100);
        }

        public void Set(InventoryPersonTestBinding model, int index)
        {
            IsEnabled = true;
            BindingContext = model;
            // For legacy cards the model's own Team value is overwritten with a translated label,
            // so the change stays on the shared model.
            if (model.IsLegacy)
            {
                (BindingContext as InventoryPersonTestBinding).Team = Translations.Get("LEGACY CARD");
            }

            // Starts slightly shrunk so the final ScaleTo grows it to full size.
            Scale = 0.9;

            // Here y holds the column and x the row. For example, index 6 gives column 2 and row
            // 1, so YLocation is ToScreenWidth(36) plus ToScreenWidth(2) and TranslationX is
            // ToScreenWidth(49).
            int y = (index % 4);
            int x = (index / 4);

            model.YLocation = (x * Converter.ToScreenWidth(36)) + Converter.ToScreenWidth(2);

            switch (y)
            {
                case 0: TranslationX = Converter.ToScreenWidth(0.5); break;
                case 1: TranslationX = Converter.ToScreenWidth(25d); break;
                case 2: TranslationX = Converter.ToScreenWidth(49d); break;
                case 3: TranslationX = Converter.ToScreenWidth(72.9); break;
            }

            // Subtracts both shared scroll offsets so the overlay lines up with where the card
            // sits on screen.
            TranslationY = model.YLocation - SharedStatics.PersonInventoryYScrollValue - SharedStatics.ScrolledInventoryValue;
            this.FadeTo(1, 100, Easing.SpringOut);
            this.ScaleTo(1, 250, Easing.SpringOut);
        }
    }
}
