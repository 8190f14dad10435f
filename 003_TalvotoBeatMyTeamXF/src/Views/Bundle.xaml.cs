/*
 * A reusable Xamarin.Forms view that presents a purchasable bundle: a title, an embedded content
 * view, and pricing details such as currency, price, original price, discount, free and best-value
 * flags, and purchase status. Each public property keeps its value in the bindable property system
 * through GetValue and SetValue, so XAML bindings and styles can set it and observe changes.
 */
using Talvoto.BeatMyTeam.API.DTOs.Bundles;
using Prism.Ioc;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class Bundle : ContentView
	{
		public string Title
		{
			// The getter casts the stored object back to string; a value of any other type stored
			// under this key would throw InvalidCastException here.
			get => (string)GetValue(TitleProperty);
			set => SetValue(TitleProperty, value);
		}

		public ContentView BundleContent
		{
			get => (ContentView)GetValue(BundleContentProperty);
			set => SetValue(BundleContentProperty, value);
		}

		public bool IsFree
		{
			// Unboxing to a non-nullable bool means the stored value must be a real bool, because
			// unboxing null to bool throws.
			get => (bool)GetValue(IsFreeProperty);
			set => SetValue(IsFreeProperty, value);
		}

		public BundlePurchaseCurrency? PurchaseCurrency
		{
			// Nullable, so currency, prices, discount and status can stay unset; a stored null
			// casts to null instead of throwing.
			get => (BundlePurchaseCurrency?)GetValue(PurchaseCurrencyProperty);
			set => SetValue(PurchaseCurrencyProperty, value);
		}

		public double? PurchasePrice
		{
			get => (double?)GetValue(PurchasePriceProperty);
			set => SetValue(PurchasePriceProperty, value);
		}

		public double? OriginalPurchasePrice
		{
			get => (double?)GetValue(OriginalPurchasePriceProperty);
			set => SetValue(OriginalPurchasePriceProperty, value);
		}

		public double? Discount
		{
			get => (double?)GetValue(DiscountProperty);
			set => SetValue(DiscountProperty, value);
		}

		public bool IsBestValue
		{
			get => (bool)GetValue(IsBestValueProperty);
			set => SetValue(IsBestValueProperty, value);
		}

		public PurchaseStatus? PurchaseStatus
		{
			get => (PurchaseStatus?)GetValue(PurchaseStatusProperty);
			set => SetValue(PurchaseStatusProperty, value);
		}

		public Bundle()
		{
			// Builds the view's visual tree from the XAML, which the attribute above compiles at
			// build time.
			InitializeComponent();
		}



		/// <summary>
		/// Each handler receives the changed object plus its old and new values as object, so
		/// reading them needs a cast.
		/// </summary>
		private static void TitlePropertyChanged(BindableObject bindable,
													 object oldValue,
													 object newValue)
		{
		}

		private static void BundleContentPropertyChanged(BindableObject bindable,
															object oldValue,
															object newValue)
		{
		}

		private static void IsFreePropertyChanged(BindableObject bindable,
													 object oldValue,
													 object newValue)
		{
		}

		private static void PurchaseCurrencyPropertyChanged(BindableObject bindable,
															object oldValue,
															object newValue)
		{
		}

		private static void PurchasePricePropertyChanged(BindableObject bindable,
															object oldValue,
															object newValue)
		{
		}

		private static void OriginalPurchasePricePropertyChanged(BindableObject bindable,
															object oldValue,
															object newValue)
		{
		}

		private static void DiscountPropertyChanged(BindableObject bindable,
															object oldValue,
															object newValue)
		{
		}

		private static void IsBestValuePropertyChanged(BindableObject bindable,
														 object oldValue,
														 object newValue)
		{
		}

		private static void PurchaseStatusPropertyChanged(BindableObject bindable,
														 object oldValue,
														 object newValue)
		{
		}
	}
}
