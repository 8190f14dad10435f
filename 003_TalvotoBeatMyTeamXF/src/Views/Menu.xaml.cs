/*
 * Slides an inner panel sideways whenever a carousel-change message arrives. The constructor loads
 * the layout, registers for those messages from any sender, and binds five cached images to menu
 * image paths under the binding context's Model. Each message's Id picks a horizontal offset,
 * which is animated over 250 ms.
 */
using Talvoto.BeatMyTeam.XF.Enumerations;
using Talvoto.BeatMyTeam.XF.Events;
using Talvoto.BeatMyTeam.XF.Helpers;
using Talvoto.BeatMyTeam.XF.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Menu : Grid
    {
        public Menu()
        {
            // Runs first so that the named elements used below exist.
            InitializeComponent();

            (BindingContext as MenuViewModel).Subscribe();
            MessagingCenter.Subscribe<object, ViewEnumeration>(this, MessagingEvents.ChangeCarouselView, ChangeCarouselView);

            shopSvg.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, "Model.MenuItemShopImage");
            mainSvg.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, "Model.MenuItemMainImage");
            contestSvg.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, "Model.MenuItemContestsImage");
            inventorySvg.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, "Model.MenuItemInventoryImage");
            newContestSvg.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, "Model.MenuItemNewContestsImage");
        }

        void ChangeCarouselView(object sender, ViewEnumeration obj)
        {
            // Ids 5 to 9 each pick an offset. Any other Id leaves the panel where it is.
            switch (obj.Id)
            {
                case 5:
                    // Offset 0 puts the panel back in its rest position.
                    gridMotion.TranslateTo(0, 0, 250);

                    break;
                case 6:
                    // For example, Id 6 shifts the panel left by ToScreenWidth(42), and Id 7
                    // shifts it left by half that.
                    gridMotion.TranslateTo(-Converter.ToScreenWidth(42), 0, 250);

                    break;
                case 7:
                    gridMotion.TranslateTo(-Converter.ToScreenWidth(21), 0, 250);

                    break;
                case 8:
                    // Ids 8 and 9 mirror Ids 7 and 6, shifting right instead of left.
                    gridMotion.TranslateTo(Converter.ToScreenWidth(21), 0, 250);

                    break;

                case 9:
                    gridMotion.TranslateTo(Converter.ToScreenWidth(42), 0, 250);

                    break;

                default:
                    break;
            }
        }
    }
}
