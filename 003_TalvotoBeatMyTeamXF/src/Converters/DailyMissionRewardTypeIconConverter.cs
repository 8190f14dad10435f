using System;
using System.Globalization;
using Talvoto.BeatMyTeam.API.DTOs.MissionService;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Converters
{
    /// <summary>
    /// Small icon of a mission reward from its type: the mission coin or diamond for currencies (hard
    /// currency is diamonds, as in the prize claim), the cards icon for every card, booster or pack
    /// reward.
    /// </summary>
    public class DailyMissionRewardTypeIconConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }
            switch ((RewardTypes)value)
            {
                case RewardTypes.Coins:
                case RewardTypes.SoftCurrency:
                    return "mission_coin";
                case RewardTypes.Diamonds:
                case RewardTypes.HardCurrency:
                    return "mission_diamond";
                default:
                    return "icon_cards";
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
