/*
 * Builds a tutorial panel: a header image, a gradient background, a centered column with a title,
 * a shadowed tagline, two images and three highlighted lines, a "7/9" step label, and skip, next
 * and previous buttons. InitializeComponent loads Tutorial8.xaml at runtime when the resource
 * loader or XAML file provider can supply it, and otherwise builds the same tree in code. Both
 * paths fill the four animate fields. The private helpers run markup extensions against a target
 * object and property, as a XAML load would.
 */
using System.Reflection;
using Talvoto.BeatMyTeam.XF.Controls;
using Talvoto.BeatMyTeam.XF.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views.FTUE.TutorialComponents {

    public partial class Tutorial8 : global::Xamarin.Forms.Grid {

        /// <summary>
        /// Null until InitializeComponent runs; set by FindByName after a XAML load, or directly by
        /// the code-built path.
        /// </summary>
        private Grid animate1;
        private global::FFImageLoading.Forms.CachedImage animate2;
        private StackLayout animate3;
        private global::FFImageLoading.Forms.CachedImage animate4;

        /// <summary>
        /// Runtime path of InitializeComponent: loads Tutorial8.xaml supplied by the resource loader
        /// or XAML file provider, then picks up the named elements.
        /// </summary>
        private void __InitComponentRuntime() {
            // Must come first, because the FindByName lookups below search the name scope that
            // loading fills.
            this.LoadFromXaml(typeof(Tutorial8));
            animate1 = this.FindByName<Grid>("animate1");
            animate2 = this.FindByName<global::FFImageLoading.Forms.CachedImage>("animate2");
            animate3 = this.FindByName<StackLayout>("animate3");
            animate4 = this.FindByName<global::FFImageLoading.Forms.CachedImage>("animate4");
        }

        /// <summary>
        /// Builds the tree in code only when neither loader can supply content, and reuses an
        /// existing name scope if one is set.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private void InitializeComponent() {
            if (global::Xamarin.Forms.Internals.ResourceLoader.IsEnabled) {
                var resourceLoader = new global::Xamarin.Forms.Internals.ResourceLoader.ResourceLoadingQuery();
                resourceLoader.AssemblyName = typeof(Tutorial8).GetTypeInfo().Assembly.GetName();
                resourceLoader.ResourcePath = "Views/FTUE/TutorialComponents/Tutorial8.xaml";
                resourceLoader.Instance = this;
                if (global::Xamarin.Forms.Internals.ResourceLoader.CanProvideContentFor(resourceLoader)) {
                    __InitComponentRuntime();
                    return;
                }
            }
            if (global::Xamarin.Forms.Xaml.Internals.XamlLoader.XamlFileProvider != null && global::Xamarin.Forms.Xaml.Internals.XamlLoader.XamlFileProvider(this.GetType()) != null) {
                __InitComponentRuntime();
                return;
            }

            global::Xamarin.Forms.Internals.INameScope nameScope = global::Xamarin.Forms.Internals.NameScope.GetNameScope(this) ?? new global::Xamarin.Forms.Internals.NameScope();
            global::Xamarin.Forms.Internals.NameScope.SetNameScope(this, nameScope);

            var tagline = new Grid();
            var badge = new global::FFImageLoading.Forms.CachedImage();
            var leagueSteps = new StackLayout();
            var trophy = new global::FFImageLoading.Forms.CachedImage();
            RegisterName(nameScope, "animate1", tagline);
            RegisterName(nameScope, "animate2", badge);
            RegisterName(nameScope, "animate3", leagueSteps);
            RegisterName(nameScope, "animate4", trophy);
            this.animate1 = tagline;
            this.animate2 = badge;
            this.animate3 = leagueSteps;
            this.animate4 = trophy;

            var highlight = Color.FromHex("#44C7EF");

            RowSpacing = 0.0;

            var header = new global::FFImageLoading.Forms.CachedImage { Aspect = Aspect.Fill };
            header.Source = ImageFrom("header_dark");
            Children.Add(header);

            var background = new Frame();
            Grid.SetRow(background, 1);
            Grid.SetRowSpan(background, 2);
            var gradient = new LinearGradientBrush {
                StartPoint = new Point(0.5, 0.5),
                EndPoint = new Point(0, 1)
            };
            gradient.GradientStops.Add(new GradientStop(Color.FromHex("#304177"), 0f));
            gradient.GradientStops.Add(new GradientStop(Color.FromHex("#45345E"), 0.5f));
            gradient.GradientStops.Add(new GradientStop(Color.FromHex("#2F213B"), 1f));
            background.Background = gradient;
            Children.Add(background);

            var footer = new global::FFImageLoading.Forms.CachedImage { Aspect = Aspect.Fill };
            Grid.SetRow(footer, 3);
            footer.Source = ImageFrom("new_popup_bottom_bg");
            Children.Add(footer);

            var content = new StackLayout { VerticalOptions = LayoutOptions.Center };
            Grid.SetRow(content, 1);
            content.Margin = ScaledThickness(new Thickness(5, 0, 5, 0), content);

            var title = new Label {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            title.Text = Translated("BE THE BEST!", title);
            title.FontSize = ScaledFontSize(FontSizeType.XXLarge, title);
            title.Margin = ScaledThickness(new Thickness(0, 0, 0, 5), title);
            content.Children.Add(title);

            var taglineShadow = new Label {
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = new Color(0.0, 0.0, 0.0, 0.6)
            };
            taglineShadow.Text = Translated("SCORE GOALS AND WIN MEDALS IN CONTESTS", taglineShadow);
            taglineShadow.FontSize = ScaledFontSize(FontSizeType.XLarge, taglineShadow);
            taglineShadow.TranslationY = ScaledWidth("0.25", taglineShadow, VisualElement.TranslationYProperty);
            taglineShadow.TranslationX = ScaledWidth("0.25", taglineShadow, VisualElement.TranslationXProperty);
            taglineShadow.FontFamily = ResourceFont("SemiBoldFont", taglineShadow);
            tagline.Children.Add(taglineShadow);

            var taglineText = new Label {
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = highlight
            };
            taglineText.Text = Translated("SCORE GOALS AND WIN MEDALS IN CONTESTS", taglineText);
            taglineText.FontSize = ScaledFontSize(FontSizeType.XLarge, taglineText);
            taglineText.FontFamily = ResourceFont("SemiBoldFont", taglineText);
            tagline.Children.Add(taglineText);
            content.Children.Add(tagline);

            badge.Source = ImageFrom("FTUE8");
            badge.Margin = ScaledThickness(new Thickness(0, 5, 0, 0), badge);
            badge.WidthRequest = ScaledWidth("35", badge, VisualElement.WidthRequestProperty);
            badge.HeightRequest = ScaledWidth("35", badge, VisualElement.HeightRequestProperty);
            content.Children.Add(badge);

            leagueSteps.TranslationY = ScaledWidth("2", leagueSteps, VisualElement.TranslationYProperty);
            leagueSteps.Children.Add(HighlightedLine("RISE THROUGH THE LEAGUES", highlight));
            leagueSteps.Children.Add(HighlightedLine("AND DIVISIONS", highlight));
            leagueSteps.Children.Add(HighlightedLine("ALL THE WAY TO THE HALL OF FAME", highlight));
            content.Children.Add(leagueSteps);

            trophy.Opacity = 1d;
            trophy.TranslationY = ScaledWidth("3", trophy, VisualElement.TranslationYProperty);
            trophy.Source = ImageFrom("FTUE81");
            trophy.WidthRequest = ScaledWidth("30", trophy, VisualElement.WidthRequestProperty);
            trophy.HeightRequest = ScaledWidth("30", trophy, VisualElement.HeightRequestProperty);
            content.Children.Add(trophy);
            Children.Add(content);

            var stepLabel = new Label {
                Text = "7/9",
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(stepLabel, 2);
            stepLabel.TranslationX = ScaledWidth("17", stepLabel, VisualElement.TranslationXProperty);
            stepLabel.TranslationY = ScaledWidth("-7", stepLabel, VisualElement.TranslationYProperty);
            stepLabel.FontSize = ScaledFontSize(FontSizeType.Large, stepLabel);
            stepLabel.FontFamily = ResourceFont("LightFont", stepLabel);
            Children.Add(stepLabel);

            var skipButton = new CustomMrGrid();
            Grid.SetRow(skipButton, 2);
            skipButton.SetValue(CustomMrGrid.IsTappedAnimationProperty, true);
            skipButton.SetBinding(global::MR.Gestures.Grid.TappedCommandProperty, TutorialBinding("BindingContext.AskForSkipCommand"));
            skipButton.VerticalOptions = LayoutOptions.Center;
            skipButton.HorizontalOptions = LayoutOptions.Start;
            skipButton.HeightRequest = ScaledWidth("13", skipButton, VisualElement.HeightRequestProperty);
            skipButton.WidthRequest = ScaledWidth("35", skipButton, VisualElement.WidthRequestProperty);
            skipButton.TranslationX = ScaledWidth("-7", skipButton, VisualElement.TranslationXProperty);
            skipButton.TranslationY = ScaledWidth("-7", skipButton, VisualElement.TranslationYProperty);
            var skipLabel = new Label {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            skipLabel.Text = Translated("SKIP", skipLabel);
            skipLabel.FontSize = ScaledFontSize(FontSizeType.Large, skipLabel);
            skipLabel.FontFamily = ResourceFont("ExtraBoldFont", skipLabel);
            skipButton.Children.Add(skipLabel);
            Children.Add(skipButton);

            var nextButton = new CustomMrGrid();
            Grid.SetRow(nextButton, 2);
            Grid.SetRowSpan(nextButton, 3);
            nextButton.SetValue(CustomMrGrid.IsTappedAnimationProperty, true);
            nextButton.SetBinding(global::MR.Gestures.Grid.TappedCommandProperty, TutorialBinding("BindingContext.NextCommand"));
            nextButton.VerticalOptions = LayoutOptions.End;
            nextButton.HorizontalOptions = LayoutOptions.End;
            nextButton.HeightRequest = ScaledWidth("13", nextButton, VisualElement.HeightRequestProperty);
            nextButton.WidthRequest = ScaledWidth("35", nextButton, VisualElement.WidthRequestProperty);
            nextButton.TranslationX = ScaledWidth("-2", nextButton, VisualElement.TranslationXProperty);
            var nextImage = new global::FFImageLoading.Forms.CachedImage { Aspect = Aspect.Fill };
            nextImage.Source = ImageFrom("next_button");
            nextButton.Children.Add(nextImage);
            var nextLabel = new Label {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            nextLabel.Text = Translated("NEXT", nextLabel);
            nextLabel.FontSize = ScaledFontSize(FontSizeType.XLarge, nextLabel);
            nextLabel.TranslationY = ScaledWidth("-.5", nextLabel, VisualElement.TranslationYProperty);
            nextLabel.TranslationX = ScaledWidth("-1", nextLabel, VisualElement.TranslationXProperty);
            nextLabel.FontFamily = ResourceFont("ExtraBoldFont", nextLabel);
            nextButton.Children.Add(nextLabel);
            Children.Add(nextButton);

            var previousButton = new CustomMrGrid();
            Grid.SetRow(previousButton, 2);
            Grid.SetRowSpan(previousButton, 3);
            previousButton.SetValue(CustomMrGrid.IsTappedAnimationProperty, true);
            previousButton.SetBinding(global::MR.Gestures.Grid.TappedCommandProperty, TutorialBinding("BindingContext.PreviousCommand"));
            previousButton.VerticalOptions = LayoutOptions.End;
            previousButton.HorizontalOptions = LayoutOptions.End;
            previousButton.HeightRequest = ScaledWidth("13", previousButton, VisualElement.HeightRequestProperty);
            previousButton.WidthRequest = ScaledWidth("35", previousButton, VisualElement.WidthRequestProperty);
            previousButton.TranslationX = ScaledWidth("-35", previousButton, VisualElement.TranslationXProperty);
            var previousImage = new global::FFImageLoading.Forms.CachedImage { Aspect = Aspect.Fill };
            previousImage.Source = ImageFrom("previous_button");
            previousButton.Children.Add(previousImage);
            var previousLabel = new Label {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            previousLabel.Text = Translated("Previous", previousLabel);
            previousLabel.FontSize = ScaledFontSize(FontSizeType.XLarge, previousLabel);
            previousLabel.TranslationY = ScaledWidth("-0.25", previousLabel, VisualElement.TranslationYProperty);
            previousLabel.TranslationX = ScaledWidth("1", previousLabel, VisualElement.TranslationXProperty);
            previousLabel.TextTransform = TextTransform.Uppercase;
            previousLabel.FontFamily = ResourceFont("ExtraBoldFont", previousLabel);
            previousButton.Children.Add(previousLabel);
            Children.Add(previousButton);
        }

        /// <summary>
        /// The label is created before its text is set, because Translated and ScaledFontSize need
        /// it as their target.
        /// </summary>
        private Label HighlightedLine(string text, Color color) {
            var line = new Label {
                TextColor = color,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            line.Text = Translated(text, line);
            line.FontSize = ScaledFontSize(FontSizeType.Large, line);
            return line;
        }

        /// <summary>
        /// Copies the name into StyleId only when none is set, so an existing StyleId is kept.
        /// </summary>
        private static void RegisterName(global::Xamarin.Forms.Internals.INameScope nameScope, string name, Element element) {
            nameScope.RegisterName(name, element);
            if (element.StyleId == null) {
                element.StyleId = name;
            }
        }

        private static ImageSource ImageFrom(string name) {
            // Converts an image name through the FFImageLoading converter, the same conversion a
            // XAML attribute string would get.
            return (ImageSource)new global::FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString(name);
        }

        /// <summary>
        /// The source resolves to the nearest FTUETutorial ancestor, so a path like
        /// "BindingContext.NextCommand" reads that ancestor's binding context, not this grid's.
        /// </summary>
        private static BindingBase TutorialBinding(string path) {
            var relativeSource = new RelativeSourceExtension { AncestorType = typeof(FTUETutorial) };
            var source = ((IMarkupExtension<RelativeBindingSource>)relativeSource).ProvideValue(null);
            return new Binding(path, source: source);
        }

        /// <summary>
        /// The extension sees the target, this grid as its parent, the property and this grid's
        /// name scope.
        /// </summary>
        private object ProvideExtensionValue(IMarkupExtension extension, BindableObject target, BindableProperty property) {
            var serviceProvider = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
            var valueTarget = new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(
                new object[] { target, this },
                property,
                global::Xamarin.Forms.Internals.NameScope.GetNameScope(this));
            serviceProvider.Add(typeof(IProvideValueTarget), valueTarget);
            serviceProvider.Add(typeof(IReferenceProvider), valueTarget);
            return extension.ProvideValue(serviceProvider);
        }

        private double ScaledWidth(string parameter, BindableObject target, BindableProperty property) {
            return (double)ProvideExtensionValue(new WidthExtension { Parameter = parameter }, target, property);
        }

        private double ScaledFontSize(FontSizeType size, BindableObject target) {
            // Always evaluated against Label.FontSizeProperty, whatever the target's type.
            return (double)ProvideExtensionValue(new FontSizeExtension { Parameter = size }, target, Label.FontSizeProperty);
        }

        private Thickness ScaledThickness(Thickness thickness, BindableObject target) {
            return (Thickness)ProvideExtensionValue(new ThicknessExtension { Parameter = thickness }, target, View.MarginProperty);
        }

        private string Translated(string text, BindableObject target) {
            return (string)ProvideExtensionValue(new TranslationExtension { Text = text }, target, Label.TextProperty);
        }

        private string ResourceFont(string key, BindableObject target) {
            return (string)ProvideExtensionValue(new StaticResourceExtension { Key = key }, target, Label.FontFamilyProperty);
        }
    }
}
