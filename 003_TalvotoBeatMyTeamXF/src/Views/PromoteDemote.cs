/*
 * A popup view that builds its layout in code: a horizontal carousel of promotion items drawn
 * through type-specific templates, a page indicator below it, and a confetti animation spanning
 * both rows. After construction it waits, springs into place, and may start an auto-dismiss timer
 * and a timed confetti burst. Every close path calls ClosedEvent first and runs DismissedCommand
 * only when that event is absent or returns false. A shared cancellation source lets the click
 * handlers stop a pending auto-dismiss.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Talvoto.BeatMyTeam.XF.Controls;
using Talvoto.BeatMyTeam.XF.Converters;
using Talvoto.BeatMyTeam.XF.DataTemplates;
using Talvoto.BeatMyTeam.XF.Extensions;
using Lottie.Forms;
using Prism.Mvvm;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

// ReSharper disable InconsistentNaming

namespace Talvoto.BeatMyTeam.XF.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PromoteDemote : ContentView
    {
        private int CurrentIndex { get; set; }
        /// <summary>
        /// Cancelled by OnPackClick and OnDismiss so that a running Autodismiss does not dismiss a
        /// second time.
        /// </summary>
        private CancellationTokenSource PopupCancellation { get; set; }

        private PromoteDemote content;
        private IndicatorView indicatorView;
        private AnimationView animationView;

        public PromoteDemote()
        {
            InitializeComponent();

            Content.GestureRecognizers.Clear();
            BackgroundColor = Color.FromHex("#00000000");

            PopupCancellation = new CancellationTokenSource();
            // Show is async void, so the constructor returns before the entrance animation runs.
            Show();
        }

        /// <summary>
        /// The template keys registered here are the same strings OnPropertyChanged looks up, so
        /// renaming one breaks the template switch.
        /// </summary>
        private void InitializeComponent()
        {
            content = this;
            ViewModelLocator.SetAutowireViewModel(this, true);
            VerticalOptions = LayoutOptions.Center;

            Resources.Add("PromotionNameConveter", new PromotionNameConveter());
            Resources.Add("PromotionImageConveter", new PromotionImageConveter());
            Resources.Add("PromotionIsPrizesConverter", new PromotionIsPrizesConverter());
            Resources.Add("PromotionBackImageConveter", new PromotionBackImageConveter());

            var packTemplate = new DataTemplate(LoadPackTemplate);
            Resources.Add("PackTemplate", packTemplate);
            var listTemplate = new DataTemplate(LoadListTemplate);
            Resources.Add("ListTemplate", listTemplate);
            var boosterTemplate = new DataTemplate(LoadBoosterTemplate);
            Resources.Add("BoosterTemplate", boosterTemplate);
            Resources.Add("ComponentTemplate", new PromotionDataTemplate
            {
                PackTemplate = packTemplate,
                BoosterTemplate = boosterTemplate
            });

            var promoteTemplate = new DataTemplate(LoadPromoteTemplate);
            Resources.Add("PromoteTemplate", promoteTemplate);
            var adminTemplate = new DataTemplate(LoadAdminTemplate);
            Resources.Add("AdminTemplate", adminTemplate);
            var tiersTemplate = new DataTemplate(LoadTiersTemplate);
            Resources.Add("TiersTemplate", tiersTemplate);
            var itemTemplate = new PromotionItemSelector
            {
                AdminTemplate = adminTemplate,
                TiersTemplate = tiersTemplate,
                PromotionTemplate = promoteTemplate
            };
            Resources.Add("ItemTemplate", itemTemplate);

            var layout = new Grid { VerticalOptions = LayoutOptions.Center };
            layout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            var indicatorRow = new RowDefinition();
            indicatorRow.SetBinding(RowDefinition.HeightProperty, new Binding(".",
                converter: (IValueConverter)Application.Current.Resources["WidthConverter"],
                converterParameter: "13"));
            layout.RowDefinitions.Add(indicatorRow);

            indicatorView = new IndicatorView
            {
                HeightRequest = (double)((IMarkupExtension)new WidthExtension { Parameter = "5" }).ProvideValue(null),
                IndicatorSize = (double)((IMarkupExtension)new WidthExtension { Parameter = "2" }).ProvideValue(null),
                IndicatorColor = Color.LightGray,
                SelectedIndicatorColor = Color.DarkGray,
                HorizontalOptions = LayoutOptions.Center
            };
            Grid.SetRow(indicatorView, 1);

            var carousel = new CarouselView
            {
                VerticalOptions = LayoutOptions.Center,
                Loop = false,
                IndicatorView = indicatorView,
                ItemTemplate = itemTemplate,
                ItemsLayout = new LinearItemsLayout(ItemsLayoutOrientation.Horizontal)
                {
                    SnapPointsType = SnapPointsType.MandatorySingle
                }
            };
            carousel.SetBinding(ItemsView.ItemsSourceProperty, "Model.Items");
            carousel.SetBinding(CarouselView.PositionProperty, "Model.CarouselPosition");
            layout.Children.Add(carousel);

            layout.Children.Add(indicatorView);

            animationView = new AnimationView
            {
                Loop = true,
                IsPlaying = true,
                IsEnabled = false,
                Animation = "confetti3.json",
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            animationView.SetBinding(IsVisibleProperty, "Model.IsConfettiVisible");
            Grid.SetRowSpan(animationView, 2);
            layout.Children.Add(animationView);

            Content = layout;
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            // If Type matches none of the cases, ComponentTemplate keeps its previous value and
            // CreateContent runs on that.
            if (propertyName == nameof(PopupContent))
            {
                if (PopupContent.Type == PromotionTypes.Boosters.GetText())
                {
                    ComponentTemplate = Resources["BoosterTemplate"] as DataTemplate;
                }
                else if (PopupContent.Type == PromotionTypes.Packs.GetText())
                {
                    ComponentTemplate = Resources["PackTemplate"] as DataTemplate;
                }
                else if (PopupContent.Type == PromotionTypes.Items.GetText())
                {
                    ComponentTemplate = Resources["ListTemplate"] as DataTemplate;
                }
                else if (PopupContent.Type == PromotionTypes.Promote.GetText())
                {
                    ComponentTemplate = Resources["PromoteTemplate"] as DataTemplate;
                }
                else if (PopupContent.Type == nameof(Administration))
                {
                    ComponentTemplate = Resources["AdminTemplate"] as DataTemplate;
                }
                else if (PopupContent.Type == nameof(Components.DivisionLeaderboard.Tiers))
                {
                    ComponentTemplate = Resources["TiersTemplate"] as DataTemplate;
                }

                ComponentTemplate.CreateContent();
            }
            base.OnPropertyChanged(propertyName);
        }


        private async void Show()
        {
            await Task.Delay(600);
            // Animates the translation back to zero with a spring easing, after a 600 ms delay.
            await content.TranslateTo(0, 0, easing: Easing.SpringOut);

            // Autodismiss is not awaited, so the dismiss timer and the confetti run at the same
            // time.
            if (PopupContent.AutoCollapse)
                Autodismiss(PopupContent.AutoCollapseDuration);
            if (PopupContent.IsConfettiVisible)
            {
                // Confetti appears 250 ms after the slide-in and plays for 3500 ms.
                await Task.Delay(250);
                animationView.IsVisible = true;
                animationView.IsPlaying = true;
                await Task.Delay(3500);
                animationView.IsPlaying = false;
                animationView.IsVisible = false;
            }
        }

        private async void Autodismiss(int duration)
        {
            // A cancellation during this fixed 4100 ms delay is noticed only once the cancellable
            // wait starts.
            await Task.Delay(4100);
            var res = await PopupCancellation.Token.WaitForCancellationAsync(duration);
            if (!res)
            {
                if (ClosedHandler())
                    return;
                DismissedCommand?.Execute(null);
            }
        }
        public event Func<bool> ClosedEvent;
        /// <summary>
        /// With several subscribers, the last handler's return value decides the result; with none,
        /// the result is false.
        /// </summary>
        protected virtual bool ClosedHandler() => ClosedEvent?.Invoke() ?? false;
        private async void OnPackClick(object sender, EventArgs e)
        {
            PopupCancellation.Cancel();
            // The sender must be a Button whose CommandParameter is an ItemModel, or the casts
            // throw.
            var parameters = new NavigationParameters { { "product", ((ItemModel)((Xamarin.Forms.Button)sender).CommandParameter).Model } };
            if (NavigationCommand != null)
                await NavigationCommand.Execute(parameters);

            if (ClosedHandler())
                return;
            // This path passes "close" to DismissedCommand, while the other close paths pass null.
            DismissedCommand?.Execute("close");

        }

        async void OnDismiss(object sender, EventArgs e)
        {
            PopupCancellation.Cancel();
            if (ClosedHandler())
                return;

            DismissedCommand?.Execute(null);
        }
    }
}
