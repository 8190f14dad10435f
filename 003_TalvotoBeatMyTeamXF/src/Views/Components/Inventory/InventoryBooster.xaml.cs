/*
 * Binds this grid's named images and labels to same-named properties of whatever BindingContext it
 * inherits, so one booster item renders from its data object.
 */
using FFImageLoading.Forms;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Views.Components.Inventory
{
    public partial class InventoryBooster : Grid
    {
        public InventoryBooster()
        {
            // Must run first, because it creates the named child elements the bindings below use.
            InitializeComponent();
            BackImage.SetBinding(CachedImage.SourceProperty, "BackImage");
            Image.SetBinding(CachedImage.SourceProperty, "Image");
            Name.SetBinding(Label.TextProperty, "Name");
            Copies.SetBinding(Label.TextProperty, "Copies");
            BuyText.SetBinding(Label.TextProperty, "BuyText");
            PurchasePriceAmount.SetBinding(Label.TextProperty, "PurchasePriceAmount");
            CurrencyImage.SetBinding(CachedImage.SourceProperty, "CurrencyImage");
        }
    }
}
