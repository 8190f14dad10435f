/*
 * Turns one UserBundleDto into a bindable bundle item. The constructor copies identity, pricing
 * and purchase state out of the nested BundleGroupBundle.Bundle, then calls SetTitle and
 * SetContent to fill the title and content that depend on the bundle type. Content becomes either
 * a list of prize entries or a single player upgrade; for an upgrade, the formatted price string
 * is pushed into it afterwards. No purchase happens here: BuyCommand only broadcasts this instance
 * through MessagingCenter to whichever subscriber listens for MessagingEvents.BuyBundle.
 */
using System;
using Talvoto.BeatMyTeam.API.DTOs.Bundles;
using Talvoto.BeatMyTeam.API.DTOs.Bundles.BundleContents;
using Talvoto.BeatMyTeam.API.DTOs.CoreService;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using Talvoto.BeatMyTeam.XF.Events;
using Talvoto.BeatMyTeam.XF.Helpers;
using Newtonsoft.Json;
using Prism.Commands;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.BindingModels
{
    public class BundleBindingModel : BindingModelBase
    {
        private long _id;
        public long Id
        {
            get => _id;
            set => SetProperty(ref _id, value);
        }

        private string _name;
        public string Name
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }

        private BundleType _type;
        public BundleType Type
        {
            get => _type;
            set => SetProperty(ref _type, value);
        }

        private string _title;
        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }

        /// <summary>
        /// Holds an ObservableCollection&lt;PrizeContentBindingModel&gt; for Prize bundles and a
        /// PlayerUpgradeContentBindingModel for PlayerUpgrade bundles. It stays null for any other
        /// bundle type.
        /// </summary>
        private object _content;
        public object Content
        {
            get => _content;
            set => SetProperty(ref _content, value);
        }

        private bool _isBestValue;
        public bool IsBestValue
        {
            get => _isBestValue;
            set => SetProperty(ref _isBestValue, value);
        }

        private bool _isFree;
        public bool IsFree
        {
            get => _isFree;
            set => SetProperty(ref _isFree, value);
        }

        private BundlePurchaseCurrency? _purchaseCurrency;
        public BundlePurchaseCurrency? PurchaseCurrency
        {
            get => _purchaseCurrency;
            set => SetProperty(ref _purchaseCurrency, value);
        }

        private double _purchasePriceAmount;
        public double PurchasePriceAmount
        {
            get => _purchasePriceAmount;
            set => SetProperty(ref _purchasePriceAmount, value);
        }

        /// <summary>
        /// Display text of the price, built once in the constructor. Setting PurchasePriceAmount
        /// later does not rebuild it.
        /// </summary>
        private string _purchasePrice;
        public string PurchasePrice
        {
            get => _purchasePrice;
            set => SetProperty(ref _purchasePrice, value);
        }

        private double? _originalPurchasePrice;
        public double? OriginalPurchasePrice
        {
            get => _originalPurchasePrice;
            set => SetProperty(ref _originalPurchasePrice, value);
        }

        private double? _discount;
        public double? Discount
        {
            get => _discount;
            set => SetProperty(ref _discount, value);
        }

        /// <summary>
        /// Scales the stored discount by 100, so 0.25 gives 25. Discount must have a value, because
        /// Value on a null nullable throws InvalidOperationException.
        /// </summary>
        public double DiscountPercentage => Discount.Value * 100;

        private bool _isPurchased;
        public bool IsPurchased
        {
            get => _isPurchased;
            set => SetProperty(ref _isPurchased, value);
        }

        private DelegateCommand _buyCommand;
        public DelegateCommand BuyCommand
        {
            get => _buyCommand;
            set => SetProperty(ref _buyCommand, value);
        }

        private DelegateCommand _InfoCommand;
        public DelegateCommand InfoCommand
        {
            get => _InfoCommand;
            set => SetProperty(ref _InfoCommand, value);
        }

        private bool _InfoIsVisible;
        public bool InfoIsVisible
        {
            get => _InfoIsVisible;
            set => SetProperty(ref _InfoIsVisible, value);
        }

        public BundleBindingModel(UserBundleDto userBundle)
        {
            // The constructor writes backing fields directly, so these first values do not go
            // through SetProperty. Only InfoCommand below is assigned through its property.
            _id = userBundle.Id;
            _name = userBundle.BundleGroupBundle.Bundle.Name;
            _type = userBundle.BundleGroupBundle.Bundle.Type;
            SetTitle(userBundle);
            SetContent(userBundle);
            _isBestValue = userBundle.BundleGroupBundle.IsBestValue;
            _isFree = userBundle.BundleGroupBundle.Bundle.IsFree;
            _purchaseCurrency = userBundle.BundleGroupBundle.Bundle.PurchaseCurrency;
            // Bundle.PurchasePrice must have a value here, or Value throws.
            _purchasePriceAmount = userBundle.BundleGroupBundle.Bundle.PurchasePrice.Value;
            // Whole amounts print with no decimals and fractional ones with two, using
            // English-culture grouping: 1500 gives "1,500", 4.99 gives "4.99" and 2.5 gives
            // "2.50".
            _purchasePrice = userBundle.BundleGroupBundle.Bundle.PurchasePrice.Value % 1 == 0 ? userBundle.BundleGroupBundle.Bundle.PurchasePrice.Value.ToString("N0", new CultureInfo("en")) : userBundle.BundleGroupBundle.Bundle.PurchasePrice.Value.ToString("N2", new CultureInfo("en"));
            _originalPurchasePrice = userBundle.BundleGroupBundle.Bundle.OriginalPurchasePrice;
            _discount = userBundle.BundleGroupBundle.Bundle.Discount;
            // True only when the status is Redeemed. A null status or any other value leaves the
            // bundle unpurchased.
            _isPurchased = userBundle.PurchaseStatus.HasValue && userBundle.PurchaseStatus.Value == PurchaseStatus.Redeemed;
            _buyCommand = new DelegateCommand(Buy);
            // This must run after SetContent and after _purchasePrice is set, because it copies
            // that string into the upgrade content, whose own constructor leaves it empty.
            if(_content is PlayerUpgradeContentBindingModel)
            {
                (_content as PlayerUpgradeContentBindingModel).PurchasePrice = PurchasePrice;
            }
            // Each run flips InfoIsVisible, so one command both shows and hides the info.
            InfoCommand = new DelegateCommand(() => InfoIsVisible = !InfoIsVisible);
        }

        private void SetTitle(UserBundleDto userBundle)
        {
            // Only Prize bundles get a title, looked up in Translations with the bundle name as
            // key. Other types leave _title null.
            switch (userBundle.BundleGroupBundle.Bundle.Type)
            {
                case BundleType.Prize:
                    _title = Translations.Get(userBundle.BundleGroupBundle.Bundle.Name);
                    break;
            }
        }

        private void SetContent(UserBundleDto userBundle)
        {
            switch (userBundle.BundleGroupBundle.Bundle.Type)
            {
                // Prize content is read from the bundle's Content JSON and sorted by PrizeType
                // descending. Upgrade content comes instead from the user bundle's own
                // BundleContent JSON.
                case BundleType.Prize:
                    _content = new ObservableCollection<PrizeContentBindingModel>(JsonConvert.DeserializeObject<List<PrizeContent>>(userBundle.BundleGroupBundle.Bundle.Content).OrderByDescending(b => b.PrizeType).Select(p => new PrizeContentBindingModel(p)));
                    break;
                case BundleType.PlayerUpgrade:
                    _content = new PlayerUpgradeContentBindingModel(JsonConvert.DeserializeObject<PlayerUpgradeContent>(userBundle.BundleContent));
                    break;
            }
        }

        private void Buy()
        {
            // Passes this instance as both sender and argument, so a subscriber receives the whole
            // bundle, including its Id and prices.
            MessagingCenter.Send<object, BundleBindingModel>(this, MessagingEvents.BuyBundle, this);
        }
    }
}
