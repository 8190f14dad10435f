/*
 * Registers the Bundle view's bindable properties (title, inner content, free flag, currency,
 * prices, discount, best-value flag and purchase status) so XAML or bindings can set them. Each
 * one names a change callback, so a new value reaches the view through its handler rather than
 * being read on demand.
 */
using Talvoto.BeatMyTeam.API.DTOs.Bundles;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views
{
    public partial class Bundle : ContentView
    {
        /// <summary>
        /// No default value is given, so Title starts null and its callback first runs when a
        /// different value is assigned.
        /// </summary>
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(Bundle), propertyChanged: TitlePropertyChanged);

        public static readonly BindableProperty BundleContentProperty = BindableProperty.Create(nameof(BundleContent), typeof(ContentView), typeof(Bundle), propertyChanged: BundleContentPropertyChanged);

        /// <summary>
        /// Bool properties default to false, so a bundle is treated as not free until IsFree is
        /// set.
        /// </summary>
        public static readonly BindableProperty IsFreeProperty = BindableProperty.Create(nameof(IsFree), typeof(bool), typeof(Bundle), propertyChanged: IsFreePropertyChanged);

        public static readonly BindableProperty PurchaseCurrencyProperty = BindableProperty.Create(nameof(PurchaseCurrency), typeof(BundlePurchaseCurrency?), typeof(Bundle), propertyChanged: PurchaseCurrencyPropertyChanged);

        /// <summary>
        /// The nullable prices start null; assigning an equal value again does not re-run the
        /// callback.
        /// </summary>
        public static readonly BindableProperty PurchasePriceProperty = BindableProperty.Create(nameof(PurchasePrice), typeof(double?), typeof(Bundle), propertyChanged: PurchasePricePropertyChanged);

        public static readonly BindableProperty OriginalPurchasePriceProperty = BindableProperty.Create(nameof(OriginalPurchasePrice), typeof(double?), typeof(Bundle), propertyChanged: OriginalPurchasePricePropertyChanged);

        public static readonly BindableProperty DiscountProperty = BindableProperty.Create(nameof(Discount), typeof(double?), typeof(Bundle), propertyChanged: DiscountPropertyChanged);

        public static readonly BindableProperty IsBestValueProperty = BindableProperty.Create(nameof(IsBestValue), typeof(bool), typeof(Bundle), propertyChanged: IsBestValuePropertyChanged);

        /// <summary>
        /// Declared nullable, so a bundle can have no status; it starts null.
        /// </summary>
        public static readonly BindableProperty PurchaseStatusProperty = BindableProperty.Create(nameof(PurchaseStatus), typeof(PurchaseStatus?), typeof(Bundle), propertyChanged: PurchaseStatusPropertyChanged);
    }
}
