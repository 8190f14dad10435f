/*
 * Builds a data template where each item is a centred FlexLayout holding a Tiers view whose
 * context follows content rather than the templated item.
 */
using Talvoto.BeatMyTeam.XF.Views.Components.DivisionLeaderboard;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views
{
    public partial class PromoteDemote : ContentView
    {
        private DataTemplate CreateTiersTemplate()
        {
            return new DataTemplate(() =>
            {
                FlexLayout flxTiers = new FlexLayout() { VerticalOptions = LayoutOptions.Center };
                FlexLayout.SetAlignSelf(flxTiers, FlexAlignSelf.Center);
                // The 4-unit top and bottom padding goes through ThicknessExtension's ProvideValue
                // with a null service provider, so the padding is whatever that extension returns.
                flxTiers.Padding = (Thickness)((IMarkupExtension)new Extensions.ThicknessExtension() { Parameter = new Thickness(0, 4, 0, 4) }).ProvideValue(null);
                Tiers tiersHolder = new Tiers();
                // The explicit source overrides the inherited item context, so the Tiers view
                // tracks content's BindingContext.
                tiersHolder.SetBinding(BindingContextProperty, new Binding("BindingContext", source: content));
                flxTiers.Children.Add(tiersHolder);
                return flxTiers;
            });
        }
    }
}
