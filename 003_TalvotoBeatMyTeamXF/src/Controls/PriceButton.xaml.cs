/*
 * A price button whose bindable properties are copied into named child views (imgCurrency,
 * labelPrice, extraLabel, backgroundImage) that InitializeComponent builds from the XAML. Each
 * property has a static changed callback that casts the bindable to PriceButton and updates its
 * matching child only when the new value is non-null. Setting a property back to null therefore
 * leaves the previous text, color or image on screen.
 */
using FFImageLoading.Forms;
using Talvoto.BeatMyTeam.XF.Helpers;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Controls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PriceButton : CustomMrGrid
	{

		/// <summary>
		/// Fills extraLabel's text, but the Price callback may hide that label whatever this value
		/// is.
		/// </summary>
		public static readonly BindableProperty ExtraTextProperty = BindableProperty.Create("ExtraText", typeof(string), typeof(PriceButton), null, Xamarin.Forms.BindingMode.TwoWay, null, ExtraTextPropertyChanged, null, null);
		public string ExtraText
		{
			get { return (string)GetValue(ExtraTextProperty); }
			set
			{
				SetValue(ExtraTextProperty, value);
			}
		}

		public static readonly BindableProperty PriceProperty = BindableProperty.Create("Price", typeof(string), typeof(PriceButton), null, Xamarin.Forms.BindingMode.TwoWay, null, PricePropertyChanged, null, null);
		public string Price
		{
			get { return (string)GetValue(PriceProperty); }
			set
			{
				SetValue(PriceProperty, value);
			}
		}

		public static readonly BindableProperty PriceTextColorProperty = BindableProperty.Create("PriceTextColor", typeof(string), typeof(PriceButton), null, Xamarin.Forms.BindingMode.TwoWay, null, PriceTextColorPropertyChanged, null, null);
		public string PriceTextColor
		{
			get {
				return (string)GetValue(PriceTextColorProperty); }
			set
			{
				SetValue(PriceTextColorProperty, value);
			}
		}

		public static readonly BindableProperty BackgroundImageProperty = BindableProperty.Create("BackgroundImage", typeof(ImageSource), typeof(PriceButton), null, Xamarin.Forms.BindingMode.TwoWay, null, BackgroundImagePropertyChanged, null, null);
		public Xamarin.Forms.ImageSource BackgroundImage
		{
			get { return (Xamarin.Forms.ImageSource)GetValue(BackgroundImageProperty); }
			set
			{
				SetValue(BackgroundImageProperty, value);
			}
		}


		public static readonly BindableProperty CurrencyImageProperty = BindableProperty.Create("CurrencyImage", typeof(ImageSource), typeof(PriceButton), null, Xamarin.Forms.BindingMode.TwoWay, null, CurrencyImagePropertyChanged, null, null);

		public Xamarin.Forms.ImageSource CurrencyImage
		{
			get { return (Xamarin.Forms.ImageSource)GetValue(CurrencyImageProperty); }
			set
			{
				SetValue(CurrencyImageProperty, value);
			}
		}


		/// <summary>
		/// Creates the named child views that every changed callback writes to.
		/// </summary>
		public PriceButton()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Besides setting the source, this makes imgCurrency visible; nothing here hides it again.
		/// </summary>
		private static void CurrencyImagePropertyChanged(BindableObject bindable, object oldValue, object newValue)
		{
			PriceButton priceButton = (PriceButton)bindable;

			if (newValue != null && priceButton != null)
			{
				priceButton.imgCurrency.Source = (ImageSource)newValue;
				priceButton.imgCurrency.IsVisible = true;
			}
		}

		/// <summary>
		/// The label shows newValue.ToString() as is.
		/// </summary>
		private static void PricePropertyChanged(BindableObject bindable, object oldValue, object newValue)
		{
			PriceButton priceButton = (PriceButton)bindable;

			if (newValue != null && priceButton != null)
			{
				priceButton.labelPrice.Text = newValue.ToString();
				// A price containing the translated "Rials" text hides extraLabel; no code here
				// makes it visible again if the price later changes.
				if (newValue.ToString().Contains(Translations.Get("Rials")))
				{
					priceButton.extraLabel.IsVisible = false;
				}
					
			}
		}

		/// <summary>
		/// The color arrives as a string, so it is parsed here rather than bound directly.
		/// </summary>
		private static void PriceTextColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
		{
		PriceButton priceButton = (PriceButton)bindable;

			if (newValue != null && priceButton != null)
			{
				// A value such as "#FF0000" goes through Color.FromHex, while a named value such
				// as "Red" goes through ColorTypeConverter, which throws if it cannot parse the
				// string.
				if (newValue.ToString().StartsWith("#"))
				{
					priceButton.labelPrice.TextColor = Color.FromHex(newValue.ToString());
				}else
				{ 
					priceButton.labelPrice.TextColor = (Color)new ColorTypeConverter().ConvertFromInvariantString(newValue.ToString());
				}
				
			}
		}

		/// <summary>
		/// Only the image source is replaced; its visibility is left unchanged.
		/// </summary>
		private static void BackgroundImagePropertyChanged(BindableObject bindable, object oldValue, object newValue)
		{
			PriceButton priceButton = (PriceButton)bindable;

			if (newValue != null && priceButton != null)
			{
				priceButton.backgroundImage.Source = (ImageSource)newValue;

			}
		}

		private static void ExtraTextPropertyChanged(BindableObject bindable, object oldValue, object newValue)
		{
			PriceButton priceButton = (PriceButton)bindable;

			if (newValue != null && priceButton != null)
			{
				priceButton.extraLabel.Text = newValue.ToString();
			}
		}
	}

}
