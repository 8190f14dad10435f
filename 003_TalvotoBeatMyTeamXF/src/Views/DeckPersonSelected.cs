/*
 * Shows a highlight overlay for a selected person card: Set positions it over the card's grid slot
 * and animates it in, and RemoveAnimation slides it toward a four-column slot before hiding it.
 * Set first broadcasts NewPersonSelected, binds the model, then picks the layout by the model's
 * exact type: five columns for DeckPersonBindingModel, four for DeckInventoryPersonBindingModel.
 * It writes the computed Y back to the model's YLocation. Hide leaves the overlay transparent,
 * disabled and shifted above its slot.
 */
using System.Threading.Tasks;
using Talvoto.BeatMyTeam.XF.BindingModels;
using Talvoto.BeatMyTeam.XF.Events;
using Talvoto.BeatMyTeam.XF.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DeckPersonSelected : Grid
    {
        public DeckPersonSelected()
        {
            InitializeComponent();
        }

        public void Hide()
        {
            Opacity = 0;
            IsEnabled = false;

            // Pushing it 100 width units upward means the next Set animates in from its new
            // position, not from a stale one.
            TranslationY = -Converter.ToScreenWidth(100);
        }

        public async Task Set(object model, int index, bool isDoubleTapped)
        {
            //Para desabilitar o ontap nas outras cartas
            MessagingCenter.Send<object, int>(this, MessagingEvents.NewPersonSelected, 0);

            await Task.Delay(50);

            BindingContext = model;

            // A double tap hides the outer content; RemoveAnimation makes it visible again before
            // hiding the overlay.
            outerContent.IsVisible = !isDoubleTapped;

            if (model.GetType() == typeof(DeckPersonBindingModel))
            {
                //Primeira lista de personagens na tela deck (index, horizontal e vertical)
                int modulo = index % 5;
                int divisao = index / 5;

                // For index 7, modulo is 2 and divisao is 1, so X is ToScreenWidth(39.35) and Y is
                // one row of 26 width units below the 2-unit offset.
                switch (modulo)
                {
                    case 0:
                        TranslationX = Converter.ToScreenWidth(0.4);
                        break;
                    case 1:
                        TranslationX = Converter.ToScreenWidth(19.9);
                        break;
                    case 2:
                        TranslationX = Converter.ToScreenWidth(39.35);
                        break;
                    case 3:
                        TranslationX = Converter.ToScreenWidth(58.75);
                        break;
                    case 4:
                        TranslationX = Converter.ToScreenWidth(78.2);
                        break;
                    // Only a negative index reaches this branch, because C# gives a negative
                    // remainder there, so the previous TranslationX is kept.
                    default:
                        break;
                }

                // Both shared scroll offsets are subtracted so the overlay matches the card's
                // on-screen position.
                TranslationY = Converter.ToScreenWidth(2) + (divisao * Converter.ToScreenWidth(26)) - SharedStatics.PersonDeckYScrollValue - SharedStatics.ScrolledDeckValue;
                (model as DeckPersonBindingModel).YLocation = TranslationY;
            }
            else if (model.GetType() == typeof(DeckInventoryPersonBindingModel))
            {
                //Segunda lista (deck inventory, da tela de edit deck, índica dos personagens que você já tem porém não está no deck)
                int modulo = index % 4;
                int divisao = index / 4;

                TranslationY = divisao * Converter.ToScreenWidth(38);
                // For index 6, modulo is 2, so X sums two 1-unit gaps twice and two 22.8-unit
                // columns, minus 0.25.
                TranslationX = (modulo * Converter.ToScreenWidth(1)) + (Converter.ToScreenWidth(1) * modulo) + (modulo * Converter.ToScreenWidth(22.8)) - Converter.ToScreenWidth(0.25);
                (model as DeckInventoryPersonBindingModel).YLocation = TranslationY;
            }

            // Starting at 0.9 lets ScaleTo grow it to full size.
            Scale = 0.9;
            outerContent.Opacity = 1;
            IsEnabled = true;

            // These animations are not awaited, so fade and scale run together and Set finishes
            // without waiting.
            this?.FadeTo(1, 150, Easing.SpringOut);
            this?.ScaleTo(1, 250, Easing.SpringOut);
        }

        public async Task RemoveAnimation(int index)
        {
            // A negative index skips the slide, so the overlay just fades out in place.
            if (index >= 0)
            {
                int modulo = index % 4;

                double localY = (index / 4 * Converter.ToScreenWidth(38)) + Converter.ToScreenWidth(0.5) + Converter.ToScreenHeight(51);
                double localX = (modulo * Converter.ToScreenWidth(1)) + (Converter.ToScreenWidth(1) * modulo) + (modulo * Converter.ToScreenWidth(22.8)) + Converter.ToScreenWidth(4.5 - modulo);

                Animation parentAnimation = new Animation();

                // The outer content fades out during the first 15% of the 500 ms, about 75 ms.
                parentAnimation.Add(0, 0.15, new Animation(v => outerContent.Opacity = v, 1, 0));
                parentAnimation.Add(0, 1, new Animation(v => TranslationX = v, TranslationX, localX));
                parentAnimation.Add(0, 1, new Animation(v => TranslationY = v, TranslationY, localY));

                parentAnimation.Commit(this, "CA", 16, 500, Easing.CubicIn);

                // The delay matches the 500 ms animation length, so the fade starts after the
                // slide ends.
                await Task.Delay(500);
            }

            await this.FadeTo(0, 250);
            outerContent.IsVisible = true;

            Hide();
        }
    }
}
