/*
 * Builds a data template whose content is a collection view bound to the binding context's
 * Contests, with items drawn using a template found by a resource lookup. When the list is empty,
 * it shows a centered label; tapping the label runs the bound JoinSomeMoreCommand. A short padded
 * grid is set as the list footer.
 */
using Talvoto.BeatMyTeam.XF.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views
{
    public partial class Contests : Grid
    {
        private DataTemplate CreateContestsListTemplate()
        {
            return new DataTemplate(() =>
            {
                var contestsList = new CollectionView();
                contestsList.SetBinding(ItemsView.ItemsSourceProperty, "Contests");
                // The lookup runs each time the template is instantiated, and a missing key gives
                // a null ItemTemplate.
                contestsList.ItemTemplate = (DataTemplate)FindResource("ContestContentTemplate");

                var joinMoreLabel = new Label();
                joinMoreLabel.SetBinding(Label.TextProperty, "JoinMoreContest");
                // The extension is called directly with a null service provider, and its result is
                // unboxed, so it must return a double.
                joinMoreLabel.FontSize = (double)((IMarkupExtension)new FixedFontSizeExtension { Parameter = 14d }).ProvideValue(null);
                joinMoreLabel.Margin = (Thickness)((IMarkupExtension)new ThicknessExtension { Parameter = new Thickness(10d, 10d, 10d, 0d) }).ProvideValue(null);
                joinMoreLabel.HorizontalTextAlignment = TextAlignment.Center;

                var joinMoreTap = new TapGestureRecognizer();
                joinMoreTap.SetBinding(TapGestureRecognizer.CommandProperty, "JoinSomeMoreCommand");
                joinMoreLabel.GestureRecognizers.Add(joinMoreTap);

                contestsList.EmptyView = new ContentView { Content = joinMoreLabel };

                var footer = new Grid();
                // The string parameter is passed as is, and the cast requires a double result.
                footer.HeightRequest = (double)((IMarkupExtension)new WidthExtension { Parameter = "20" }).ProvideValue(null);
                footer.Padding = (Thickness)((IMarkupExtension)new ThicknessExtension { Parameter = new Thickness(0d, 5d, 0d, 0d) }).ProvideValue(null);
                contestsList.Footer = footer;

                return contestsList;
            });
        }

        /// <summary>
        /// Walks up the element tree from this control, so the nearest scope that defines the key
        /// wins. It then falls back to application resources and returns null if the key is not
        /// found.
        /// </summary>
        private object FindResource(string key)
        {
            Element element = this;
            while (element != null)
            {
                if (element is VisualElement visual && visual.Resources != null && visual.Resources.TryGetValue(key, out var value))
                    return value;
                element = element.Parent;
            }

            var application = Application.Current;
            if (application != null && application.Resources != null && application.Resources.TryGetValue(key, out var appValue))
                return appValue;

            return null;
        }
    }
}
