/*
 * Overlays a selected inventory card on a four-column inventory grid and can fly it into a
 * five-column deck grid. Set places the overlay over the card at the given index, offset by the
 * shared scroll values in SharedStatics, and pops it in. AddAnimation glides it to a deck slot,
 * copies the selection into the deck model, fades out and calls Hide to reset.
 */
using Talvoto.BeatMyTeam.XF.BindingModels;
using Talvoto.BeatMyTeam.XF.Helpers;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DeckInventoryPersonSelected : Grid
    {
        #region Constructors
        public DeckInventoryPersonSelected()
        {
            InitializeComponent();
        }
        #endregion

        #region Methods
        public void Hide()
        {
            Opacity = 0;
            IsEnabled = false;
            // Hide leaves the view transparent and disabled; Set restores IsEnabled and recomputes
            // TranslationY.
            TranslationY = -Converter.ToScreenWidth(100);
        }
        public void Set(DeckInventoryPersonBindingModel model, int index, bool isDoubleTapped)
        {
            IsEnabled = true;
            BindingContext = model;
            // On a double tap the outer content stays hidden; AddAnimation shows it again when it
            // finishes.
            outerContent.IsVisible = !isDoubleTapped;
            var positionX = index % 4;
            var positionY = index / 4;
            // Rows are 36 units apart below a fixed 83-unit offset; e.g. index 6 gives column 2,
            // row 1, so YLocation is 36+2+81 = 119 units.
            model.YLocation = (positionY * Converter.ToScreenWidth(36)) + Converter.ToScreenWidth(2) + Converter.ToScreenWidth(81);
            switch (positionX)
            {
                case 0:
                    TranslationX = Converter.ToScreenWidth(0);
                    break;
                case 1:
                    TranslationX = Converter.ToScreenWidth(24.5);
                    break;
                case 2:
                    TranslationX = Converter.ToScreenWidth(48.5);
                    break;
                case 3:
                    TranslationX = Converter.ToScreenWidth(72.5);
                    break;
            }
            // Subtracting both shared scroll offsets keeps the overlay aligned with the scrolled
            // card.
            TranslationY = model.YLocation - SharedStatics.PersonDeckYScrollValue - SharedStatics.ScrolledDeckValue;
            Scale = 0.9;
            outerContent.Opacity = 1;
            this.FadeTo(1, 100, Easing.SpringOut);
            this.ScaleTo(1, 250, Easing.SpringOut);
        }
        public async Task AddAnimation(DeckPersonBindingModel model, DeckInventoryPersonBindingModel selectedModel, int index)
        {
            // A null deck model skips the Added flags and the animation.
            if (model == null)
                return;
            
            model.Added = true;
            selectedModel.Added = true;

            // Deck slots are five per row, 24 units tall; e.g. index 7 gives column 2, row 1, so
            // the target is x 39.3 and y 1+24 = 25 units minus the deck scroll.
            var positionX = index % 5;
            var positionY = index / 5;
            var h = Converter.ToScreenWidth(1) + Converter.ToScreenWidth(24) * positionY - SharedStatics.PersonDeckYScrollValue;
            var w = 0d;

            switch (positionX)
            {
                case 0:
                    w = Converter.ToScreenWidth(.35);
                    break;
                case 1:
                    w = Converter.ToScreenWidth(20);
                    break;
                case 2:
                    w = Converter.ToScreenWidth(39.3);
                    break;
                case 3:
                    w = Converter.ToScreenWidth(58.75);
                    break;
                case 4:
                    w = Converter.ToScreenWidth(78.1);
                    break;
            }
            var animation = new Animation();
            // The outer content fades during the first 15% of the 500 ms move while position
            // tweens over the whole span.
            animation.Add(0, .15, new Animation(v => outerContent.Opacity = v, 1, 0));
            animation.Add(0, 1, new Animation(v => TranslationX = v, TranslationX, w));
            animation.Add(0, 1, new Animation(v => TranslationY = v, TranslationY, h));
            animation.Commit(this, "CA", 16, 500, Easing.CubicIn);
            // The delay matches the committed duration, so the model updates only after the move
            // ends.
            await Task.Delay(500);
            
            model.Update(selectedModel);
            await this.FadeTo(0, 250);
            outerContent.IsVisible = true;
            Hide();
        }
        #endregion
    }
}
