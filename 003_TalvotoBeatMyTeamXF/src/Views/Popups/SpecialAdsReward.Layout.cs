/*
 * Builds a reward popup in code: a black view whose root grid stacks a title, a framed countdown
 * and a rewards grid. In the rewards grid, thin lines in a shared color link green icons in rows 0
 * and 2, ending at a diamond and a rotated pack image in column 3. Sizes come from markup
 * extensions that the helpers at the end call directly.
 */
using Talvoto.BeatMyTeam.API.DTOs;
using Talvoto.BeatMyTeam.XF.Controls;
using Talvoto.BeatMyTeam.XF.Extensions;
using Talvoto.BeatMyTeam.XF.Models;
using Talvoto.BeatMyTeam.XF.Services;
using FFImageLoading.Forms;
using Prism.Navigation;
using System;
using Xamarin.Forms;
using Talvoto.BeatMyTeam.Resources;

namespace Talvoto.BeatMyTeam.XF.Views.Popups
{
    public partial class SpecialAdsReward : ContentView
    {
        private static readonly Color LineColor = Color.FromHex("#4A8522");

        public SpecialAdsReward()
        {
            InitializeComponent();
        }

        /// <summary>
        /// "RegularFont" and "WidthConverter" are read from the application resource dictionary,
        /// whose indexer throws KeyNotFoundException if either key is missing.
        /// </summary>
        private void InitializeComponent()
        {
            BackgroundColor = Color.Black;

            var rootGrid = new Grid();
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20, GridUnitType.Star) });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(70, GridUnitType.Star) });

            var titleLabel = new Label
            {
                Text = "GET SPECIAL REWARDS                    FOR 10 VIDEOS!!! ",
                FontSize = FixedFontSize(22d),
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                Margin = ScaledThickness(new Thickness(15d, 15d, 15d, 5d))
            };
            rootGrid.Children.Add(titleLabel);

            var countdownText = new FormattedString();
            countdownText.Spans.Add(new Span { Text = "ENDS IN:" });
            countdownText.Spans.Add(new Span { Text = " " });
            countdownText.Spans.Add(new Span { Text = "47:59:59", TextColor = Color.FromHex("#FFC501") });

            var countdownLabel = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                FontSize = FixedFontSize(20d),
                HorizontalOptions = LayoutOptions.Center,
                FontFamily = (string)Application.Current.Resources["RegularFont"],
                FormattedText = countdownText
            };

            var countdownFrame = new Frame
            {
                BackgroundColor = Color.FromHex("#22DA90E7"),
                HorizontalOptions = LayoutOptions.Center,
                CornerRadius = ScaledFloat("5"),
                Padding = ScaledThickness(new Thickness(10d, 2d)),
                Content = countdownLabel
            };
            Grid.SetRow(countdownFrame, 1);
            rootGrid.Children.Add(countdownFrame);

            var rewardsGrid = new Grid
            {
                Margin = ScaledThickness(new Thickness(15d, 15d))
            };
            Grid.SetRow(rewardsGrid, 2);
            for (int column = 0; column < 4; column++)
            {
                rewardsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25, GridUnitType.Star) });
            }

            var widthConverter = (IValueConverter)Application.Current.Resources["WidthConverter"];
            for (int row = 0; row < 3; row++)
            {
                var rowDefinition = new RowDefinition();
                rowDefinition.SetBinding(RowDefinition.HeightProperty, new Binding(".", converter: widthConverter, converterParameter: "17"));
                rewardsGrid.RowDefinitions.Add(rowDefinition);
            }

            var topLine1 = CreateLine(0, 0, 1, new Thickness(7d, 0d, 0d, 0d));
            rewardsGrid.Children.Add(topLine1);
            var topLine2 = CreateLine(0, 1, 1, new Thickness(7d, 0d, 0d, 0d));
            rewardsGrid.Children.Add(topLine2);
            var topLine3 = CreateLine(0, 2, 2, new Thickness(0d, 0d, 16d, 0d));
            rewardsGrid.Children.Add(topLine3);

            rewardsGrid.Children.Add(CreateRewardIcon(0, 0, "icon_ads_green"));
            rewardsGrid.Children.Add(CreateRewardIcon(0, 1, "icon_ads_green"));

            var diamondIcon = new CachedImage
            {
                Source = ImageSource.FromFile("icon_ads_diamond"),
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.End,
                WidthRequest = ScaledWidth("15"),
                HeightRequest = ScaledWidth("15"),
                TranslationY = ScaledWidth("-2")
            };
            Grid.SetColumn(diamondIcon, 3);
            rewardsGrid.Children.Add(diamondIcon);

            var rightConnector = new BoxView
            {
                Color = LineColor,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.End,
                WidthRequest = ScaledWidth("0.3"),
                TranslationX = ScaledWidth("-8"),
                TranslationY = ScaledWidth("12"),
                HeightRequest = ScaledWidth("5")
            };
            Grid.SetColumn(rightConnector, 3);
            rewardsGrid.Children.Add(rightConnector);

            var middleLine = new BoxView
            {
                Color = LineColor,
                Margin = ScaledThickness(new Thickness(4d, 0d, 8.1, 0d)),
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = ScaledWidth("0.3")
            };
            Grid.SetRow(middleLine, 1);
            Grid.SetColumnSpan(middleLine, 4);
            rewardsGrid.Children.Add(middleLine);

            var leftConnector = new BoxView
            {
                Color = LineColor,
                HorizontalOptions = LayoutOptions.Start,
                WidthRequest = ScaledWidth("0.3"),
                TranslationX = ScaledWidth("4")
            };
            Grid.SetRow(leftConnector, 1);
            Grid.SetColumn(leftConnector, 0);
            rewardsGrid.Children.Add(leftConnector);

            var bottomLine1 = CreateLine(2, 0, 1, new Thickness(7d, 0d, 0d, 0d));
            rewardsGrid.Children.Add(bottomLine1);
            var bottomLine2 = CreateLine(2, 1, 1, new Thickness(7d, 0d, 0d, 0d));
            rewardsGrid.Children.Add(bottomLine2);
            var bottomLine3 = CreateLine(2, 2, 2, new Thickness(7d, 0d, 13d, 0d));
            rewardsGrid.Children.Add(bottomLine3);

            rewardsGrid.Children.Add(CreateRewardIcon(2, 0, "icon_ads_green"));
            rewardsGrid.Children.Add(CreateRewardIcon(2, 1, "icon_ads_green"));
            rewardsGrid.Children.Add(CreateRewardIcon(2, 2, "icon_ads_green"));

            var prizePack = new CachedImage
            {
                Source = ImageSource.FromFile("toppack_bg"),
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.End,
                WidthRequest = ScaledWidth("17"),
                HeightRequest = ScaledWidth("17"),
                TranslationY = ScaledWidth("-2"),
                Rotation = 15d
            };
            Grid.SetRow(prizePack, 2);
            Grid.SetColumn(prizePack, 3);
            rewardsGrid.Children.Add(prizePack);

            rootGrid.Children.Add(rewardsGrid);

            Content = rootGrid;
        }

        /// <summary>
        /// The line sits at the top of its cell, is pushed down 5 width units and is 0.3 units
        /// tall.
        /// </summary>
        private static BoxView CreateLine(int row, int column, int columnSpan, Thickness margin)
        {
            var line = new BoxView
            {
                Color = LineColor,
                Margin = ScaledThickness(margin),
                VerticalOptions = LayoutOptions.Start,
                TranslationY = ScaledWidth("5"),
                HeightRequest = ScaledWidth("0.3")
            };
            Grid.SetRow(line, row);
            Grid.SetColumn(line, column);
            // A span of 1 is the grid default, so only wider lines set it. For example,
            // CreateLine(0, 2, 2, ...) covers columns 2 and 3.
            if (columnSpan > 1)
            {
                Grid.SetColumnSpan(line, columnSpan);
            }
            return line;
        }

        private static CachedImage CreateRewardIcon(int row, int column, string source)
        {
            var icon = new CachedImage
            {
                Source = ImageSource.FromFile(source),
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Start,
                WidthRequest = ScaledWidth("10"),
                HeightRequest = ScaledWidth("10")
            };
            Grid.SetRow(icon, row);
            Grid.SetColumn(icon, column);
            return icon;
        }

        private static double ScaledWidth(string parameter)
        {
            // ProvideValue gets a null service provider because no XAML parser is involved. The
            // unboxing cast throws InvalidCastException unless the result is a double.
            return (double)new WidthExtension { Parameter = parameter }.ProvideValue(null);
        }

        private static Thickness ScaledThickness(Thickness parameter)
        {
            return (Thickness)new ThicknessExtension { Parameter = parameter }.ProvideValue(null);
        }

        private static double FixedFontSize(double parameter)
        {
            return (double)new FixedFontSizeExtension { Parameter = parameter }.ProvideValue(null);
        }

        private static float ScaledFloat(string parameter)
        {
            return (float)new FloatExtension { Parameter = parameter }.ProvideValue(null);
        }
    }
}
