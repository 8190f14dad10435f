/*
 * Builds in code the item template for a prize group: a header tab with a bound title, above a
 * scrollable panel of prizes wrapped four columns wide. CreatePrizeGroupTemplate wraps
 * CreatePrizeGroupView, so each templated item gets its own view tree, whose bindings read Header
 * and Prizes from that item. Sizes, paddings and font sizes come from markup extensions evaluated
 * directly through Provide. The prize item template is looked up by key through FindResource.
 */
using Talvoto.BeatMyTeam.XF.Extensions;

using AiForms.Layouts;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views
{
    public partial class PromoteDemote : ContentView
    {
        private static readonly Color HeaderTabColor = Color.FromHex("#593D22");
        private static readonly Color PanelColor = Color.FromHex("#11FFFFFF");

        private DataTemplate CreatePrizeGroupTemplate()
        {
            // The factory delegate runs each time a view is created, so no control is shared
            // between items.
            return new DataTemplate(CreatePrizeGroupView);
        }

        private object CreatePrizeGroupView()
        {
            var root = new StackLayout
            {
                Margin = Provide<Thickness>(new ThicknessExtension { Parameter = new Thickness(5, 0, 5, 5) })
            };

            var headerGrid = new Grid();

            var headerTab = new PancakeView
            {
                CornerRadius = new CornerRadius(20, 20, 0, 0),
                BackgroundColor = HeaderTabColor,
                HeightRequest = Provide<double>(new WidthExtension { Parameter = "1" }),
                VerticalOptions = LayoutOptions.Start
            };
            // Neither the tab nor the frame added below gets a row or column, so both sit in the
            // grid's single cell, and the frame, added later, draws on top of the tab.
            headerGrid.Children.Add(headerTab);

            var headerLabel = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                FontSize = Provide<double>(new FontSizeExtension { Parameter = FontSizeType.Medium })
            };
            headerLabel.SetBinding(Label.TextProperty, "Header");

            var headerFrame = new Frame
            {
                BackgroundColor = PanelColor,
                Padding = Provide<Thickness>(new ThicknessExtension { Parameter = new Thickness(1, 2) }),
                HeightRequest = Provide<double>(new WidthExtension { Parameter = "6" }),
                Content = headerLabel
            };
            headerGrid.Children.Add(headerFrame);

            root.Children.Add(headerGrid);

            var prizesLayout = new RepeatableWrapLayout
            {
                UniformColumns = 4,
                Padding = Provide<Thickness>(new ThicknessExtension { Parameter = new Thickness(1) }),
                ItemTemplate = FindResource("ComponentTemplate") as DataTemplate
            };
            prizesLayout.SetBinding(RepeatableWrapLayout.ItemsSourceProperty, "Prizes");

            var prizesScroll = new ScrollView
            {
                VerticalScrollBarVisibility = ScrollBarVisibility.Never,
                Content = prizesLayout
            };

            var prizesFrame = new Frame
            {
                BackgroundColor = PanelColor,
                Content = prizesScroll
            };

            root.Children.Add(prizesFrame);

            return root;
        }

        private object FindResource(string key)
        {
            // This view's own Resources are searched before the application-wide dictionary, so a
            // local entry with the same key wins. The method returns null when neither dictionary
            // has the key.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;

            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;

            return null;
        }

        private static T Provide<T>(IMarkupExtension extension)
        {
            // ProvideValue gets a null service provider here. The result is cast straight to T, so
            // a value of another type throws InvalidCastException.
            return (T)extension.ProvideValue(null);
        }
    }
}
