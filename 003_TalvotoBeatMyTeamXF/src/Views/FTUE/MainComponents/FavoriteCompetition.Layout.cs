/*
 * Builds in code the first-run screen where the player picks a favorite competition, as a Grid
 * stacked into rows: a header, a gradient body, a tappable field showing the current choice, a
 * hint, a Next button and a drop-down list of competitions. The Grid takes its BindingContext from
 * the nearest FTUEMain ancestor, so relative paths such as "Model.SelectedCompetition" resolve
 * against that page's view model. Bindings that start with "BindingContext." read the ancestor
 * page directly. The helpers at the end replace XAML markup extensions, which run here with no
 * XAML parser.
 */
using FFImageLoading.Forms;
using Talvoto.BeatMyTeam.XF.Controls;
using Talvoto.BeatMyTeam.XF.Extensions;
using System.Linq;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Pancake = Xamarin.Forms.PancakeView;

namespace Talvoto.BeatMyTeam.XF.Views.FTUE.MainComponents
{
    public partial class FavoriteCompetition : Grid
    {
        private void InitializeComponent ()
        {
            RowSpacing = 0;
            // The ancestor lookup only succeeds once this Grid sits in a visual tree under an
            // FTUEMain; until then the context stays unset and the relative bindings below show
            // nothing.
            SetBinding (BindingContextProperty, FromMainPage ("BindingContext"));
            Padding = ScaledThickness (new Thickness (0, 5));

            // With no row set this lands in row 0, and the title label added later in row 0 is
            // drawn over it.
            Children.Add (new CachedImage { Source = "header_dark", Aspect = Aspect.Fill });

            // Gradient points are relative to the frame, so it runs from the centre (0.5, 0.5)
            // toward the bottom-left corner (0, 1), with three colour stops at 0, 0.5 and 1.
            var background = new Frame
            {
                Background = new LinearGradientBrush
                {
                    StartPoint = new Point (0.5, 0.5),
                    EndPoint = new Point (0, 1),
                    GradientStops = new GradientStopCollection
                    {
                        new Xamarin.Forms.GradientStop { Color = Color.FromHex ("#304177"), Offset = 0f },
                        new Xamarin.Forms.GradientStop { Color = Color.FromHex ("#45345E"), Offset = 0.5f },
                        new Xamarin.Forms.GradientStop { Color = Color.FromHex ("#2F213B"), Offset = 1f }
                    }
                }
            };
            Grid.SetRow (background, 1);
            Grid.SetRowSpan (background, 5);
            Children.Add (background);

            var bottomBackground = new CachedImage { Source = "new_popup_bottom_bg", Aspect = Aspect.Fill };
            Grid.SetRow (bottomBackground, 5);
            Children.Add (bottomBackground);

            Children.Add (new Label
            {
                Text = Translate ("FAVORITE COMPETITION"),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                FontSize = FontSizeOf (FontSizeType.XXLarge)
            });

            var competitionPicker = new StackLayout ();
            Grid.SetRow (competitionPicker, 2);
            competitionPicker.SetBinding (BindingContextProperty, FromMainPage ("BindingContext"));

            var title = new Grid ();
            // Two identical labels in one cell make a drop shadow: this one is 0x99-alpha black
            // shifted right and down by ScaledWidth("0.25"). The cyan label added after it is
            // drawn on top, so swapping the order would hide the text behind its shadow.
            title.Children.Add (new Label
            {
                Text = Translate ("CHOOSE YOUR FAVORITE COMPETITION"),
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex ("#99000000"),
                FontSize = FontSizeOf (FontSizeType.XLarge),
                TranslationY = ScaledWidth ("0.25"),
                TranslationX = ScaledWidth ("0.25"),
                FontFamily = FindResource<string> ("SemiBoldFont")
            });
            title.Children.Add (new Label
            {
                Text = Translate ("CHOOSE YOUR FAVORITE COMPETITION"),
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex ("#44C7EF"),
                FontSize = FontSizeOf (FontSizeType.XLarge),
                FontFamily = FindResource<string> ("SemiBoldFont")
            });
            competitionPicker.Children.Add (title);

            var competitionFrame = new Frame
            {
                BorderColor = Color.FromHex ("#44C7EF"),
                HeightRequest = ScaledWidth ("10"),
                Margin = ScaledThickness (new Thickness (7, 10, 7, 0)),
                Padding = ScaledThickness (new Thickness (5, 0))
            };
            var selectedCompetition = new Label { VerticalTextAlignment = TextAlignment.Center };
            selectedCompetition.SetBinding (Label.TextProperty, "Model.SelectedCompetition");
            competitionFrame.Content = selectedCompetition;
            // A tap anywhere on the framed field runs the view model's
            // OpenCompetitionsListCommand.
            var openList = new TapGestureRecognizer ();
            openList.SetBinding (TapGestureRecognizer.CommandProperty, "OpenCompetitionsListCommand");
            competitionFrame.GestureRecognizers.Add (openList);
            competitionPicker.Children.Add (competitionFrame);
            Children.Add (competitionPicker);

            var hint = new StackLayout { Margin = ScaledThickness (new Thickness (15, 10, 15, 0)) };
            Grid.SetRow (hint, 3);
            hint.Children.Add (new Label
            {
                Text = Translate ("Packs drop player card copies from all competitions, but more from your favorite"),
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex ("#7744C7EF"),
                FontSize = FontSizeOf (FontSizeType.Large)
            });
            Children.Add (hint);

            var nextButton = new CustomMrGrid ();
            Grid.SetRow (nextButton, 4);
            // Starts at row 4 and spans three rows, with End alignment pinning the button to the
            // bottom-right of that span.
            Grid.SetRowSpan (nextButton, 3);
            nextButton.SetValue (CustomMrGrid.IsTappedAnimationProperty, true);
            nextButton.SetBinding (MR.Gestures.Grid.TappedCommandProperty, FromMainPage ("BindingContext.NextCommand"));
            nextButton.SetBinding (IsVisibleProperty, FromMainPage ("BindingContext.Model.IsNext"));
            nextButton.VerticalOptions = LayoutOptions.End;
            nextButton.HorizontalOptions = LayoutOptions.End;
            nextButton.HeightRequest = ScaledWidth ("13");
            nextButton.WidthRequest = ScaledWidth ("35");
            nextButton.TranslationX = ScaledWidth ("-4");

            nextButton.Children.Add (new CachedImage { Source = "next_button", Aspect = Aspect.Fill });

            var busyIndicator = new ActivityIndicator ();
            busyIndicator.SetBinding (ActivityIndicator.IsRunningProperty, FromMainPage ("BindingContext.Model.IsBusy"));
            // IsRunning and IsVisible share the IsBusy flag, so the spinner only exists on screen
            // while it spins.
            busyIndicator.SetBinding (IsVisibleProperty, FromMainPage ("BindingContext.Model.IsBusy"));
            busyIndicator.Color = Color.White;
            busyIndicator.Margin = ScaledThickness (new Thickness (1));
            busyIndicator.TranslationY = ScaledWidth ("-.5");
            busyIndicator.TranslationX = ScaledWidth ("-1");
            nextButton.Children.Add (busyIndicator);

            var nextLabel = new Label { Text = Translate ("NEXT") };
            // Bound to the same IsBusy flag through InverseBoolConverter, so exactly one of the
            // spinner and the "NEXT" text is visible at any moment.
            nextLabel.SetBinding (IsVisibleProperty, FromMainPage ("BindingContext.Model.IsBusy", FindResource<IValueConverter> ("InverseBoolConverter")));
            nextLabel.VerticalOptions = LayoutOptions.Center;
            nextLabel.HorizontalOptions = LayoutOptions.Center;
            nextLabel.FontSize = FontSizeOf (FontSizeType.Medium);
            nextLabel.TranslationY = ScaledWidth ("-.5");
            nextLabel.TranslationX = ScaledWidth ("-1");
            nextLabel.FontFamily = FindResource<string> ("ExtraBoldFont");
            nextButton.Children.Add (nextLabel);
            Children.Add (nextButton);

            var competitionList = new CustomMrGrid ();
            competitionList.SetBinding (CustomMrGrid.FadeAnimationProperty, "Model.CompetitionVisible");
            // Starts fully transparent. Its IsVisible and FadeAnimationProperty both follow
            // Model.CompetitionVisible.
            competitionList.Opacity = 0;
            competitionList.SetBinding (IsVisibleProperty, "Model.CompetitionVisible");
            // Shares row 2 with the picker and is pushed down by ScaledWidth("27") so it opens
            // below the field. It is the last child added, so it draws over the hint and button.
            Grid.SetRow (competitionList, 2);
            competitionList.TranslationY = ScaledWidth ("27");

            // Only the bottom two corners are rounded (20), so the list looks like it hangs from
            // the field above it.
            var listBackground = new Pancake.PancakeView
            {
                CornerRadius = new CornerRadius (0, 0, 20, 20),
                BackgroundGradientAngle = 25,
                Margin = ScaledThickness (new Thickness (7, 0, 7, 0)),
                VerticalOptions = LayoutOptions.Start,
                BackgroundGradientStops = new Pancake.GradientStopCollection
                {
                    new Pancake.GradientStop { Color = Color.FromHex ("#434063"), Offset = 0f },
                    new Pancake.GradientStop { Color = Color.FromHex ("#5D5167"), Offset = 0.5f }
                }
            };

            var competitions = new CollectionView ();
            competitions.SetBinding (ItemsView.ItemsSourceProperty, "Model.FavCompetitions");
            // Each item's view is built by LoadDataTemplate, called once per templated item.
            competitions.ItemTemplate = new DataTemplate (LoadDataTemplate);
            listBackground.Content = competitions;
            competitionList.Children.Add (listBackground);
            Children.Add (competitionList);
        }

        /// <summary>
        /// FindAncestor walks up the parent chain to the first element of type FTUEMain. A null
        /// converter means the value is passed through unchanged.
        /// </summary>
        private static Binding FromMainPage (string path, IValueConverter converter = null)
        {
            return new Binding (path, converter: converter, source: new RelativeBindingSource (RelativeBindingSourceMode.FindAncestor, typeof (FTUEMain)));
        }

        private T FindResource<T> (string key)
        {
            // Looks only in this element's own dictionary, then in the application's. Dictionaries
            // on parent elements are not searched.
            if (Resources != null && Resources.TryGetValue (key, out var value))
                return (T)value;
            // The indexer throws if the key is in neither dictionary, and the cast throws if the
            // stored value is not a T.
            return (T)Application.Current.Resources[key];
        }

        private static string Translate (string text)
        {
            // The extension is invoked directly with a null service provider because there is no
            // XAML parsing context here.
            return (string)((IMarkupExtension)new TranslationExtension { Text = text }).ProvideValue (null);
        }

        private static double FontSizeOf (FontSizeType size)
        {
            return (double)((IMarkupExtension)new FontSizeExtension { Parameter = size }).ProvideValue (null);
        }

        /// <summary>
        /// Takes the same string parameter the XAML extension would, e.g. "10" or "-.5", and
        /// returns the scaled size as a double.
        /// </summary>
        private static double ScaledWidth (string value)
        {
            return (double)((IMarkupExtension)new WidthExtension { Parameter = value }).ProvideValue (null);
        }

        private static Thickness ScaledThickness (Thickness value)
        {
            return (Thickness)((IMarkupExtension)new ThicknessExtension { Parameter = value }).ProvideValue (null);
        }
    }
}
