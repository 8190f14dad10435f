/*
 * Holds one booster's display and purchase state for binding. Every settable property except Id
 * and IsDeck stores its value through SetProperty from BindingModelBase.
 */
using Talvoto.BeatMyTeam.API.DTOs.Enums;
using Talvoto.BeatMyTeam.XF.Helpers;

namespace Talvoto.BeatMyTeam.XF.BindingModels
{
    public class BoosterInfoBindingModel : BindingModelBase
    {
        /// <summary>
        /// Copies and Quantity are separate counters. Only Quantity gets a starting value, which
        /// the constructor sets.
        /// </summary>
        private int _copies;
        public int Copies
        {
            get => _copies;
            set => SetProperty(ref _copies, value);
        }

        private int _Quantity;
        public int Quantity
        {
            get => _Quantity;
            set => SetProperty(ref _Quantity, value);
        }

        private string _name;
        public string Name
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }

        private BoosterType _type;
        public BoosterType Type
        {
            get => _type;
            set => SetProperty(ref _type, value);
        }

        private string _icon;
        public string Icon
        {
            get => _icon;
            set => SetProperty(ref _icon, value);
        }

        private string _description;
        public string Description
        {
            get => _description;
            set => SetProperty(ref _description, value);
        }

        private bool _buyIsVisible;
        public bool BuyIsVisible
        {
            get => _buyIsVisible;
            set => SetProperty(ref _buyIsVisible, value);
        }

        /// <summary>
        /// Both prices are nullable, so a booster may carry no price at all. The current and
        /// initial amounts are stored independently, and nothing here keeps them in step.
        /// </summary>
        private double? _purchasePriceAmount;
        public double? PurchasePriceAmount
        {
            get => _purchasePriceAmount;
            set => SetProperty(ref _purchasePriceAmount, value);
        }

        private double? _initialPurchasePriceAmount;
        public double? InitialPurchasePriceAmount
        {
            get => _initialPurchasePriceAmount;
            set => SetProperty(ref _initialPurchasePriceAmount, value);
        }

        /// <summary>
        /// Null until a purchase currency is assigned.
        /// </summary>
        private BoosterPurchaseCurrency? _purchasePriceCurrency;
        public BoosterPurchaseCurrency? PurchasePriceCurrency
        {
            get => _purchasePriceCurrency;
            set => SetProperty(ref _purchasePriceCurrency, value);
        }

        /// <summary>
        /// Id and IsDeck can only be assigned from inside this assembly, and unlike the other
        /// members they do not go through SetProperty.
        /// </summary>
        public long Id { get; internal set; }
        public bool IsDeck { get; internal set; }

        private string _tip;
        public string Tip
        {
            get => _tip;
            set => SetProperty(ref _tip, value);
        }

        private bool _isTipVisible;
        public bool IsTipVisible
        {
            get => _isTipVisible;
            set => SetProperty(ref _isTipVisible, value);
        }

        /// <summary>
        /// Quantity starts at 1 and is assigned through its property, so this first value also
        /// passes through SetProperty. Every other member keeps its type's default of 0, false or
        /// null.
        /// </summary>
        public BoosterInfoBindingModel()
        {
            Quantity = 1;
        }
    }
}
