/*
 * Builds a popup view showing the missing coin count and a tappable price whose taps run the
 * caller's buy command.
 */
using Talvoto.BeatMyTeam.XF.Controls;
using Prism.Commands;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MissingCoins : ContentView
    {
        public MissingCoins(int missingCoin, int labelPrice, DelegateCommand buyCommand)
        {
            // Must run first, since it creates customPrice and labelMissingCoin from the XAML.
            InitializeComponent();

            customPrice.TappedCommand = buyCommand;
            // The # pattern groups digits by culture, so 1234567 shows as 1,234,567 in English;
            // zero gives an empty string.
            customPrice.Price = labelPrice.ToString("###,###,###") ?? "";
            labelMissingCoin.Text = missingCoin.ToString("###,###,###") ?? "";
        }
    }
}
