/*
 * Builds, in code, the view for one week-day cell. The cell is a grid holding a background image
 * and two labels, all bound to the item's IsDisabled, IsActive, Number and CustomTappedCommand
 * values. Styling comes from named resources and markup extensions. FindResource looks a key up in
 * the parentValues elements and then in the application resources. ProvideValue evaluates each
 * extension without a service provider.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FFImageLoading.Forms;
using Talvoto.BeatMyTeam.XF.Extensions;

namespace Talvoto.BeatMyTeam.XF.Views
{
    public partial class NewContests : Grid
    {
        private sealed partial class WeekDayTemplate
        {
            /// <summary>
            /// Each call creates a new, independent element tree. If any resource key is missing,
            /// FindResource throws partway through and nothing is returned.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var content = new Grid { StyleId = "content" };
                var backgroundImage = new CachedImage { StyleId = "backgroundImage" };
                var labelDay = new Label { StyleId = "labelDay" };
                var labelNumber = new Label { StyleId = "labelNumber" };

                // Rows are sized 5*, 35*, 55* and 5*. The image spans rows 1 and 2. The day label
                // sits at the bottom of row 1 and the number at the top of row 2, so the two texts
                // meet at the boundary between the middle rows.
                content.SetValue(Grid.RowDefinitionsProperty, new RowDefinitionCollectionTypeConverter().ConvertFromInvariantString("5*,35*,55*,5*"));
                content.HeightRequest = (double)ProvideValue(new WidthExtension { Parameter = "25" });

                // Opacity and IsEnabled both come from IsDisabled. IsEnabled goes through an
                // inverse converter, so a disabled cell is dimmed and also stops responding to
                // taps.
                content.SetBinding(VisualElement.OpacityProperty, new Binding("IsDisabled", converter: (IValueConverter)FindResource("IsDisableConverter")));
                content.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsDisabled", converter: (IValueConverter)FindResource("InverseBoolConverter")));

                content.Padding = (Thickness)ProvideValue(new ThicknessExtension { Parameter = new Thickness(0.5, 0) });

                // The converter gets the content grid itself as its parameter, so it can act on
                // the element directly.
                content.SetBinding(Element.AutomationIdProperty, new Binding("IsActive", converter: (IValueConverter)FindResource("WeekDayScaleConverter"), converterParameter: content));

                var tapGesture = new TapGestureRecognizer();
                // No CommandParameter is set, so the bound command always runs with a null
                // parameter.
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("CustomTappedCommand"));
                content.GestureRecognizers.Add(tapGesture);

                backgroundImage.SetValue(Grid.RowProperty, 1);
                backgroundImage.SetValue(Grid.RowSpanProperty, 2);
                backgroundImage.SetBinding(CachedImage.SourceProperty, new Binding("IsActive", converter: (IValueConverter)FindResource("WeekDayActiveConveter")));
                backgroundImage.SetValue(CachedImage.AspectProperty, Aspect.Fill);
                content.Children.Add(backgroundImage);

                labelDay.SetValue(Grid.RowProperty, 1);
                labelDay.FontFamily = (string)FindResource("SemiBoldFont");
                labelDay.FontSize = (double)ProvideValue(new FixedFontSizeExtension { Parameter = 12d });
                labelDay.Text = (string)ProvideValue(new TranslationExtension { Text = "Day" });
                labelDay.SetBinding(Label.TextColorProperty, new Binding("IsActive", converter: (IValueConverter)FindResource("WekekDayTextColorConverter")));
                labelDay.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Center);
                labelDay.SetValue(View.VerticalOptionsProperty, LayoutOptions.End);
                content.Children.Add(labelDay);

                labelNumber.SetBinding(Label.TextProperty, new Binding("Number"));
                labelNumber.SetValue(Grid.RowProperty, 2);
                labelNumber.FontFamily = (string)FindResource("BoldFont");
                labelNumber.FontSize = (double)ProvideValue(new FixedFontSizeExtension { Parameter = 18d });
                labelNumber.SetValue(Label.TextColorProperty, new Color(0.8823529481887817, 0.9098039269447327, 0.9647058844566345, 1));
                labelNumber.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Center);
                labelNumber.SetValue(View.VerticalOptionsProperty, LayoutOptions.Start);
                labelNumber.TranslationY = (double)ProvideValue(new WidthExtension { Parameter = "1" });
                content.Children.Add(labelNumber);

                return content;
            }

            /// <summary>
            /// Passing a null service provider means this only works for extensions that can
            /// produce a value without one.
            /// </summary>
            private static object ProvideValue(IMarkupExtension extension)
            {
                return extension.ProvideValue(null);
            }

            /// <summary>
            /// Each VisualElement in parentValues is checked in order and the first match wins.
            /// Entries that are not VisualElements are skipped. If parentValues is null, the search
            /// goes straight to the application resources.
            /// </summary>
            private object FindResource(string key)
            {
                if (parentValues != null)
                {
                    foreach (var parent in parentValues)
                    {
                        if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var value))
                            return value;
                    }
                }

                if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out var appValue))
                    return appValue;

                // An unknown key fails the same way an unresolved StaticResource does when XAML is
                // loaded.
                throw new XamlParseException($"StaticResource not found for key {key}");
            }
        }
    }
}
