/*
 * Holds display state for one diamond pack: quantity, image and price raise change notifications
 * through SetProperty, while the two layout heights are fixed at construction from screen-width
 * conversions of constant sizes.
 */
using FFImageLoading.Transformations;
using Talvoto.BeatMyTeam.Services;
using Talvoto.BeatMyTeam.XF.Helpers;
using Plugin.InAppBilling;
using System;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.BindingModels
{
	public class DiamondInfoBindingModel : BindingModelBase
	{
		private ImageSource _image;
		private string _quantity;
		private string _purchasePriceAmount;
		public string Quantity { get => _quantity; set => SetProperty(ref _quantity, value); }
		public ImageSource Image { get => _image; set => SetProperty(ref _image, value); }
		public string PurchasePriceAmount { get => _purchasePriceAmount; set => SetProperty(ref _purchasePriceAmount, value); }
		/// <summary>
		/// Plain auto-properties that raise no notification, so a later assignment does not refresh
		/// bound views.
		/// </summary>
		public double ContainerHeight { get; set; }
		public double HeaderBarRowHeight { get; set; }
		public ShopDiamondPackBindingModel Obj { get; set; }
		/// <summary>
		/// The internal setters leave these flags writable only within this assembly.
		/// </summary>
		public bool IsWaiting { get; internal set; }
		public bool IsLogin { get; internal set; }
		public DiamondInfoBindingModel()
		{
			ContainerHeight = Converter.ToScreenWidth(70);
			HeaderBarRowHeight = Converter.ToScreenWidth(10);
		}
	}
}
