/*
 * A Xamarin.Forms grid view showing two contest carousels, one for the current set and one for
 * next week, each bound to the binding context's model for items and position. Each also forwards
 * item changes to a command on that context. Two messaging-center subscriptions scroll one
 * carousel each to a requested index.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Talvoto.BeatMyTeam.XF.Controls;

namespace Talvoto.BeatMyTeam.XF.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewContests : Grid
    {
        public NewContests()
        {
            InitializeComponent();

            // Row and page templates built in code (NewContests.5 and .7).
            BindableLayout.SetItemTemplate(virtualContests, new DataTemplate(CreateVirtualContestView));
            carousel.ItemTemplate = CreateContestsListTemplate();
            carouselNextWeek.ItemTemplate = CreateContestsListTemplate();

            // Paths starting with "Model." resolve through the context's Model property, while
            // command paths resolve on the context itself.
            carouselNextWeek.SetBinding(CarouselView.PositionProperty, "Model.NextCurrentPosition");
            carouselNextWeek.SetBinding(ItemsView.ItemsSourceProperty, "Model.CarouselNextNewContest");
            carouselNextWeek.SetBinding(CarouselView.CurrentItemChangedCommandProperty, "NextWeekCarouselItemChangedCommand");

            carousel.SetBinding(CarouselView.PositionProperty, "Model.CurrentPosition");
            carousel.SetBinding(ItemsView.ItemsSourceProperty, "Model.CarouselNewContest");
            carousel.SetBinding(CarouselView.CurrentItemChangedCommandProperty, "CarouselItemChangedCommand");

            // Only messages sent with sender type Object and an int argument match; that int is
            // the item index scrolled into view.
            MessagingCenter.Subscribe<Object, int>(this, Events.MessagingEvents.ChangeNewContestTab, (s, e) =>
            {
                carousel.ScrollTo(e, position: ScrollToPosition.MakeVisible);
            });

            MessagingCenter.Subscribe<Object, int>(this, Events.MessagingEvents.ChangeNextNewContestTab, (s, e) =>
            {
                carouselNextWeek.ScrollTo(e, position: ScrollToPosition.MakeVisible);
            });
        }
    }
}
