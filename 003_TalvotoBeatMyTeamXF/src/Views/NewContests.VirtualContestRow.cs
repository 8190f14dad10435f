/*
 * Builds, entirely in code, the card view for one virtual contest row: a rounded frame holding a
 * five-column grid with an availability badge, a two-line duration label, a horizontal list of
 * prizes, a join button and an ads button. Every changing value comes from bindings against the
 * row's BindingContext (Availability, IsActive, TrainingDurationText, Duration, PrizeList,
 * JoinText, IsAds and the two tap commands), so the same view tree can show different items.
 * Sizes, margins and font sizes come from calling markup extensions directly through Provide.
 * Converters and font names are looked up by key through GetResource, which searches the element
 * tree before the application resources.
 */
using System;
using System.ComponentModel;
using AiForms.Layouts;
using FFImageLoading.Forms;
using Talvoto.BeatMyTeam.XF.Controls;
using Talvoto.BeatMyTeam.XF.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views
{
    // Learn more about making custom code visible in the Xamarin.Forms previewer
    // by visiting https://aka.ms/xamarinforms-previewer
    [DesignTimeVisible(false)]
    public partial class NewContests : Grid
    {
        /// <summary>
        /// Returns a new, unbound view tree on each call; its bindings resolve once a
        /// BindingContext is set on the card or inherited from a parent.
        /// </summary>
        private View CreateVirtualContestView()
        {
            // Zero padding lets the grid fill the frame, and clipping keeps the children inside
            // the rounded corners.
            var card = new Frame
            {
                Padding = new Thickness(0),
                CornerRadius = Provide<float>(new FloatExtension { Parameter = "1" }),
                BackgroundColor = Color.FromRgb(111, 50, 104),
                IsClippedToBounds = true,
                HeightRequest = Provide<double>(new WidthExtension { Parameter = "10" })
            };

            // Columns 0, 1, 3 and 4 size to their content and column 2 takes whatever width is
            // left, so the prize list absorbs any change in the card's width.
            var content = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };

            // No column is set for the badge, so it sits in column 0.
            var availabilityFrame = new Frame
            {
                BackgroundColor = Color.FromRgb(96, 16, 89),
                WidthRequest = Provide<double>(new WidthExtension { Parameter = "15" }),
                Margin = Provide<Thickness>(new ThicknessExtension { Parameter = new Thickness(1, 1, 0.75, 1) }),
                CornerRadius = Provide<float>(new FloatExtension { Parameter = "1" })
            };
            var availabilityLabel = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = Provide<double>(new FixedFontSizeExtension { Parameter = 9d }),
                FontFamily = (string)GetResource("SemiBoldFont")
            };
            availabilityLabel.SetBinding(Label.TextProperty, "Availability");
            // The same IsActive flag drives the badge text colour here and the join button's state
            // further down, so active and inactive rows change together.
            availabilityLabel.SetBinding(Label.TextColorProperty, new Binding("IsActive", converter: (IValueConverter)GetResource("VirtualTextColorConverter")));
            availabilityFrame.Content = availabilityLabel;
            content.Children.Add(availabilityFrame);

            var durationLabel = new Label
            {
                WidthRequest = Provide<double>(new WidthExtension { Parameter = "16" }),
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center
            };
            Grid.SetColumn(durationLabel, 1);
            var trainingSpan = new Span
            {
                FontFamily = (string)GetResource("SemiBoldFont"),
                FontSize = Provide<double>(new FixedFontSizeExtension { Parameter = 13d })
            };
            trainingSpan.SetBinding(Span.TextProperty, "TrainingDurationText");
            var durationSpan = new Span
            {
                FontSize = Provide<double>(new FixedFontSizeExtension { Parameter = 9d }),
                FontFamily = (string)GetResource("LightFont")
            };
            durationSpan.SetBinding(Span.TextProperty, new Binding("Duration", converter: (IValueConverter)GetResource("VirtualDurationConverter")));
            var formattedText = new FormattedString();
            formattedText.Spans.Add(trainingSpan);
            // The literal line break splits the label into two lines: the training duration text
            // on top in the larger semibold span, and the converted duration below in the smaller
            // light span.
            formattedText.Spans.Add(new Span { Text = "\n" });
            formattedText.Spans.Add(durationSpan);
            durationLabel.FormattedText = formattedText;
            content.Children.Add(durationLabel);

            var prizeStack = new RepeatableStack
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = Provide<double>(new WidthExtension { Parameter = "1" }),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(prizeStack, 2);
            prizeStack.SetBinding(RepeatableStack.ItemsSourceProperty, "PrizeList");
            // The template (NewContests.6) builds one view per item of PrizeList.
            prizeStack.SetValue(RepeatableStack.ItemTemplateProperty, CreatePrizeTemplate());
            content.Children.Add(prizeStack);

            var joinButton = new CustomMrGrid
            {
                WidthRequest = Provide<double>(new WidthExtension { Parameter = "17" }),
                Margin = Provide<Thickness>(new ThicknessExtension { Parameter = new Thickness(2) })
            };
            // IsEnabled, tap animation and opacity all follow IsActive, so an inactive contest
            // shows a disabled, converter-dimmed button; the tapped command stays bound either
            // way.
            joinButton.SetBinding(VisualElement.IsEnabledProperty, "IsActive");
            joinButton.SetBinding(CustomMrGrid.IsTappedAnimationProperty, "IsActive");
            joinButton.SetBinding(VisualElement.OpacityProperty, new Binding("IsActive", converter: (IValueConverter)GetResource("IsActiveConverter")));
            joinButton.SetBinding(MR.Gestures.Grid.TappedCommandProperty, "CustomTappedCommand");
            Grid.SetColumn(joinButton, 3);
            // The image is added before the label so that the label is drawn over it.
            joinButton.Children.Add(new CachedImage
            {
                Source = ImageSource.FromFile("purple_button"),
                Aspect = Aspect.Fill
            });
            var joinLabel = new Label
            {
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Center,
                FontSize = Provide<double>(new FixedFontSizeExtension { Parameter = 10d })
            };
            joinLabel.SetBinding(Label.TextProperty, "JoinText");
            joinButton.Children.Add(joinLabel);
            content.Children.Add(joinButton);

            // Unlike the join button, tap animation is fixed on here and the control is shown only
            // while IsAds is true; it fires AdsTappedCommand rather than CustomTappedCommand.
            var adsButton = new CustomMrGrid
            {
                WidthRequest = Provide<double>(new WidthExtension { Parameter = "16" }),
                IsTappedAnimation = true,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Margin = Provide<Thickness>(new ThicknessExtension { Parameter = new Thickness(1, 0, 5, 0) })
            };
            adsButton.SetBinding(MR.Gestures.Grid.TappedCommandProperty, "AdsTappedCommand");
            adsButton.SetBinding(VisualElement.IsVisibleProperty, "IsAds");
            Grid.SetColumn(adsButton, 4);
            // Scale doubles the rendered image around its centre and TranslationY shifts it after
            // layout, so the picture extends past the width the button reserves without changing
            // the column's measured size.
            adsButton.Children.Add(new CachedImage
            {
                WidthRequest = Provide<double>(new WidthExtension { Parameter = "16" }),
                Source = ImageSource.FromFile("button_ads_training"),
                Aspect = Aspect.Fill,
                Scale = 2,
                TranslationY = Provide<double>(new WidthExtension { Parameter = "2.65" }),
                Margin = Provide<Thickness>(new ThicknessExtension { Parameter = new Thickness(1.5, 0) })
            });
            // The icon and caption are grouped in one horizontal stack, added after the background
            // image so that they are drawn on top of it.
            var adsContent = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            adsContent.Children.Add(new CachedImage
            {
                Source = ImageSource.FromFile("icon_ads"),
                WidthRequest = Provide<double>(new WidthExtension { Parameter = "4.25" }),
                HeightRequest = Provide<double>(new WidthExtension { Parameter = "4.25" }),
                TranslationY = Provide<double>(new WidthExtension { Parameter = "0.25" }),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End
            });
            // The caption is passed through TranslationExtension with the literal as its Text, so
            // the string shown depends on that extension rather than on this code.
            adsContent.Children.Add(new Label
            {
                Text = Provide<string>(new TranslationExtension { Text = "JOIN NOW" }),
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                FontSize = Provide<double>(new FixedFontSizeExtension { Parameter = 9d })
            });
            adsButton.Children.Add(adsContent);
            content.Children.Add(adsButton);

            // The grid is attached only after all its children are in place, and the card is
            // returned without a BindingContext of its own.
            card.Content = content;
            return card;
        }

        /// <summary>
        /// Walks from this element up the Parent chain and returns the first value found in any
        /// VisualElement's Resources, so the nearest dictionary wins over outer ones. Only
        /// ancestors already attached when the method runs are searched. When none of them holds
        /// the key, the lookup falls back to indexing the application's dictionary directly instead
        /// of using TryGetValue.
        /// </summary>
        private object GetResource(string key)
        {
            for (Element element = this; element != null; element = element.Parent)
            {
                if (element is VisualElement visual && visual.Resources != null && visual.Resources.TryGetValue(key, out var value))
                    return value;
            }
            return Application.Current.Resources[key];
        }

        private static T Provide<T>(IMarkupExtension extension)
        {
            // Calls ProvideValue with a null service provider and casts the result, so it suits
            // only extensions that can produce a value without target or context information. The
            // cast throws if the result is not a T.
            return (T)extension.ProvideValue(null);
        }
    }
}
