/*
 * Shows a locked inventory booster as a grid whose named labels and cached images each take their
 * text or image source from the same-named property of the grid's binding context.
 */
namespace Talvoto.BeatMyTeam.XF.Views.Components.Inventory
{
    public partial class InventoryBoosterLocked : global::Xamarin.Forms.Grid
    {
        public InventoryBoosterLocked()
        {
            // InitializeComponent has to run first because it creates the named child controls the
            // bindings below attach to.
            this.InitializeComponent();
            // These bindings give a path but no source, so each one reads from the BindingContext
            // that the child inherits from this grid and follows it when that context changes.
            global::Xamarin.Forms.BindableObjectExtensions.SetBinding((global::Xamarin.Forms.BindableObject)this.Name, global::Xamarin.Forms.Label.TextProperty, "Name");
            global::Xamarin.Forms.BindableObjectExtensions.SetBinding((global::Xamarin.Forms.BindableObject)this.Copies, global::Xamarin.Forms.Label.TextProperty, "Copies");
            // Image children are FFImageLoading CachedImage controls, so their bindings target
            // CachedImage.SourceProperty rather than Label text.
            global::Xamarin.Forms.BindableObjectExtensions.SetBinding((global::Xamarin.Forms.BindableObject)this.Image, global::FFImageLoading.Forms.CachedImage.SourceProperty, "Image");
            global::Xamarin.Forms.BindableObjectExtensions.SetBinding((global::Xamarin.Forms.BindableObject)this.BuyText, global::Xamarin.Forms.Label.TextProperty, "BuyText");
            global::Xamarin.Forms.BindableObjectExtensions.SetBinding((global::Xamarin.Forms.BindableObject)this.BackImage, global::FFImageLoading.Forms.CachedImage.SourceProperty, "BackImage");
            global::Xamarin.Forms.BindableObjectExtensions.SetBinding((global::Xamarin.Forms.BindableObject)this.CurrencyImage, global::FFImageLoading.Forms.CachedImage.SourceProperty, "CurrencyImage");
            global::Xamarin.Forms.BindableObjectExtensions.SetBinding((global::Xamarin.Forms.BindableObject)this.PurchasePriceAmount, global::Xamarin.Forms.Label.TextProperty, "PurchasePriceAmount");
        }
    }
}
