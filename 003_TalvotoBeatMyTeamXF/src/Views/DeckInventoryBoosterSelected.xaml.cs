/*
 * Shows a highlighted booster as an overlay above a four-column inventory grid, then slides it
 * into a five-column deck grid. Set places the view from the booster's index, broadcasts its row
 * through MessagingCenter and fades and scales it in. AddAnimation marks both models as added,
 * animates the view to its deck slot, then copies the selection into the deck model. Both methods
 * subtract SharedStatics.BoosterDeckYScrollValue so positions follow the current scroll.
 */
using System;
using System.Threading.Tasks;

using Talvoto.BeatMyTeam.XF.BindingModels;
using Talvoto.BeatMyTeam.XF.Events;
using Talvoto.BeatMyTeam.XF.Helpers;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DeckInventoryBoosterSelected : ContentView
    {
        public DeckInventoryBoosterSelected()
        {
            InitializeComponent();
        }

        public void Hide()
        {
            Opacity = 0;
            IsVisible = false;
            // Clearing BindingContext detaches the model so the hidden view no longer shows its
            // data.
            BindingContext = null;
        }

        public void Set(DeckInventoryBoosterBindingModel model, int index, bool isDoubleTapped)
        {
            // On a double tap, only the outer content stays hidden, while the view itself is still
            // placed and shown.
            outerContent.IsVisible = !isDoubleTapped;

            BindingContext = model;

            // For example, index 6 gives col 2 and row 1.
            var col = index % 4;
            var row = index / 4;

            MessagingCenter.Send<object, int>(this, MessagingEvents.NewBoosterSelected, row);

            // Row 1 gives 36 + 2 + 82 = 120 converted units, kept on the model, before the scroll
            // offset is removed.
            model.YLocation = row * Converter.ToScreenWidth(36) + Converter.ToScreenWidth(2) + Converter.ToScreenWidth(82);
            TranslationY = model.YLocation - SharedStatics.BoosterDeckYScrollValue;

            switch (col)
            {
                case 0:
                    TranslationX = Converter.ToScreenWidth(1);
                    break;
                case 1:
                    TranslationX = Converter.ToScreenWidth(25.5);
                    break;
                case 2:
                    TranslationX = Converter.ToScreenWidth(50);
                    break;
                case 3:
                    TranslationX = Converter.ToScreenWidth(73.2);
                    break;
            }

            Scale = .9;

            outerContent.Opacity = 1;

            IsVisible = true;

            this.FadeTo(1, 100, Easing.SpringOut);
            this.ScaleTo(1, 250, Easing.SpringOut);
        }

        public async Task AddAnimation(DeckBoosterBindingModel model, DeckInventoryBoosterBindingModel selectedModel, int index)
        {
            if (model is null)
            {
                return;
            }

            model.Added = true;
            selectedModel.Added = true;
            selectedModel.Active = true;

            // The deck grid has five columns, so index 7 gives row 1 and col 2.
            var row = index / 5;
            var col = index % 5;

            // This reduces to col × 24.8 − 0.25 converted units.
            var newX = col * Converter.ToScreenWidth(1) + Converter.ToScreenWidth(1) * (col) + col * Converter.ToScreenWidth(22.8) - Converter.ToScreenWidth(.25);
            var newY = Converter.ToScreenWidth(1) + Converter.ToScreenWidth(24) * row - SharedStatics.BoosterDeckYScrollValue;

            Animation anim = new Animation();

            // The outer content fades during the first 15% of the slide.
            anim.Add(0, 0.15, new Animation(v => outerContent.Opacity = v, 1, 0));
            anim.Add(0, 1, new Animation(v => TranslationX = v, TranslationX, newX));
            anim.Add(0, 1, new Animation(v => TranslationY = v, TranslationY, newY));

            anim.Commit(this, "CA", 16, 500, Easing.CubicIn);

            // Waiting the animation's 500 ms lets Update run once the slide ends.
            await Task.Delay(500);

            try
            {
                model.Update(selectedModel);
            }
            catch (Exception)
            {
                //Just to make sure nothing crash
            }

            IsVisible = false;
        }

    }
}
