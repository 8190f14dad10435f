/*
 * Builds the visual tree of a mission card entirely in code: a seven-row, five-column grid whose
 * row heights are bound through a "WidthConverter" resource, with header, title, skip button,
 * reward card, progress text and bar, reward amount, description with a go button, and a footer
 * image layered into its cells. The elements reachable by name are registered in the view's name
 * scope before any property is set. Every scaled size, margin, font size and translated text comes
 * from a markup extension evaluated by ProvideValue, which passes the target property and the
 * chain of parents up to this view. Text, images and commands are bound to the binding context's
 * Title, Progress, TargetGoal, ProgressPercent, Reward and command properties.
 */
using System.Reflection;
using FFImageLoading.Forms;
using Talvoto.BeatMyTeam.XF.Controls;
using Talvoto.BeatMyTeam.XF.Converters;
using Talvoto.BeatMyTeam.XF.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views.Templates {
    public partial class ActiveMission {

        /// <summary>
        /// Order matters here: the name scope must be attached before the first ProvideValue call,
        /// because ProvideValue reads it back with GetNameScope(this). Children are added to each
        /// grid in drawing order, so an element added later is painted over earlier ones in the
        /// same cell.
        /// </summary>
        private void InitializeComponent () {
            var root = new CustomMrGrid ();
            leftCorner = new Grid ();
            rightCorner = new Grid ();
            title = new Span ();

            // An existing scope on this view is reused; otherwise a new one is created. Either way
            // it is attached, so the registered names and later extension lookups share one scope.
            var nameScope = Xamarin.Forms.Internals.NameScope.GetNameScope (this) ?? new Xamarin.Forms.Internals.NameScope ();
            Xamarin.Forms.Internals.NameScope.SetNameScope (this, nameScope);
            // Names must be unique within the scope, since the same scope may already hold
            // entries.
            RegisterName (nameScope, "leftCorner", leftCorner);
            RegisterName (nameScope, "rightCorner", rightCorner);
            RegisterName (nameScope, "title", title);

            // No target or parents are passed, so ProvideValue builds a one-item array holding
            // only this view, which then acts as the target object.
            Margin = (Thickness)ProvideValue (new ThicknessExtension { Parameter = new Thickness (2, 0, 2, 2) }, View.MarginProperty);

            var titleLeftConverter = new MissionTitleLeftConverter ();
            var titleRightConverter = new MissionTitleRightConverter ();
            var progressBarConverter = new MissionProgressBarConverter ();
            var descriptionConverter = new DailyMissionDescriptionConverter ();
            var rewardTypeIconConverter = new DailyMissionRewardTypeIconConverter ();
            // These keys make the converters findable by resource lookup. The bindings below use
            // the local instances directly, and each key can be added only once to this
            // dictionary.
            Resources.Add ("MissionTitleLeftConverter", titleLeftConverter);
            Resources.Add ("MissionTitleRightConverter", titleRightConverter);
            Resources.Add ("MissionProgressBarConverter", progressBarConverter);
            Resources.Add ("DailyMissionDescriptionConverter", descriptionConverter);
            Resources.Add ("DailyMissionRewardTypeIconConverter", rewardTypeIconConverter);

            // The PropertyInfo of BindingExtension.Converter stands in as the target property, so
            // "WidthConverter" is resolved as if it were a binding's converter. That key is not
            // among the five added above, so the lookup has to find it further up the parent chain
            // or in application resources.
            var converterProperty = typeof (BindingExtension).GetRuntimeProperty ("Converter");
            var widthConverter = (IValueConverter)ProvideValue (new StaticResourceExtension { Key = "WidthConverter" }, converterProperty, root);

            // Each row height is bound to the binding context itself (path "."), with the string
            // passed as the converter parameter. Row 5 is the only Auto row, so it grows to fit
            // the description text. Rows are numbered 0 to 6.
            root.RowDefinitions.Add (CreateRow (widthConverter, "5"));
            root.RowDefinitions.Add (CreateRow (widthConverter, "8"));
            root.RowDefinitions.Add (CreateRow (widthConverter, "7"));
            root.RowDefinitions.Add (CreateRow (widthConverter, "4"));
            root.RowDefinitions.Add (CreateRow (widthConverter, "7"));
            root.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
            root.RowDefinitions.Add (CreateRow (widthConverter, "1"));
            // The star weights 2, 30, 38, 28 and 2 add up to 100, so each unit is one percent of
            // the width. On a 300-unit-wide card, for example, column 2 gets 300 × 38 / 100 = 114.
            // Columns 0 and 4 form thin side gutters.
            root.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (2, GridUnitType.Star) });
            root.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (30, GridUnitType.Star) });
            root.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (38, GridUnitType.Star) });
            root.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (28, GridUnitType.Star) });
            root.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (2, GridUnitType.Star) });

            var cornerColor = Color.FromRgb (62, 221, 227);
            var greenColor = Color.FromRgb (78, 200, 46);

            // Frame with the two coloured corners
            var cornerFrame = new Frame ();
            // The frame covers rows 1 to 6 and all five columns. Row 0 stays outside it, so the
            // reward card, which starts at row 0, sticks out above the frame's top edge.
            Grid.SetRow (cornerFrame, 1);
            Grid.SetRowSpan (cornerFrame, 6);
            Grid.SetColumn (cornerFrame, 0);
            Grid.SetColumnSpan (cornerFrame, 5);
            cornerFrame.CornerRadius = (float)ProvideValue (new FloatExtension { Parameter = "3" }, Frame.CornerRadiusProperty, cornerFrame, root);
            var corners = new Grid ();
            // The two corner strips sit in one grid, pinned to the start and end. Their widths
            // come from WidthExtension with the parent chain leftCorner, corners, cornerFrame,
            // root.
            leftCorner.BackgroundColor = cornerColor;
            leftCorner.HorizontalOptions = LayoutOptions.Start;
            leftCorner.WidthRequest = (double)ProvideValue (new WidthExtension { Parameter = "3" }, VisualElement.WidthRequestProperty, leftCorner, corners, cornerFrame, root);
            corners.Children.Add (leftCorner);
            rightCorner.BackgroundColor = cornerColor;
            rightCorner.HorizontalOptions = LayoutOptions.End;
            rightCorner.WidthRequest = (double)ProvideValue (new WidthExtension { Parameter = "3" }, VisualElement.WidthRequestProperty, rightCorner, corners, cornerFrame, root);
            corners.Children.Add (rightCorner);
            cornerFrame.Content = corners;
            root.Children.Add (cornerFrame);

            // The header image shares row 1, columns 1 to 3, with the title and skip button.
            // Because it is added first, both are drawn on top of it.
            var headerImage = new CachedImage ();
            Grid.SetRow (headerImage, 1);
            Grid.SetColumn (headerImage, 1);
            Grid.SetColumnSpan (headerImage, 3);
            headerImage.Source = ImageFrom ("missionheader");
            headerImage.Aspect = Aspect.Fill;
            root.Children.Add (headerImage);

            // Mission title
            var titleLabel = new Label ();
            Grid.SetRow (titleLabel, 1);
            Grid.SetColumn (titleLabel, 1);
            Grid.SetColumnSpan (titleLabel, 3);
            // Font size and margin are resolved with titleLabel as the target and root as its
            // parent, because the label is placed directly in root.
            titleLabel.FontSize = (double)ProvideValue (new FixedFontSizeExtension { Parameter = 11d }, Label.FontSizeProperty, titleLabel, root);
            titleLabel.Margin = (Thickness)ProvideValue (new ThicknessExtension { Parameter = new Thickness (3, 0, 3, 0) }, View.MarginProperty, titleLabel, root);
            titleLabel.HorizontalOptions = LayoutOptions.Start;
            titleLabel.VerticalOptions = LayoutOptions.Center;
            var titleText = new FormattedString ();
            // The same Title value feeds two spans through two different converters, joined by a
            // literal space span. The named title field is the left part.
            title.SetBinding (Span.TextProperty, new Binding ("Title", converter: titleLeftConverter));
            titleText.Spans.Add (title);
            titleText.Spans.Add (new Span { Text = " " });
            var titleRight = new Span ();
            titleRight.SetBinding (Span.TextProperty, new Binding ("Title", converter: titleRightConverter));
            titleText.Spans.Add (titleRight);
            titleLabel.FormattedText = titleText;
            root.Children.Add (titleLabel);

            // Skip button
            var skipButton = new CustomMrGrid ();
            Grid.SetRow (skipButton, 1);
            Grid.SetColumn (skipButton, 2);
            skipButton.WidthRequest = (double)ProvideValue (new WidthExtension { Parameter = "15" }, VisualElement.WidthRequestProperty, skipButton, root);
            skipButton.HeightRequest = (double)ProvideValue (new WidthExtension { Parameter = "5" }, VisualElement.HeightRequestProperty, skipButton, root);
            skipButton.SetValue (CustomMrGrid.IsTappedAnimationProperty, true);
            skipButton.SetBinding (MR.Gestures.Grid.TappedCommandProperty, "SkipMissionCommand");
            skipButton.VerticalOptions = LayoutOptions.Center;
            skipButton.HorizontalOptions = LayoutOptions.End;
            // The green background image is added before the label, so the "SKIP" text is drawn
            // over it.
            skipButton.Children.Add (new CachedImage { Source = ImageFrom ("contest_button_green_bg"), Aspect = Aspect.Fill });
            var skipLabel = new Label ();
            skipLabel.Text = (string)ProvideValue (new TranslationExtension { Text = "SKIP" }, Label.TextProperty, skipLabel, skipButton, root);
            skipLabel.VerticalOptions = LayoutOptions.Center;
            skipLabel.HorizontalOptions = LayoutOptions.Center;
            skipLabel.TextColor = new Color (0.2, 0.2, 0.2, 1);
            skipLabel.FontSize = (double)ProvideValue (new FixedFontSizeExtension { Parameter = 12d }, Label.FontSizeProperty, skipLabel, skipButton, root);
            // A negative translation lifts the label slightly within the button, scaled the same
            // way as the other widths.
            skipLabel.TranslationY = (double)ProvideValue (new WidthExtension { Parameter = "-0.25" }, VisualElement.TranslationYProperty, skipLabel, skipButton, root);
            skipButton.Children.Add (skipLabel);
            root.Children.Add (skipButton);

            // The background covers rows 2 to 5 over columns 1 to 3. It is added before the reward
            // card and progress elements, so they draw on top of it.
            var backgroundImage = new CachedImage ();
            backgroundImage.Source = ImageFrom ("missionbg");
            Grid.SetRow (backgroundImage, 2);
            Grid.SetRowSpan (backgroundImage, 4);
            Grid.SetColumn (backgroundImage, 1);
            Grid.SetColumnSpan (backgroundImage, 3);
            backgroundImage.Aspect = Aspect.AspectFill;
            root.Children.Add (backgroundImage);

            // Reward card
            var rewardImageGrid = new Grid ();
            Grid.SetRow (rewardImageGrid, 0);
            Grid.SetRowSpan (rewardImageGrid, 4);
            Grid.SetColumn (rewardImageGrid, 3);
            rewardImageGrid.WidthRequest = (double)ProvideValue (new WidthExtension { Parameter = "17.5" }, VisualElement.WidthRequestProperty, rewardImageGrid, root);
            rewardImageGrid.HorizontalOptions = LayoutOptions.Center;
            rewardImageGrid.HeightRequest = (double)ProvideValue (new WidthExtension { Parameter = "25" }, VisualElement.HeightRequestProperty, rewardImageGrid, root);
            rewardImageGrid.VerticalOptions = LayoutOptions.Center;
            rewardImageGrid.Children.Add (new CachedImage { Source = ImageFrom ("glow"), Aspect = Aspect.Fill });
            var rewardFrame = new Frame ();
            rewardFrame.Margin = (Thickness)ProvideValue (new ThicknessExtension { Parameter = new Thickness (1.5) }, View.MarginProperty, rewardFrame, rewardImageGrid, root);
            var rewardCardGrid = new Grid ();
            rewardCardGrid.Children.Add (new CachedImage { Source = ImageFrom ("player_card_bg_1"), Aspect = Aspect.Fill });
            var rewardImage = new CachedImage ();
            // The image source is bound to Reward.ImageUrl on the binding context, and AspectFill
            // crops it to fill the card.
            rewardImage.SetBinding (CachedImage.SourceProperty, "Reward.ImageUrl");
            rewardImage.Aspect = Aspect.AspectFill;
            rewardCardGrid.Children.Add (rewardImage);
            rewardFrame.Content = rewardCardGrid;
            rewardImageGrid.Children.Add (rewardFrame);
            root.Children.Add (rewardImageGrid);

            // Progress text
            var progressLabel = new Label ();
            Grid.SetRow (progressLabel, 2);
            Grid.SetColumn (progressLabel, 2);
            progressLabel.Text = "2";
            progressLabel.Margin = (Thickness)ProvideValue (new ThicknessExtension { Parameter = new Thickness (0, 0, 5, 0) }, View.MarginProperty, progressLabel, root);
            progressLabel.FontSize = (double)ProvideValue (new FontSizeExtension { Parameter = FontSizeType.Medium }, Label.FontSizeProperty, progressLabel, root);
            progressLabel.TextColor = greenColor;
            progressLabel.VerticalOptions = LayoutOptions.End;
            progressLabel.HorizontalOptions = LayoutOptions.End;
            // The displayed text is built from three spans, Progress, a literal "/", and
            // TargetGoal, so values of 3 and 10 show as "3/10" in green.
            var progressText = new FormattedString ();
            var progressSpan = new Span ();
            progressSpan.SetBinding (Span.TextProperty, "Progress");
            progressText.Spans.Add (progressSpan);
            progressText.Spans.Add (new Span { Text = "/" });
            var targetSpan = new Span ();
            targetSpan.SetBinding (Span.TextProperty, "TargetGoal");
            progressText.Spans.Add (targetSpan);
            progressLabel.FormattedText = progressText;
            root.Children.Add (progressLabel);

            // Progress bar
            var progressGrid = new ProgressGrid ();
            // The bar spans columns 1 and 2 of row 3, and its fill is bound to ProgressPercent.
            Grid.SetRow (progressGrid, 3);
            Grid.SetColumn (progressGrid, 1);
            Grid.SetColumnSpan (progressGrid, 2);
            progressGrid.SetBinding (ProgressGrid.ProgressValueProperty, "ProgressPercent");
            progressGrid.WidthRequest = (double)ProvideValue (new WidthExtension { Parameter = "60" }, VisualElement.WidthRequestProperty, progressGrid, root);
            progressGrid.Margin = (Thickness)ProvideValue (new ThicknessExtension { Parameter = new Thickness (3, 1, 3, 0) }, View.MarginProperty, progressGrid, root);
            root.Children.Add (progressGrid);

            // Reward amount
            var rewardStack = new StackLayout ();
            Grid.SetRow (rewardStack, 4);
            Grid.SetColumn (rewardStack, 3);
            rewardStack.Orientation = StackOrientation.Horizontal;
            rewardStack.HorizontalOptions = LayoutOptions.Center;
            var winLabel = new Label ();
            winLabel.Text = (string)ProvideValue (new TranslationExtension { Text = "WIN" }, Label.TextProperty, winLabel, rewardStack, root);
            winLabel.FontSize = (double)ProvideValue (new FontSizeExtension { Parameter = FontSizeType.Small }, Label.FontSizeProperty, winLabel, rewardStack, root);
            winLabel.TextColor = Color.White;
            winLabel.VerticalOptions = LayoutOptions.Center;
            winLabel.HorizontalOptions = LayoutOptions.Center;
            winLabel.Opacity = 0.5;
            rewardStack.Children.Add (winLabel);
            var rewardTypeIcon = new CachedImage ();
            // The icon converter receives only Reward.RewardType and must return something
            // CachedImage.Source accepts.
            rewardTypeIcon.SetBinding (CachedImage.SourceProperty, new Binding ("Reward.RewardType", converter: rewardTypeIconConverter));
            rewardTypeIcon.WidthRequest = (double)ProvideValue (new WidthExtension { Parameter = "2.5" }, VisualElement.WidthRequestProperty, rewardTypeIcon, rewardStack, root);
            rewardTypeIcon.HeightRequest = (double)ProvideValue (new WidthExtension { Parameter = "2.5" }, VisualElement.HeightRequestProperty, rewardTypeIcon, rewardStack, root);
            rewardStack.Children.Add (rewardTypeIcon);
            var rewardQuantityLabel = new Label ();
            rewardQuantityLabel.SetBinding (Label.TextProperty, "Reward.Quantity");
            rewardQuantityLabel.FontSize = (double)ProvideValue (new FontSizeExtension { Parameter = FontSizeType.Medium }, Label.FontSizeProperty, rewardQuantityLabel, rewardStack, root);
            rewardQuantityLabel.TextColor = greenColor;
            rewardQuantityLabel.VerticalOptions = LayoutOptions.Center;
            rewardQuantityLabel.HorizontalOptions = LayoutOptions.Center;
            rewardStack.Children.Add (rewardQuantityLabel);
            root.Children.Add (rewardStack);

            // Description and go button
            var descriptionGrid = new Grid ();
            // The integer overload scales each channel by 255, so an alpha of 21 gives about 21 /
            // 255 ≈ 0.08 opacity, a faint white tint behind the description.
            descriptionGrid.BackgroundColor = Color.FromRgba (255, 255, 255, 21);
            Grid.SetRow (descriptionGrid, 5);
            Grid.SetColumn (descriptionGrid, 1);
            Grid.SetColumnSpan (descriptionGrid, 3);
            descriptionGrid.Padding = (Thickness)ProvideValue (new ThicknessExtension { Parameter = new Thickness (3, 1, 4, 1) }, Xamarin.Forms.Layout.PaddingProperty, descriptionGrid, root);
            // The inner weights 76, 2 and 22 also add up to 100. The text gets 76 percent, a 2
            // percent spacer separates it, and the go button gets 22 percent.
            descriptionGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (76, GridUnitType.Star) });
            descriptionGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (2, GridUnitType.Star) });
            descriptionGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (22, GridUnitType.Star) });

            var descriptionLabel = new Label ();
            Grid.SetColumn (descriptionLabel, 0);
            descriptionLabel.HorizontalOptions = LayoutOptions.Start;
            // Binding to "." hands the whole binding context to the description converter, so the
            // text can draw on any of its properties, not just one field.
            descriptionLabel.SetBinding (Label.TextProperty, new Binding (".", converter: descriptionConverter));
            descriptionLabel.FontSize = (double)ProvideValue (new FontSizeExtension { Parameter = FontSizeType.Small }, Label.FontSizeProperty, descriptionLabel, descriptionGrid, root);
            descriptionLabel.VerticalOptions = LayoutOptions.Center;
            descriptionLabel.Opacity = 0.5;
            descriptionLabel.Margin = (Thickness)ProvideValue (new ThicknessExtension { Parameter = new Thickness (0, 0, 2, 0) }, View.MarginProperty, descriptionLabel, descriptionGrid, root);
            descriptionGrid.Children.Add (descriptionLabel);

            // The go button runs GoCommand when tapped. It stacks three children in order: the
            // green image, a black copy of "GO" shifted by 0.25 units right and down as a shadow,
            // and the white "GO" label on top. Changing this order would put the shadow over the
            // text.
            var goButton = new CustomMrGrid ();
            Grid.SetColumn (goButton, 2);
            goButton.SetValue (CustomMrGrid.IsTappedAnimationProperty, true);
            goButton.SetBinding (MR.Gestures.Grid.TappedCommandProperty, "GoCommand");
            goButton.VerticalOptions = LayoutOptions.Center;
            goButton.HorizontalOptions = LayoutOptions.End;
            var goButtonImage = new CachedImage ();
            goButtonImage.Source = ImageFrom ("buttonGreen");
            goButtonImage.Aspect = Aspect.Fill;
            // The parent chain here has four levels, goButtonImage, goButton, descriptionGrid and
            // root, and ProvideValue appends this view after them.
            goButtonImage.Margin = (Thickness)ProvideValue (new ThicknessExtension { Parameter = new Thickness (0, 1) }, View.MarginProperty, goButtonImage, goButton, descriptionGrid, root);
            goButtonImage.HeightRequest = (double)ProvideValue (new WidthExtension { Parameter = "6" }, VisualElement.HeightRequestProperty, goButtonImage, goButton, descriptionGrid, root);
            goButton.Children.Add (goButtonImage);
            var goShadowLabel = new Label ();
            goShadowLabel.Text = (string)ProvideValue (new TranslationExtension { Text = "GO" }, Label.TextProperty, goShadowLabel, goButton, descriptionGrid, root);
            goShadowLabel.VerticalOptions = LayoutOptions.Center;
            goShadowLabel.TextColor = Color.Black;
            goShadowLabel.FontSize = (double)ProvideValue (new FontSizeExtension { Parameter = FontSizeType.Small }, Label.FontSizeProperty, goShadowLabel, goButton, descriptionGrid, root);
            goShadowLabel.HorizontalOptions = LayoutOptions.Center;
            goShadowLabel.TranslationY = (double)ProvideValue (new WidthExtension { Parameter = "0.25" }, VisualElement.TranslationYProperty, goShadowLabel, goButton, descriptionGrid, root);
            goShadowLabel.TranslationX = (double)ProvideValue (new WidthExtension { Parameter = "0.25" }, VisualElement.TranslationXProperty, goShadowLabel, goButton, descriptionGrid, root);
            goButton.Children.Add (goShadowLabel);
            var goLabel = new Label ();
            goLabel.Text = (string)ProvideValue (new TranslationExtension { Text = "GO" }, Label.TextProperty, goLabel, goButton, descriptionGrid, root);
            goLabel.VerticalOptions = LayoutOptions.Center;
            goLabel.TextColor = Color.White;
            goLabel.FontSize = (double)ProvideValue (new FontSizeExtension { Parameter = FontSizeType.Small }, Label.FontSizeProperty, goLabel, goButton, descriptionGrid, root);
            goLabel.HorizontalOptions = LayoutOptions.Center;
            goButton.Children.Add (goLabel);
            descriptionGrid.Children.Add (goButton);
            root.Children.Add (descriptionGrid);

            // The footer image fills the last row under columns 1 to 3, closing off the card below
            // the description.
            var bottomImage = new CachedImage ();
            Grid.SetRow (bottomImage, 6);
            Grid.SetColumn (bottomImage, 1);
            Grid.SetColumnSpan (bottomImage, 3);
            bottomImage.Source = ImageFrom ("playercardBG_Bottom");
            bottomImage.Aspect = Aspect.Fill;
            root.Children.Add (bottomImage);

            // The finished tree is attached only once it is fully built, and it replaces any
            // content this view had.
            Content = root;
        }

        /// <summary>
        /// After registering, StyleId is filled with the registered name only when it is still
        /// null, so a StyleId set earlier is kept.
        /// </summary>
        private static void RegisterName (Xamarin.Forms.Internals.INameScope nameScope, string name, Element element) {
            nameScope.RegisterName (name, element);
            if (element.StyleId == null) {
                element.StyleId = name;
            }
        }

        /// <summary>
        /// Each row gets its own binding to the binding context (path "."), so every height is
        /// recomputed by the converter whenever the context changes. The parameter string is passed
        /// through unchanged.
        /// </summary>
        private static RowDefinition CreateRow (IValueConverter widthConverter, string parameter) {
            var row = new RowDefinition ();
            row.SetBinding (RowDefinition.HeightProperty, new Binding (".", converter: widthConverter, converterParameter: parameter));
            return row;
        }

        /// <summary>
        /// The string is converted by FFImageLoading's ImageSourceConverter with invariant culture,
        /// using a new converter instance per call. The result is cast to ImageSource.
        /// </summary>
        private static ImageSource ImageFrom (string source) {
            return (ImageSource)new FFImageLoading.Forms.ImageSourceConverter ().ConvertFromInvariantString (source);
        }

        /// <summary>
        /// The target comes first in targetAndParents, followed by its parents from nearest to
        /// furthest, and this view is always appended last. For example, (leftCorner, corners,
        /// cornerFrame, root) becomes a five-item array with this at index 4, and for no arguments
        /// it becomes [this]. The same provider is registered for both IProvideValueTarget and
        /// IReferenceProvider. The result is returned as object, so each caller casts it to the
        /// property's type, and a mismatch throws InvalidCastException at the call site.
        /// </summary>
        private object ProvideValue (IMarkupExtension extension, object property, params object[] targetAndParents) {
            var values = new object[targetAndParents.Length + 1];
            targetAndParents.CopyTo (values, 0);
            values[values.Length - 1] = this;
            var target = new Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider (values, property, Xamarin.Forms.Internals.NameScope.GetNameScope (this));
            var serviceProvider = new Xamarin.Forms.Xaml.Internals.XamlServiceProvider ();
            serviceProvider.Add (typeof (IProvideValueTarget), target);
            serviceProvider.Add (typeof (IReferenceProvider), target);
            return extension.ProvideValue (serviceProvider);
        }
    }
}
