/*
 * Sets up the shop grid's layout and reactions to app messages. After the XAML loads, four section
 * grids each get a short header row and a filling row, and the person-pack list is bound. Two
 * messaging subscriptions then scroll to the diamond section or show the weekly bundle area on
 * request.
 */
using FFImageLoading.Forms;
using Talvoto.BeatMyTeam.API.DTOs;
using Talvoto.BeatMyTeam.XF.BindingModels;
using Talvoto.BeatMyTeam.XF.Events;
using Talvoto.BeatMyTeam.XF.Helpers;
using Plugin.BazaarInAppBilling;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static Talvoto.BeatMyTeam.XF.Events.MessagingEvents;
using Command = Xamarin.Forms.Command;

namespace Talvoto.BeatMyTeam.XF.Views
{
    [XamlCompilationAttribute(XamlCompilationOptions.Compile)]
    public partial class Shop : Grid
    {
        public Shop()
        {
            // Must run first, because the named grids, collection and scroll view used below are
            // created here.
            InitializeComponent();

            // The first row's height comes from Converter.ToScreenWidth(10), so it scales with the
            // screen; the star row takes the remaining height.
            specialOffersGrid.RowDefinitions.Add(new RowDefinition { Height = Converter.ToScreenWidth(10) });
            specialOffersGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

            personPackGrid.RowDefinitions.Add(new RowDefinition { Height = Converter.ToScreenWidth(10) });
            personPackGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

            diarmondPackGrid.RowDefinitions.Add(new RowDefinition { Height = Converter.ToScreenWidth(10) });
            diarmondPackGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

            coinPackGrid.RowDefinitions.Add(new RowDefinition { Height = Converter.ToScreenWidth(10) });
            coinPackGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            
            // The path is resolved against this view's binding context.
            personPackCollection.SetBinding(ItemsView.ItemsSourceProperty, "Model.PersonPacks");
            
            MessagingCenter.Subscribe<object>(this, SetDiamondPosition, (s) =>
            {
                // diarmondPackGrid.Y is read when the message arrives, so it uses the layout
                // position at that moment.
                scrollView.ScrollToAsync(0, diarmondPackGrid.Y, true);
            });
            MessagingCenter.Subscribe<object,BundleGroupBindingModel>(this, SetWeelkyBundleUI, (s,o) =>
            {
                // Hidden first, then shown only when the group has bundles; a group with zero
                // bundles leaves it hidden.
                weeklyBunlde.IsVisible = false;
                if (o.Bundles.Count>0)
                {
                    weeklyBunlde.IsVisible = true;
                }
                
            });
        }

    }
}
