// What PromoteDemote's code-built InitializeComponent and popup handling (PromoteDemote.cs) use besides
// its view model: the Load*Template methods behind its resource templates, which hand on the template
// builders of PromoteDemote.2/.4/.5/.9/.10, and the popup members (PopupContent, ComponentTemplate, the
// hooks a host may set for a pack tap and for closing). Nothing in the app sets those members, so the
// popup runs on the defaults: no auto-collapse and no timed confetti (the view model's IsConfettiVisible
// binding shows it).
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using AiForms.Layouts;
using Prism.Navigation;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Views
{
    public partial class PromoteDemote : ContentView
    {
        private const string Administration = nameof(Administration);

        /// <summary>What the popup shows and how it closes.</summary>
        public PopupModel PopupContent { get; set; } = new PopupModel();

        /// <summary>The prize template picked for PopupContent.Type.</summary>
        public DataTemplate ComponentTemplate { get; set; }

        /// <summary>Run with the tapped pack's parameters before the popup closes.</summary>
        public NavigationHandler NavigationCommand { get; set; }

        /// <summary>Run when the popup closes and no ClosedEvent handler took the close over.</summary>
        public ICommand DismissedCommand { get; set; }

        // Prizes: a pack, coin, diamond or ad prize as a picture with its quantity; a booster as a card.
        private object LoadPackTemplate() => CreateRewardItemTemplate().CreateContent();

        private object LoadBoosterTemplate() => CreatePromotionItemView();

        // A titled group of prizes.
        private object LoadListTemplate() => CreatePrizeGroupView();

        // Slides: an announcement (title and message), a promotion or demotion (the same, with its
        // prize groups below the message), and the tiers.
        private object LoadAdminTemplate() => new ItemTemplateLoader().LoadDataTemplate();

        private object LoadPromoteTemplate()
        {
            var layout = (FlexLayout)new ItemTemplateLoader().LoadDataTemplate();

            var prizes = new RepeatableStack { ItemTemplate = (DataTemplate)Resources["ListTemplate"] };
            prizes.SetBinding(RepeatableStack.ItemsSourceProperty, "Prizes");
            var prizesScroll = new ScrollView { Content = prizes };
            Grid.SetRow(prizesScroll, 3);
            ((Grid)layout.Children[0]).Children.Add(prizesScroll);

            return layout;
        }

        private object LoadTiersTemplate() => CreateTiersTemplate().CreateContent();

        public class PopupModel
        {
            public string Type { get; set; }
            public bool AutoCollapse { get; set; }
            public int AutoCollapseDuration { get; set; }
            public bool IsConfettiVisible { get; set; }
        }

        /// <summary>The CommandParameter of a pack button: the product to navigate to.</summary>
        public class ItemModel
        {
            public object Model { get; set; }
        }

        public sealed class NavigationHandler
        {
            private readonly Func<NavigationParameters, Task> _navigate;

            public NavigationHandler(Func<NavigationParameters, Task> navigate)
            {
                _navigate = navigate;
            }

            public Task Execute(NavigationParameters parameters) => _navigate(parameters);
        }

        internal enum PromotionTypes
        {
            Boosters,
            Packs,
            Items,
            Promote
        }
    }

    internal static class PromoteDemoteExtensions
    {
        /// <summary>The name PopupContent.Type carries for the promotion type.</summary>
        internal static string GetText(this PromoteDemote.PromotionTypes type) => type.ToString();

        /// <summary>
        /// True when the token is cancelled before the time is up, false when the time runs out.
        /// </summary>
        internal static async Task<bool> WaitForCancellationAsync(this CancellationToken token, int milliseconds)
        {
            try
            {
                await Task.Delay(milliseconds, token);
                return false;
            }
            catch (TaskCanceledException)
            {
                return true;
            }
        }
    }
}
