/*
 * Builds the contests view in code: a tab bar with a winnings cup animation, a header label and a
 * carousel whose pages come from a template selector, all bound to the auto-wired view model.
 */
using FFImageLoading.Forms;
using Talvoto.BeatMyTeam.XF.Controls;
using Talvoto.BeatMyTeam.XF.DataTemplates;
using Talvoto.BeatMyTeam.XF.Extensions;
using Lottie.Forms;
using Prism.Mvvm;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views
{
    [XamlFilePath("Views\\Pages\\Contests.xaml")]
    public partial class Contests : Xamarin.Forms.Grid
    {
        private CarouselView carousel;
        private Xamarin.Forms.Grid winningsImage;
        /// <summary>
        /// Lives inside winningsImage; like winningsImage, it is passed as the converter parameter
        /// of its own binding on Model.WinningsContestIsActive.
        /// </summary>
        private AnimationView cupAnim;

        private void InitializeComponent()
        {
            ViewModelLocator.SetAutowireViewModel(this, true);
            RowSpacing = 0d;
            ColumnSpacing = 0d;
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(90, GridUnitType.Star) });
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });

            // Resources
            var headerTemplate = CreateContestHeaderTemplate();
            Resources.Add("HeaderTemplate", headerTemplate);

            // Real and training contests share the one contest card template.
            var contestRealTemplate = CreateContestTemplate();
            Resources.Add("ContestRealTemplate", contestRealTemplate);

            var contestTrainingTemplate = CreateContestTemplate();
            Resources.Add("ContestTrainingTemplate", contestTrainingTemplate);

            var contestContentTemplate = new ContestContentDataTemplates
            {
                HeaderTemplate = headerTemplate,
                RealContestTemplate = contestRealTemplate,
                TrainingContestTemplate = contestTrainingTemplate
            };
            Resources.Add("ContestContentTemplate", contestContentTemplate);

            // Running and upcoming lists (empty view offers to join more); finished ones page with
            // "show more".
            var myContestTemplate = CreateContestsListTemplate();
            Resources.Add("MyContestTemplate", myContestTemplate);

            var finishedContestTemplate = new DataTemplate();
            ((IDataTemplate)finishedContestTemplate).LoadTemplate = new ContestsListTemplate { parentValues = new object[] { finishedContestTemplate, this }, root = this }.LoadDataTemplate;
            Resources.Add("FinishedContestTemplate", finishedContestTemplate);

            var contestTemplateSelector = new ContestDataTemplates
            {
                RunningTemplate = myContestTemplate,
                FinishedTemplate = finishedContestTemplate
            };
            Resources.Add("ContestTemplateSelector", contestTemplateSelector);

            // Tab bar background
            var tabBarBackground = new CachedImage
            {
                Source = "contests_tabbar_bg.jpg",
                Aspect = Aspect.Fill
            };
            Grid.SetColumnSpan(tabBarBackground, 3);
            Children.Add(tabBarBackground);

            // Content background
            var backgroundBrush = new LinearGradientBrush
            {
                StartPoint = new Point(0.5, 0.5),
                EndPoint = new Point(0, 1)
            };
            backgroundBrush.GradientStops.Add(new GradientStop { Color = Color.FromRgb(48, 65, 119), Offset = 0f });
            backgroundBrush.GradientStops.Add(new GradientStop { Color = Color.FromRgb(69, 52, 94), Offset = 0.5f });
            backgroundBrush.GradientStops.Add(new GradientStop { Color = Color.FromRgb(47, 33, 59), Offset = 1f });
            var contentBackground = new Frame
            {
                CornerRadius = 0f,
                Background = backgroundBrush
            };
            Grid.SetRow(contentBackground, 2);
            Grid.SetColumnSpan(contentBackground, 3);
            Children.Add(contentBackground);

            // Header background
            var headerBackground = new CachedImage
            {
                Source = "contests_header_bg",
                Aspect = Aspect.AspectFill
            };
            Grid.SetRow(headerBackground, 1);
            Grid.SetColumnSpan(headerBackground, 3);
            Children.Add(headerBackground);

            // Tabs
            var tabs = new StackLayout
            {
                Margin = (Thickness)((IMarkupExtension)new ThicknessExtension { Parameter = new Thickness(2d, 2.5) }).ProvideValue(null),
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(tabs, 0);
            Grid.SetColumnSpan(tabs, 3);

            var runningTab = new TabButton
            {
                Text = (string)((IMarkupExtension)new TranslationExtension { Text = "RUNNING" }).ProvideValue(null),
                WidthRequest = (double)((IMarkupExtension)new WidthExtension { Parameter = "35" }).ProvideValue(null)
            };
            runningTab.SetBinding(TabButton.IsActiveProperty, "Model.StartedContestsIsActive");
            runningTab.SetBinding(MR.Gestures.Grid.TappedCommandProperty, "ShowStartedContestsTappedCommand");
            runningTab.SetBinding(VisualElement.IsVisibleProperty, "Model.IsRunning");
            tabs.Children.Add(runningTab);

            var upcomingTab = new TabButton
            {
                Text = (string)((IMarkupExtension)new TranslationExtension { Text = "UPCOMING" }).ProvideValue(null),
                WidthRequest = (double)((IMarkupExtension)new WidthExtension { Parameter = "35" }).ProvideValue(null)
            };
            upcomingTab.SetBinding(TabButton.IsActiveProperty, "Model.ScheduledContestsIsActive");
            upcomingTab.SetBinding(MR.Gestures.Grid.TappedCommandProperty, "ShowScheduledContestsTappedCommand");
            tabs.Children.Add(upcomingTab);

            var finishedTab = new TabButton
            {
                Text = (string)((IMarkupExtension)new TranslationExtension { Text = "FINISHED" }).ProvideValue(null),
                WidthRequest = (double)((IMarkupExtension)new WidthExtension { Parameter = "35" }).ProvideValue(null)
            };
            finishedTab.SetBinding(TabButton.IsActiveProperty, "Model.FinishedContestsIsActive");
            finishedTab.SetBinding(MR.Gestures.Grid.TappedCommandProperty, "ShowFinishedContestsTappedCommand");
            tabs.Children.Add(finishedTab);

            // Winnings
            winningsImage = new Xamarin.Forms.Grid();
            cupAnim = new AnimationView();

            var nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("winningsImage", winningsImage);
            if (winningsImage.StyleId == null)
            {
                winningsImage.StyleId = "winningsImage";
            }
            nameScope.RegisterName("cupAnim", cupAnim);
            if (cupAnim.StyleId == null)
            {
                cupAnim.StyleId = "cupAnim";
            }

            winningsImage.SetBinding(VisualElement.IsVisibleProperty, "Model.IsWinning");
            winningsImage.SetBinding(Element.AutomationIdProperty, new Binding(
                "Model.WinningsContestIsActive",
                converter: (IValueConverter)Application.Current.Resources["IsScaleActiveConverter"],
                converterParameter: winningsImage));
            Grid.SetColumn(winningsImage, 3);
            winningsImage.VerticalOptions = LayoutOptions.Center;
            winningsImage.HorizontalOptions = LayoutOptions.Center;
            winningsImage.WidthRequest = (double)((IMarkupExtension)new WidthExtension { Parameter = "25" }).ProvideValue(null);
            winningsImage.HeightRequest = (double)((IMarkupExtension)new WidthExtension { Parameter = "10" }).ProvideValue(null);
            winningsImage.TranslationY = (double)((IMarkupExtension)new WidthExtension { Parameter = "-1" }).ProvideValue(null);

            var winningsTap = new TapGestureRecognizer();
            winningsTap.SetBinding(TapGestureRecognizer.CommandProperty, "ShowWinningsContestsTappedCommand");
            winningsImage.GestureRecognizers.Add(winningsTap);

            cupAnim.SetValue(AnimationView.AnimationProperty, "cup.json");
            cupAnim.SetBinding(Element.AutomationIdProperty, new Binding(
                "Model.WinningsContestIsActive",
                converter: (IValueConverter)Application.Current.Resources["LottieLoopAnimationConverter"],
                converterParameter: cupAnim));
            cupAnim.IsEnabled = false;
            winningsImage.Children.Add(cupAnim);

            tabs.Children.Add(winningsImage);
            Children.Add(tabs);

            // Header
            var header = new Label
            {
                FontFamily = (string)Application.Current.Resources["BoldFont"],
                FontSize = (double)((IMarkupExtension)new FontSizeExtension { Parameter = FontSizeType.Small }).ProvideValue(null),
                IsEnabled = false,
                TextColor = Color.White,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(header, 1);
            Grid.SetColumn(header, 1);
            header.SetBinding(Label.TextProperty, "Model.Header");
            Children.Add(header);

            // Contests
            carousel = new CarouselView
            {
                Loop = false,
                ItemTemplate = contestTemplateSelector
            };
            nameScope.RegisterName("carousel", carousel);
            if (carousel.StyleId == null)
            {
                carousel.StyleId = "carousel";
            }
            Grid.SetRow(carousel, 2);
            Grid.SetColumnSpan(carousel, 3);
            carousel.SetBinding(CarouselView.PositionProperty, "Model.CarouseViewPosition");
            carousel.SetBinding(ItemsView.ItemsSourceProperty, "Model.CarouselBindingModel");
            carousel.SetBinding(CarouselView.CurrentItemChangedCommandProperty, "CarouselPositionChangedCommand");
            carousel.SetBinding(CarouselView.CurrentItemChangedCommandParameterProperty, new Binding("CurrentItem", source: RelativeBindingSource.Self));
            Children.Add(carousel);
        }
    }
}
