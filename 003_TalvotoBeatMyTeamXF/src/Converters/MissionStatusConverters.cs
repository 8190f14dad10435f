/*
 * Three converters that pick collectibles-mission views from MainViewModel state and ignore the
 * bound value. Each expects the ConverterParameter to be a ContentView whose BindingContext is
 * exactly MainViewModel, so a subclass fails the GetType check, and each returns null otherwise.
 * The view model is read directly, so the choice is only refreshed when the binding runs the
 * converter again.
 */
using System;
using System.Globalization;
using Talvoto.BeatMyTeam.API.DTOs.CollectiblesService;
using Talvoto.BeatMyTeam.XF.ViewModels;
using Talvoto.BeatMyTeam.XF.Views.Templates.NFTBanner;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Converters
{
    public class NFTMissionProgressTemplate : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (parameter == null) return null;

            if (!(parameter is ContentView CV)) return null;

            if (CV.BindingContext.GetType() == typeof(MainViewModel))
            {
                // The 100 threshold is inclusive: 100 gives the claim view, while 99 keeps the
                // progress bar.
                if ((CV.BindingContext as MainViewModel).CollectiblesMission.ProgressPercent >= 100) return new NFTClaim();
                else return new NFTProgressBar();
            }
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }

    public class NFTMissionImage : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (parameter == null) return null;

            if (!(parameter is ContentView CV)) return null;

            if (CV.BindingContext.GetType() == typeof(MainViewModel))
            {
                // Uses the same inclusive threshold as NFTMissionProgressTemplate, but picks the
                // banner image instead of the template.
                if ((CV.BindingContext as MainViewModel).CollectiblesMission.ProgressPercent >= 100) return new NFTBannerClaimImage();
                else return new NFTBannerActiveImage();
            }
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }

    public class NFTMissionTemplate : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {

            if (parameter == null) return null;

            if (!(parameter is ContentView CV)) return null;

            if (CV.BindingContext.GetType() == typeof(MainViewModel))
            {
                var nftVM = (CV.BindingContext as MainViewModel).CollectiblesViewModel;

                // A received collectible takes precedence. While it is set, GivenOutCollectible is
                // never checked, and any status other than Creating or MintedInAssetFolder falls
                // through to null.
                if (nftVM.ReceivedCollectible != null)
                {
                    if (nftVM.ReceivedCollectible.Status == CollectibleStatus.Creating) return new NFTInProgress();

                    else if (nftVM.ReceivedCollectible.Status == CollectibleStatus.MintedInAssetFolder) return new NFTReceiptLink();
                }
                else if (nftVM.GivenOutCollectible != null)
                {
                    // Reached only when there is no received collectible.
                    return new NFTGivenOut();
                }
            }
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
