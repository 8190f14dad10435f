/*
 * Builds a contest-training card in code: a header image with a title, a gradient panel with a
 * two-line headline, one contest row and three labelled markers with a bouncing arrow, and a
 * bottom image. InitializeComponent assembles the root grid and calls the Create helpers, which
 * each return a detached subtree for it to attach. The inner StackLayout takes its BindingContext
 * from the nearest FTUEMain ancestor, so every path-based binding below resolves against that
 * view's context. Sizes, fonts, margins and texts go through small helpers that evaluate markup
 * extensions directly, and fonts and converters come from application resources.
 */
using AiForms.Layouts;
using FFImageLoading.Forms;
using Talvoto.BeatMyTeam.XF.Controls;
using Talvoto.BeatMyTeam.XF.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views.FTUE.MainComponents
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContestRunning : Grid
    {
        private static readonly Color FrameColor = Color.FromRgb(111, 50, 104);
        private static readonly Color SeparatorColor = Color.FromRgb(247, 86, 247);
        /// <summary>
        /// Alpha 153 of 255 gives the headline shadow 60% opacity.
        /// </summary>
        private static readonly Color ShadowColor = Color.FromRgba(0, 0, 0, 153);
        private static readonly Color HighlightColor = Color.FromRgb(68, 199, 239);

        /// <summary>
        /// Holds the bouncing arrow built in CreateMarkers and is overwritten each time that method
        /// runs.
        /// </summary>
        private CustomImage image;

        /// <summary>
        /// Children without a row setting, the header image and the title label, share row 0. The
        /// gradient frame spans rows 1 to 3 behind the content, and the bottom image sits in row 3.
        /// </summary>
        private void InitializeComponent()
        {
            RowSpacing = 0;
            Padding = ProvideThickness(new Thickness(0, 5));

            Children.Add(new CachedImage
            {
                Source = ImageSource.FromFile("header_dark"),
                Aspect = Aspect.Fill
            });

            var backgroundFrame = new Frame
            {
                Background = new LinearGradientBrush
                {
                    StartPoint = new Point(0.5, 0.5),
                    EndPoint = new Point(0, 1),
                    GradientStops =
                    {
                        new GradientStop { Color = Color.FromRgb(48, 65, 119), Offset = 0f },
                        new GradientStop { Color = Color.FromRgb(69, 52, 94), Offset = 0.5f },
                        new GradientStop { Color = Color.FromRgb(47, 33, 59), Offset = 1f }
                    }
                }
            };
            Grid.SetRow(backgroundFrame, 1);
            Grid.SetRowSpan(backgroundFrame, 3);
            Children.Add(backgroundFrame);

            var bottomImage = new CachedImage
            {
                Source = ImageSource.FromFile("new_popup_bottom_bg"),
                Aspect = Aspect.Fill
            };
            Grid.SetRow(bottomImage, 3);
            Children.Add(bottomImage);

            Children.Add(new Label
            {
                Text = Translate("CONTEST TRAINING"),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                FontSize = ProvideFontSize(FontSizeType.XXLarge)
            });

            var content = new StackLayout
            {
                HeightRequest = ProvideWidth("115"),
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(content, 1);
            content.SetBinding(BindingContextProperty, new Binding(
                "BindingContext",
                source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(FTUEMain))));

            content.Children.Add(CreateHeadline("JOIN YOUR"));
            content.Children.Add(CreateHeadline("FIRST TRAINING!"));
            content.Children.Add(CreateContestRow());
            content.Children.Add(CreateMarkers());

            Children.Add(content);
        }

        /// <summary>
        /// Returns a single-cell grid with two overlapping labels of the same translated text,
        /// which gives a drop-shadow effect.
        /// </summary>
        private static Grid CreateHeadline(string text)
        {
            var headline = new Grid();

            // Added first, so it is drawn beneath the highlight label. Its small X and Y offset
            // makes it show below and to the right as a shadow.
            headline.Children.Add(new Label
            {
                Text = Translate(text),
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = ShadowColor,
                FontSize = ProvideFontSize(FontSizeType.Large),
                TranslationY = ProvideWidth("0.25"),
                TranslationX = ProvideWidth("0.25"),
                FontFamily = FindResource<string>("ExtraBoldFont")
            });

            // Added second and not offset, so it covers the shadow except for the shifted edge.
            headline.Children.Add(new Label
            {
                Text = Translate(text),
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = HighlightColor,
                FontSize = ProvideFontSize(FontSizeType.Large),
                FontFamily = FindResource<string>("ExtraBoldFont")
            });

            return headline;
        }

        /// <summary>
        /// Builds the rounded contest strip with four proportional columns: availability, duration,
        /// prizes and a join button. Every binding here uses a path under Model.VirtualModel or a
        /// command name and relies on the BindingContext inherited from the FTUEMain ancestor.
        /// </summary>
        private Grid CreateContestRow()
        {
            var contestRow = new Grid
            {
                HeightRequest = ProvideWidth("10"),
                VerticalOptions = LayoutOptions.Start,
                Margin = ProvideThickness(new Thickness(3, 10, 3, 0))
            };
            Grid.SetRow(contestRow, 2);

            var contestFrame = new Frame
            {
                Padding = new Thickness(0),
                CornerRadius = ProvideFloat("1"),
                BackgroundColor = FrameColor,
                IsClippedToBounds = true,
                HeightRequest = ProvideWidth("10")
            };

            // Star widths 20, 27, 27 and 25 add up to 99, so the availability column gets 20/99 of
            // the row width and each middle column gets 27/99.
            var columns = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(27, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(27, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(25, GridUnitType.Star) }
                }
            };

            var availabilityLabel = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = ProvideFontSize(FontSizeType.XSmall),
                FontFamily = FindResource<string>("SemiBoldFont")
            };
            // The text shows the availability value, while the colour comes from IsActive through
            // VirtualTextColorConverter. If that resource is missing, FindResource returns null
            // and the binding runs without a converter.
            availabilityLabel.SetBinding(Label.TextProperty, "Model.VirtualModel.Availability");
            availabilityLabel.SetBinding(Label.TextColorProperty, new Binding(
                "Model.VirtualModel.IsActive",
                converter: FindResource<IValueConverter>("VirtualTextColorConverter")));

            columns.Children.Add(new Frame
            {
                BackgroundColor = Color.FromRgb(96, 16, 89),
                Margin = ProvideThickness(new Thickness(1)),
                CornerRadius = ProvideFloat("1"),
                Content = availabilityLabel
            });

            var durationLabel = new Label
            {
                TextColor = Color.FromRgb(213, 122, 207),
                VerticalOptions = LayoutOptions.Center,
                FontSize = ProvideFontSize(FontSizeType.XSmall),
                Margin = ProvideThickness(new Thickness(3, 0, 0, 0))
            };
            Grid.SetColumn(durationLabel, 1);
            // Duration is passed through VirtualDurationConverter before it is displayed.
            durationLabel.SetBinding(Label.TextProperty, new Binding(
                "Model.VirtualModel.Duration",
                converter: FindResource<IValueConverter>("VirtualDurationConverter")));
            columns.Children.Add(durationLabel);

            var prizeStack = new RepeatableStack
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = ProvideWidth("1"),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(prizeStack, 2);
            // Each PrizeList item is rendered by the template assigned just below.
            prizeStack.SetBinding(RepeatableStack.ItemsSourceProperty, "Model.VirtualModel.PrizeList");

            var prizeTemplate = new DataTemplate();
            // The loader receives the chain of enclosing elements, from the template up to this
            // view, and this view as root. Its LoadDataTemplate is set as the template's
            // LoadTemplate, so it builds the view for every prize item.
            var prizeTemplateLoader = new PrizeTemplate
            {
                parentValues = new object[] { prizeTemplate, prizeStack, columns, contestFrame, contestRow, null, this },
                root = this
            };
            ((IDataTemplate)prizeTemplate).LoadTemplate = prizeTemplateLoader.LoadDataTemplate;
            prizeStack.SetValue(RepeatableStack.ItemTemplateProperty, prizeTemplate);
            columns.Children.Add(prizeStack);

            var joinButton = new CustomMrGrid
            {
                Margin = ProvideThickness(new Thickness(2))
            };
            // Tapping runs a tap animation and then invokes JoinFirstTrainingCommand from the
            // inherited context.
            joinButton.SetValue(CustomMrGrid.IsTappedAnimationProperty, true);
            joinButton.SetBinding(MR.Gestures.Grid.TappedCommandProperty, "JoinFirstTrainingCommand");
            Grid.SetColumn(joinButton, 3);
            joinButton.Children.Add(new CachedImage
            {
                Source = ImageSource.FromFile("purple_button"),
                Aspect = Aspect.Fill
            });
            // Added after the button image, so the JOIN text is drawn on top of it.
            joinButton.Children.Add(new Label
            {
                Text = Translate("JOIN"),
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                FontSize = ProvideFontSize(FontSizeType.XSmall)
            });
            columns.Children.Add(joinButton);

            contestFrame.Content = columns;
            contestRow.Children.Add(contestFrame);

            return contestRow;
        }

        private Grid CreateMarkers()
        {
            // Four equal columns of 15 stars plus a final 1-star column give 61 stars in total, so
            // each used column takes 15/61 of the width.
            var markers = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(15, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(15, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(15, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(15, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
                }
            };

            // Line heights of 15, 45 and 70 stagger the three markers vertically, so each label
            // hangs lower than the one before.
            markers.Children.Add(CreateMarker("STATUS", "15", "3", 0));
            markers.Children.Add(CreateMarker("DURATION", "45", "4", 1));
            markers.Children.Add(CreateMarker("WIN", "70", "3", 2));

            var arrowStack = new StackLayout
            {
                Margin = ProvideThickness(new Thickness(0, 3, 0, 0))
            };
            Grid.SetColumn(arrowStack, 3);

            var arrowImage = new CustomImage
            {
                Scale = 1,
                Source = ImageSource.FromFile("icon_green_arrow"),
                Aspect = Aspect.AspectFit,
                WidthRequest = ProvideWidth("10"),
                TranslationX = ProvideWidth("-2")
            };
            // The bounce animation is switched on through CustomImage's attached property.
            arrowImage.SetValue(CustomImage.IsBounceAnimationProperty, true);
            image = arrowImage;
            arrowStack.Children.Add(arrowImage);

            markers.Children.Add(arrowStack);

            return markers;
        }

        /// <summary>
        /// Returns a column made of a thin vertical line of the given height, with a rounded label
        /// frame under it. The string arguments are passed through WidthExtension and
        /// FloatExtension rather than used as numbers directly.
        /// </summary>
        private static StackLayout CreateMarker(string text, string lineHeight, string cornerRadius, int column)
        {
            var marker = new StackLayout();
            Grid.SetColumn(marker, column);

            marker.Children.Add(new BoxView
            {
                WidthRequest = 0.25,
                Color = SeparatorColor,
                HorizontalOptions = LayoutOptions.Center,
                HeightRequest = ProvideWidth(lineHeight),
                VerticalOptions = LayoutOptions.Start
            });

            marker.Children.Add(new Frame
            {
                BackgroundColor = FrameColor,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Padding = ProvideThickness(new Thickness(2.5, 2)),
                CornerRadius = ProvideFloat(cornerRadius),
                Content = new Label
                {
                    Text = Translate(text),
                    HorizontalOptions = LayoutOptions.Center
                }
            });

            return marker;
        }

        /// <summary>
        /// Every helper below builds a markup extension and calls ProvideValue with a null service
        /// provider, so these extensions must work without one. Each result is cast to the expected
        /// type, and a type mismatch throws.
        /// </summary>
        private static string Translate(string text)
        {
            return (string)((IMarkupExtension)new TranslationExtension { Text = text }).ProvideValue(null);
        }

        private static double ProvideFontSize(FontSizeType size)
        {
            return (double)((IMarkupExtension)new FontSizeExtension { Parameter = size }).ProvideValue(null);
        }

        private static double ProvideWidth(string parameter)
        {
            return (double)((IMarkupExtension)new WidthExtension { Parameter = parameter }).ProvideValue(null);
        }

        private static float ProvideFloat(string parameter)
        {
            return (float)((IMarkupExtension)new FloatExtension { Parameter = parameter }).ProvideValue(null);
        }

        private static Thickness ProvideThickness(Thickness parameter)
        {
            return (Thickness)((IMarkupExtension)new ThicknessExtension { Parameter = parameter }).ProvideValue(null);
        }

        /// <summary>
        /// Returns default(T) when there is no current Application or the key is absent, for
        /// example null for a font family or converter. A resource of another type throws on the
        /// cast.
        /// </summary>
        private static T FindResource<T>(string key)
        {
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out var value))
            {
                return (T)value;
            }
            return default(T);
        }
    }
}
