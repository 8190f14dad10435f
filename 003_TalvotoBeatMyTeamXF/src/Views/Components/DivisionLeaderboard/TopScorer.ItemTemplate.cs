/*
 * Builds, in code, the visual tree for one leaderboard row and returns its root Grid. The grid has
 * ten star-sized columns holding rank, avatar, name, five numeric values and points, and every
 * binding uses a relative path, so it resolves against whatever BindingContext the row receives.
 * Sizes, spacings, margins and font sizes come from the app's markup extensions, evaluated through
 * Provide with a small IProvideValueTarget describing the target object and property. Two pairs of
 * background images are bound to IsCurrentUser, one image of each pair directly and the other
 * through the InverseBoolConverter resource.
 */
using System;
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using Talvoto.BeatMyTeam.XF.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views.Components.DivisionLeaderboard
{
    public partial class TopScorer : ContentView
    {
        private sealed partial class ItemTemplate
        {
            /// <summary>
            /// Returns object rather than Grid, though the result is always the Grid built below.
            /// The order of Children.Add calls sets drawing order, because later children in the
            /// same cells draw over earlier ones.
            /// </summary>
            internal object LoadDataTemplate()
            {
                // The ResourceDictionary indexer throws KeyNotFoundException for a missing key, so
                // the application resources must be loaded and must contain both keys before this
                // runs.
                var inverseBoolConverter = (IValueConverter)Application.Current.Resources["InverseBoolConverter"];
                var semiBoldFont = (string)Application.Current.Resources["SemiBoldFont"];

                // Star widths split the row in proportion to their weights, which total 98
                // (9+3+10+17+9×5+14). The name column therefore gets 17/98, about 17% of the row
                // width, and each value column gets 9/98.
                var grid = new Grid
                {
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("9*") },
                        new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("3*") },
                        new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("10*") },
                        new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("17*") },
                        new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("9*") },
                        new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("9*") },
                        new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("9*") },
                        new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("9*") },
                        new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("9*") },
                        new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("14*") }
                    }
                };
                // Row height comes from WidthExtension given "11". The result is unboxed to
                // double, so any other return type throws InvalidCastException here and at the
                // other double casts below.
                grid.HeightRequest = (double)Provide(new WidthExtension { Parameter = "11" }, grid, VisualElement.HeightRequestProperty);

                // This recognizer on the root grid binds LeaderboardItemSelectedCommand from the
                // row's own BindingContext.
                var itemSelectedTap = new TapGestureRecognizer();
                itemSelectedTap.SetBinding(TapGestureRecognizer.CommandProperty, "LeaderboardItemSelectedCommand");
                grid.GestureRecognizers.Add(itemSelectedTap);

                var rankBackground = new CachedImage
                {
                    Source = "leaderboard_item_rank_bg",
                    Aspect = Aspect.Fill
                };
                // The rank backgrounds span columns 0 and 1. The item backgrounds added later
                // start at column 1, so they draw over this image's column-1 part.
                Grid.SetColumnSpan(rankBackground, 2);
                // Shown when IsCurrentUser is false, via the converter, while the blue copy below
                // binds the raw value.
                rankBackground.SetBinding(VisualElement.IsVisibleProperty, "IsCurrentUser", converter: inverseBoolConverter);
                grid.Children.Add(rankBackground);

                var rankBlueBackground = new CachedImage
                {
                    Source = "leaderboard_item_rank_blue_bg",
                    Aspect = Aspect.Fill
                };
                Grid.SetColumnSpan(rankBlueBackground, 2);
                rankBlueBackground.SetBinding(VisualElement.IsVisibleProperty, "IsCurrentUser");
                grid.Children.Add(rankBlueBackground);

                var rankStack = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal
                };
                // The margin is built by ThicknessExtension from a Thickness parameter rather than
                // a string, and cast back to Thickness.
                rankStack.Margin = (Thickness)Provide(new ThicknessExtension { Parameter = new Thickness(1.0, 0, 0, 0) }, rankStack, View.MarginProperty);
                // rankStack sets no column, so it defaults to column 0 with span 1, next to the
                // item backgrounds rather than under them.
                rankStack.Spacing = (double)Provide(new WidthExtension { Parameter = "0.5" }, rankStack, StackLayout.SpacingProperty);

                var rankMovement = new SvgCachedImage
                {
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center
                };
                // The bound RankMovement value becomes the image source, so whatever the row
                // exposes must be something SvgCachedImage can load.
                rankMovement.SetBinding(CachedImage.SourceProperty, "RankMovement");
                rankMovement.WidthRequest = (double)Provide(new WidthExtension { Parameter = "2.5" }, rankMovement, VisualElement.WidthRequestProperty);
                rankMovement.HeightRequest = (double)Provide(new WidthExtension { Parameter = "2.5" }, rankMovement, VisualElement.HeightRequestProperty);
                // Offsets the movement icon vertically within the horizontal stack, on top of its
                // centred VerticalOptions.
                rankMovement.TranslationY = (double)Provide(new WidthExtension { Parameter = "0.25" }, rankMovement, VisualElement.TranslationYProperty);
                rankStack.Children.Add(rankMovement);

                var labelUserRank = new Label
                {
                    StyleId = "labelUserRank",
                    FontFamily = semiBoldFont,
                    TextColor = Color.White,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.Center
                };
                labelUserRank.SetBinding(Label.TextProperty, "UserRank");
                labelUserRank.FontSize = (double)Provide(new FontSizeExtension { Parameter = FontSizeType.XSmall }, labelUserRank, Label.FontSizeProperty);
                rankStack.Children.Add(labelUserRank);
                // rankStack is added after both rank backgrounds, so it draws above them.
                grid.Children.Add(rankStack);

                var itemBackground = new CachedImage
                {
                    Source = "leaderboard_item_bg",
                    Aspect = Aspect.Fill
                };
                Grid.SetColumn(itemBackground, 1);
                // Columns 1 through 9, the last index of the ten-column grid. Adding this after
                // rankStack keeps column 0 free of it.
                Grid.SetColumnSpan(itemBackground, 9);
                itemBackground.SetBinding(VisualElement.IsVisibleProperty, "IsCurrentUser", converter: inverseBoolConverter);
                grid.Children.Add(itemBackground);

                var itemBlueBackground = new CachedImage
                {
                    Source = "leaderboard_item_blue_bg",
                    Aspect = Aspect.Fill
                };
                Grid.SetColumn(itemBlueBackground, 1);
                Grid.SetColumnSpan(itemBlueBackground, 9);
                itemBlueBackground.SetBinding(VisualElement.IsVisibleProperty, "IsCurrentUser");
                grid.Children.Add(itemBlueBackground);

                // IsClippedToBounds makes the frame clip the avatar image to the frame's bounds.
                var imageFrame = new Frame
                {
                    IsClippedToBounds = true,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    BorderColor = Color.FromHex("#444F66")
                };
                Grid.SetColumn(imageFrame, 2);
                imageFrame.WidthRequest = (double)Provide(new WidthExtension { Parameter = "7" }, imageFrame, VisualElement.WidthRequestProperty);
                imageFrame.HeightRequest = (double)Provide(new WidthExtension { Parameter = "7" }, imageFrame, VisualElement.HeightRequestProperty);
                // CornerRadius is a float property, so FloatExtension must return a boxed float. A
                // double would fail this cast.
                imageFrame.CornerRadius = (float)Provide(new FloatExtension { Parameter = "7" }, imageFrame, Frame.CornerRadiusProperty);

                var imageUser = new CachedImage
                {
                    StyleId = "imageUser",
                    Aspect = Aspect.AspectFit,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                imageUser.SetBinding(CachedImage.SourceProperty, "UserImage");
                // Only the image width is requested ("6" against the frame's "7"). Its height
                // follows from AspectFit and the source's proportions.
                imageUser.WidthRequest = (double)Provide(new WidthExtension { Parameter = "6" }, imageUser, VisualElement.WidthRequestProperty);
                imageFrame.Content = imageUser;
                grid.Children.Add(imageFrame);

                var labelUserName = new Label
                {
                    StyleId = "labelUserName",
                    FontFamily = semiBoldFont,
                    TextColor = Color.White,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center,
                    LineBreakMode = LineBreakMode.TailTruncation
                };
                labelUserName.SetBinding(Label.TextProperty, "UserName");
                Grid.SetColumn(labelUserName, 3);
                labelUserName.FontSize = (double)Provide(new FontSizeExtension { Parameter = FontSizeType.XSmall }, labelUserName, Label.FontSizeProperty);
                grid.Children.Add(labelUserName);

                // This grid is empty and transparent. It is laid over the avatar and name columns
                // (2 and 3) after both are added, so taps there reach TappedCommand through this
                // area.
                var userTapArea = new Grid();
                Grid.SetColumn(userTapArea, 2);
                Grid.SetColumnSpan(userTapArea, 2);
                var userTap = new TapGestureRecognizer();
                userTap.SetBinding(TapGestureRecognizer.CommandProperty, "TappedCommand");
                userTapArea.GestureRecognizers.Add(userTap);
                grid.Children.Add(userTapArea);

                // Columns 4 to 8 each hold one bound number, in the order the column definitions
                // list them.
                grid.Children.Add(CreateValueLabel("GoldMedals", 4));
                grid.Children.Add(CreateValueLabel("SilverMedals", 5));
                grid.Children.Add(CreateValueLabel("BronzeMedals", 6));
                grid.Children.Add(CreateValueLabel("Goals", 7));
                grid.Children.Add(CreateValueLabel("VirtualGoals", 8));

                var pointsStack = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.Center
                };
                // The points stack sits in the last column, weight 14, and centres its single
                // label horizontally.
                Grid.SetColumn(pointsStack, 9);
                // Spacing only matters if more children are added to this stack, since it holds
                // one label.
                pointsStack.Spacing = (double)Provide(new WidthExtension { Parameter = "1" }, pointsStack, StackLayout.SpacingProperty);

                var labelUserGPs = new Label
                {
                    StyleId = "labelUserGPs",
                    FontFamily = semiBoldFont,
                    TextColor = Color.FromHex("#AFFA3B"),
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                labelUserGPs.SetBinding(Label.TextProperty, "UserGPs");
                labelUserGPs.FontSize = (double)Provide(new FontSizeExtension { Parameter = FontSizeType.XSmall }, labelUserGPs, Label.FontSizeProperty);
                pointsStack.Children.Add(labelUserGPs);
                grid.Children.Add(pointsStack);

                return grid;
            }

            /// <summary>
            /// Value labels set no FontFamily or TextColor, unlike the semi-bold white labels
            /// above, so they keep whatever the defaults or styles give.
            /// </summary>
            private static Label CreateValueLabel(string path, int column)
            {
                var label = new Label
                {
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                Grid.SetColumn(label, column);
                label.SetBinding(Label.TextProperty, path);
                label.FontSize = (double)Provide(new FontSizeExtension { Parameter = FontSizeType.XSmall }, label, Label.FontSizeProperty);
                return label;
            }

            /// <summary>
            /// Builds a fresh ValueTarget for each call so the extension sees the element and
            /// property it is filling. The caller must cast the returned object to that property's
            /// type.
            /// </summary>
            private static object Provide(IMarkupExtension extension, BindableObject target, BindableProperty property)
            {
                return extension.ProvideValue(new ValueTarget(target, property));
            }

            /// <summary>
            /// A minimal service provider that answers only IProvideValueTarget. An extension that
            /// asks for any other service receives null.
            /// </summary>
            private sealed class ValueTarget : IServiceProvider, IProvideValueTarget
            {
                public ValueTarget(object targetObject, object targetProperty)
                {
                    TargetObject = targetObject;
                    TargetProperty = targetProperty;
                }

                public object TargetObject { get; }

                public object TargetProperty { get; }

                public object GetService(Type serviceType)
                {
                    // Returns itself for IProvideValueTarget, so one object serves as both the
                    // provider and the target description.
                    return serviceType == typeof(IProvideValueTarget) ? this : null;
                }
            }
        }
    }
}
