using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Talvoto.BeatMyTeam.API.DTOs.CoreService;
using Talvoto.BeatMyTeam.XF.BindingModels;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Converters
{
    /// <summary>
    /// Turns a bundle group's Bundles into what the weekly bundle card shows: its first bundle, the
    /// pack it gives (PrizeType) and the diamond and coin amounts that come with the pack.
    /// </summary>
    public class WeeklyBundleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var bundle = (value as IEnumerable<BundleBindingModel>)?.FirstOrDefault();
            if (bundle == null)
                return null;

            var contents = (bundle.Content as IEnumerable<PrizeContentBindingModel>) ?? Enumerable.Empty<PrizeContentBindingModel>();

            return new WeeklyBundle
            {
                Bundle = bundle,
                PrizeType = contents.Where(c => c.PrizeType != PrizeType.Hc && c.PrizeType != PrizeType.Sc).Select(c => c.PrizeType).FirstOrDefault(),
                DiamondQuantity = contents.FirstOrDefault(c => c.PrizeType == PrizeType.Hc)?.Quantity,
                CoinQuantity = contents.FirstOrDefault(c => c.PrizeType == PrizeType.Sc)?.Quantity
            };
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }

        /// <summary>
        /// The binding context of the weekly bundle card.
        /// </summary>
        public class WeeklyBundle
        {
            public BundleBindingModel Bundle { get; set; }

            public PrizeType PrizeType { get; set; }

            public string DiamondQuantity { get; set; }

            public string CoinQuantity { get; set; }
        }
    }
}
