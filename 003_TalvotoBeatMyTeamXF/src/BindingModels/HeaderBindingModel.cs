/*
 * Holds the header's coin and diamond balances and the user's division text and image. Setting
 * Coin or Diamond writes the value into Settings.UserInfo, stores it, and then raises a change for
 * UserCoins or UserDiamonds. Those two strings are formatted from the numbers on every read. When
 * the value really changes, the setter first sets IsCoin or IsDiamond to true and then straight
 * back to false.
 */
using System;
using Talvoto.BeatMyTeam.XF.Helpers;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.BindingModels
{
    public class HeaderBindingModel : BindingModelBase
    {
        private int _coin;
        private int _diamond;
        private bool _isCoin;
        private bool _isDiamond;
        private string _userDivision;
        private ImageSource _userDivisionImage;

        public bool IsCoin
        {
            get
            {
                return _isCoin;
            }
            set
            {
                SetProperty(ref _isCoin, value);
            }
        }
        public bool IsDiamond
        {
            get
            {
                return _isDiamond;
            }
            set
            {
                SetProperty(ref _isDiamond, value);
            }
        }
        public string UserDivision
        {
            get
            {
                return _userDivision;
            }
            set
            {
                SetProperty(ref _userDivision, value);
            }
        }
        public string UserCoins
        {
            get
            {
                // The int is widened to double for Converter.ToFormattedString, and the string is
                // rebuilt on every read.
                return Converter.ToFormattedString(Convert.ToDouble(Coin));
            }
        }

        public string UserDiamonds
        {
            get
            {
                return Converter.ToFormattedString(Convert.ToDouble(Diamond));
            }
        }
        public ImageSource UserDivisionImage
        {
            get
            {
                return _userDivisionImage;
            }
            set
            {
                SetProperty(ref _userDivisionImage, value);
            }
        }
        public int Coin
        {
            get
            {
                return _coin;
            }
            set
            {
                // Only a differing value toggles the flag. It always ends false, so bindings see
                // it go true and then false within a single set.
                if (_coin != value)
                {
                    IsCoin = true;
                    IsCoin = false;
                }
                // Settings.UserInfo is written on every set, even when the value is unchanged, and
                // before the local field; a null UserInfo throws here before anything is stored.
                Settings.UserInfo.Coins = value;
                SetProperty(ref _coin, value);
                // UserCoins has no field of its own, so its change is raised by hand, and only
                // after _coin is updated so that bindings re-read the new balance.
                RaisePropertyChanged("UserCoins");
            }
        }
        public int Diamond
        {
            get
            {
                return _diamond;
            }
            set
            {
                if (_diamond != value)
                {
                    IsDiamond = true;
                    IsDiamond = false;
                }
                // Same order as Coin: the settings copy first, then the field, then the formatted
                // UserDiamonds notice.
                Settings.UserInfo.Diamonds = value;
                SetProperty(ref _diamond, value);
                RaisePropertyChanged("UserDiamonds");
            }
        }
    }
}
