/*
 * Fills an upgrade-all popup with the total cost and card count, and makes tapping the proceed
 * grid run the caller's command.
 */
using Talvoto.BeatMyTeam.XF.Helpers;
using Prism.Commands;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Views.Popups
{
    public partial class InventoryUpgradeAll : ContentView
    {
        public InventoryUpgradeAll(int _labelTotalCost, int _labelTotalCount, DelegateCommand _gridProceed)
        {
            InitializeComponent();
            gridProceed.TappedCommand = _gridProceed;
            // The custom format groups digits with the current culture's separator, so 1234567
            // shows as 1,234,567.
            labelTotalCost.Text = _labelTotalCost.ToString("###,###,###,###");
            // Index 0 puts the summary label above the children declared in XAML.
            stack.Children.Insert(0, new Label
            {
                Text = string.Format(Translations.Get("Upgrading x cards to the max level"), _labelTotalCount),
                TextType = TextType.Html,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                FontSize = 13
            });
        }
    }
}
