/*
 * Shows a highlight over a booster picked from a four-column grid. Set binds the model, places the
 * overlay over the cell worked out from the index, stores the vertical offset back on the model
 * and pops the overlay in. RemoveAnimation slides the overlay toward an offset and fades it out,
 * and Hide resets it at once. Positions are fixed units scaled through Converter.
 */
using System.Threading.Tasks;
using Talvoto.BeatMyTeam.XF.BindingModels;
using Talvoto.BeatMyTeam.XF.Events;
using Talvoto.BeatMyTeam.XF.Extensions;
using Talvoto.BeatMyTeam.XF.Helpers;
using Talvoto.BeatMyTeam.XF.ViewModels;
using Prism.Events;
using Prism.Ioc;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DeckBoosterSelected :Grid
    {
        public DeckBoosterSelected()
        {
            InitializeComponent();
        }

        public void Hide()
        {
            Opacity = 0;
            IsVisible = false;
            // Clearing BindingContext detaches the last model, so the hidden overlay holds no
            // bound data until the next Set.
            BindingContext = null;
        }

        public async Task RemoveAnimation(int index)
        {
            // A negative index skips the slide and only runs the 250 ms fade.
            if (index >= 0)
            {
                // Column is index mod 4 and row is index / 4; index 6 gives column 2, row 1.
                var indexX = index % 4;

                double translateY = (index / 4) * Converter.ToScreenWidth(38) + (Converter.ToScreenWidth(0.5));
                // Each column adds 1 + 1 + 22.8 = 24.8 units, less 0.25; column 2 gives 49.35.
                double translateX = ((double)indexX) * Converter.ToScreenWidth(1) + Converter.ToScreenWidth(1d) * indexX + Converter.ToScreenWidth(22.8) * indexX - Converter.ToScreenWidth(0.25);

                // The target sits 49 screen-height units below the row offset.
                translateY += Converter.ToScreenHeight(49);

                // Opacity drops in the first 15% of the run, while both translations span the
                // whole run from their current values.
                var animation = new Animation
                {
                    {
                        0, 0.15,
                        new Animation(
                            v => outerContent.Opacity = v,
                            1,
                            0)
                    },
                    {
                        0, 1,
                        new Animation(
                            v => TranslationX = v,
                            TranslationX,
                            translateX)
                    },
                    {
                        0, 1,
                        new Animation(
                            v => TranslationY = v,
                            TranslationY,
                            translateY)
                    }
                };
                // Named "CA", 16 ms per frame, 500 ms long; Commit is not awaited, so the delay
                // below waits out the same 500 ms before the fade.
                animation.Commit(this, "CA", 16, 500, Easing.CubicIn);


                await Task.Delay(500);
            }
            await this.FadeTo(0, 250);
        }

        public async Task Set(object model, int index, bool isDouble)
        {
            BindingContext = model;
            outerContent.IsVisible = !isDouble;
            var indexX = index % 4;
            // For a non-negative index this equals index / 4; index 9 gives column 1, row 2.
            var indexY = (index - indexX) / 4;
            MessagingCenter.Send<object, int>(this, MessagingEvents.NewBoosterSelected,0);

            await Task.Delay(50);

            // Types are compared exactly, so a model of any other type keeps its previous
            // translation.
            if (model.GetType() == typeof(DeckBoosterBindingModel))
            {
                // Rows are 31 width units apart, shifted by the deck's current scroll so the
                // overlay lines up with the visible cell.
                TranslationY = indexY * Converter.ToScreenWidth(31) + Converter.ToScreenWidth(2) - SharedStatics.BoosterDeckYScrollValue;
                (model as DeckBoosterBindingModel).YLocation = TranslationY;
                switch (indexX)
                {
                    case 0:
                        TranslationX = Converter.ToScreenWidth(0.5);
                        break;
                    case 1:
                        TranslationX = Converter.ToScreenWidth(25);
                        break;
                    case 2:
                        TranslationX = Converter.ToScreenWidth(49);
                        break;
                    case 3:
                        TranslationX = Converter.ToScreenWidth(73.5);
                        break;
                }
            }
            else if(model.GetType() == typeof(DeckInventoryBoosterBindingModel))
            {
                // Inventory rows are 38 units apart with no scroll shift, matching the row formula
                // in RemoveAnimation.
                TranslationY = indexY * Converter.ToScreenWidth(38) + (Converter.ToScreenWidth(0.5));
                (model as DeckInventoryBoosterBindingModel).YLocation = TranslationY;

                switch (indexX)
                {
                    case 0:
                        TranslationX = Converter.ToScreenWidth(0.5);
                        break;
                    case 1:
                        TranslationX = Converter.ToScreenWidth(25);
                        break;
                    case 2:
                        TranslationX = Converter.ToScreenWidth(49.3);
                        break;
                    case 3:
                        TranslationX = Converter.ToScreenWidth(73.5);
                        break;
                }
            }

            // Fade and scale start without being awaited, so Set returns while they play.
            Scale = 0.9;
            outerContent.Opacity = 1;
            IsVisible = true;
            this.FadeTo(1, 100, Easing.SpringOut);
            this.ScaleTo(1, 250, Easing.SpringOut);
        }
    }
}
