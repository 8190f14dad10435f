/*
 * Lays out five full-screen views side by side in one grid and slides between them. SetViews
 * places them at whole multiples of the screen width from Settings, with main centred. A
 * ChangeCarouselView message carrying a ViewEnumeration then picks which child to centre by its
 * Id. ChangeCarouselView shows all five children, animates them to their new offsets together,
 * then hides all but the centred one. A CloseApp message removes both subscriptions.
 */
using Talvoto.BeatMyTeam.XF.Enumerations;
using Talvoto.BeatMyTeam.XF.Events;
using Talvoto.BeatMyTeam.XF.Helpers;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Carousel : Grid
    {
        public Carousel()
        {
            InitializeComponent();
            MessagingCenter.Subscribe<object>(this, MessagingEvents.CloseApp, Unsubscribe);
            // ChangeCarouselView indexes children 0 to 4, so SetViews must have run before the
            // first such message arrives.
            MessagingCenter.Subscribe<object, ViewEnumeration>(this, MessagingEvents.ChangeCarouselView, async (s, o) => { await ChangeCarouselView(o); });
        }
        /// <summary>
        /// Offsets are in screen widths: contests at -2, new contests at -1, main at 0, inventory
        /// at 1 and shop at 2. This is the same arrangement that case 5 animates back to.
        /// </summary>
        public void SetViews()
        {
            Main main = new Main();
            Shop shop = new Shop() { TranslationX = Helpers.Settings.ScreenWidth * 2 };
            Inventory inventory = new Inventory() { TranslationX = Helpers.Settings.ScreenWidth };
            Contests mycontests = new Contests() { TranslationX = -Helpers.Settings.ScreenWidth * 2 };
            NewContests newContests = new NewContests() { TranslationX = -Helpers.Settings.ScreenWidth };
            // Insertion order fixes the child indexes ChangeCarouselView relies on: 0 contests, 1
            // new contests, 2 main, 3 inventory, 4 shop.
            Children.Add(mycontests);
            Children.Add(newContests);
            Children.Add(main);
            Children.Add(inventory);
            Children.Add(shop);

            // Main and the contests view stay visible, though the contests view sits two widths
            // off-screen; the rest are hidden until a slide needs them.
            newContests.IsVisible = false;
            inventory.IsVisible = false;
            shop.IsVisible = false;
        }
        /// <summary>
        /// Runs on CloseApp and drops both subscriptions, so this carousel ignores later messages.
        /// </summary>
        private void Unsubscribe(object sender)
        {
            MessagingCenter.Unsubscribe<object>(this, MessagingEvents.CloseApp);
            MessagingCenter.Unsubscribe<object, ViewEnumeration>(this, MessagingEvents.ChangeCarouselView);
        }
        private async Task ChangeCarouselView(ViewEnumeration obj)
        {
            var gridContent = Children;

            // Every child is shown before moving so that neighbours are drawn while they slide
            // into or out of view.
            gridContent[0].IsVisible = true;
            gridContent[1].IsVisible = true;
            gridContent[2].IsVisible = true;
            gridContent[3].IsVisible = true;
            gridContent[4].IsVisible = true;

            // Each case centres one child and sends child i to (i - target) screen widths. An Id
            // with no matching case leaves all five children visible and unmoved.
            switch (obj.Id)
            {
                // Id 6 centres index 0. With a width of 400, main ends at 800 and shop at 1600.
                case 6:
                    await Task.WhenAll
                    (
                        gridContent[0]?.TranslateTo(0, 0, 250),
                        gridContent[1]?.TranslateTo(Helpers.Settings.ScreenWidth, 0, 250),
                        gridContent[2]?.TranslateTo(Helpers.Settings.ScreenWidth * 2, 0, 250),
                        gridContent[3]?.TranslateTo(Helpers.Settings.ScreenWidth * 3, 0, 250),
                        gridContent[4].TranslateTo(Helpers.Settings.ScreenWidth * 4, 0, 250)
                    );
                    // Once the 250 ms animations finish, everything except the centred child is
                    // hidden again.
                    gridContent[1].IsVisible = false;
                    gridContent[2].IsVisible = false;
                    gridContent[3].IsVisible = false;
                    gridContent[4].IsVisible = false;
                    break;

                // Id 7 centres index 1, the new contests view.
                case 7:
                    await Task.WhenAll
                    (
                        gridContent[0]?.TranslateTo(-Helpers.Settings.ScreenWidth, 0, 250),
                        gridContent[1]?.TranslateTo(0, 0, 250),
                        gridContent[2]?.TranslateTo(Helpers.Settings.ScreenWidth, 0, 250),
                        gridContent[3]?.TranslateTo(Helpers.Settings.ScreenWidth * 2, 0, 250),
                        gridContent[4].TranslateTo(Helpers.Settings.ScreenWidth * 3, 0, 250)
                    );
                    gridContent[0].IsVisible = false;
                    gridContent[2].IsVisible = false;
                    gridContent[3].IsVisible = false;
                    gridContent[4].IsVisible = false;
                    break;

                // Id 5 centres main, restoring the layout SetViews creates.
                case 5:
                    await Task.WhenAll
                    (
                        gridContent[0]?.TranslateTo(-Helpers.Settings.ScreenWidth * 2, 0, 250),
                        gridContent[1]?.TranslateTo(-Helpers.Settings.ScreenWidth, 0, 250),
                        gridContent[2]?.TranslateTo(0, 0, 250),
                        gridContent[3]?.TranslateTo(Helpers.Settings.ScreenWidth, 0, 250),
                        gridContent[4].TranslateTo(Helpers.Settings.ScreenWidth * 2, 0, 250)
                    );
                    gridContent[1].IsVisible = false;
                    gridContent[0].IsVisible = false;
                    gridContent[3].IsVisible = false;
                    gridContent[4].IsVisible = false;
                    break;

                // Id 8 centres index 3. With a width of 400, index 0 ends at -1200 and shop at
                // 400.
                case 8:
                    await Task.WhenAll
                    (
                        gridContent[0]?.TranslateTo(-Helpers.Settings.ScreenWidth * 3, 0, 250),
                        gridContent[1]?.TranslateTo(-Helpers.Settings.ScreenWidth * 2, 0, 250),
                        gridContent[2]?.TranslateTo(-Helpers.Settings.ScreenWidth, 0, 250),
                        gridContent[3]?.TranslateTo(0, 0, 250),
                        gridContent[4].TranslateTo(Helpers.Settings.ScreenWidth, 0, 250)
                    );
                    gridContent[1].IsVisible = false;
                    gridContent[2].IsVisible = false;
                    gridContent[0].IsVisible = false;
                    gridContent[4].IsVisible = false;
                    break;

                // Id 9 centres index 4, the rightmost child, so every other child ends left of the
                // screen.
                case 9:
                    await Task.WhenAll
                    (
                        gridContent[0]?.TranslateTo(-Helpers.Settings.ScreenWidth * 4, 0, 250),
                        gridContent[1]?.TranslateTo(-Helpers.Settings.ScreenWidth * 3, 0, 250),
                        gridContent[2]?.TranslateTo(-Helpers.Settings.ScreenWidth * 2, 0, 250),
                        gridContent[3]?.TranslateTo(-Helpers.Settings.ScreenWidth, 0, 250),
                        gridContent[4].TranslateTo(0, 0, 250)
                    );
                    gridContent[1].IsVisible = false;
                    gridContent[2].IsVisible = false;
                    gridContent[3].IsVisible = false;
                    gridContent[0].IsVisible = false;
                    break;
            }
        }
    }
}
