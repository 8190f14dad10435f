/*
 * Builds the content of a special-offers popup from one message sent through MessagingCenter. The
 * constructor loads the layout, sets a global settings flag, and subscribes. When a
 * SpecialOffersPopupModel arrives, SetItems drops the subscription and picks views by the model's
 * Type. It adds a bundle-offers list bound to a fresh view model, a weekly-bundle page, or both,
 * to the stack layout.
 */
using Talvoto.BeatMyTeam.XF.Enums;
using Talvoto.BeatMyTeam.XF.Events;
using Talvoto.BeatMyTeam.XF.Helpers;
using Talvoto.BeatMyTeam.XF.Models;
using Talvoto.BeatMyTeam.XF.ViewModels;
using Talvoto.BeatMyTeam.XF.Views.Components.SpecialOffers;
using Talvoto.BeatMyTeam.XF.Views.Components.SpecialOffers.WeeklyBundles;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SpecialOffersPopup : ContentView
    {
        public SpecialOffersPopup()
        {
            InitializeComponent();

            // The flag is set at construction, before any content arrives, and nothing here clears
            // it.
            Helpers.Settings.IsSpecialOffersPopup = true;

            // The sender must be a SpecialOffersPopupModel, and that sender is the model whose
            // content is shown.
            MessagingCenter.Subscribe<SpecialOffersPopupModel>(this, MessagingEvents.SetSpecialOffersPopup, async (o) =>
            {
                await SetItems(o);
            });
        }

        async Task SetItems(SpecialOffersPopupModel model)
        {
            // Unsubscribing first makes the popup fill itself once: a later message is ignored, so
            // children are not added twice.
            MessagingCenter.Unsubscribe<SpecialOffersPopupModel>(this, MessagingEvents.SetSpecialOffersPopup);

            // A Type that matches no case adds no child.
            switch (model.Type)
            {
                case SpecialOffersPopupType.All:

                    // Under All, each part is added only when present, with the offers list first.
                    // With both present, the stack shows both; with neither, it stays empty.
                    if (model.Items != null)
                    {
                        SpecialOffersPopupViewModel sopvm = new SpecialOffersPopupViewModel();

                        sopvm.BundleGroups = model.Items;

                        stacklayout.Children.Add(new SpecialOffers() { BindingContext = sopvm });
                    }

                    if (model.WeeklyBundle != null)
                    {
                        WeeklyBundlePage wbp = new WeeklyBundlePage();
                        wbp.SetItem(model.WeeklyBundle);

                        stacklayout.Children.Add(wbp);
                    }

                    break;
                case SpecialOffersPopupType.PlayerUpgradeBundle:
                    // This case and StarterBundle bind Items as given, without checking for null.
                    SpecialOffersPopupViewModel ServiceBundleViewModel = new SpecialOffersPopupViewModel();

                    ServiceBundleViewModel.BundleGroups = model.Items;

                    stacklayout.Children.Add(new SpecialOffers() { BindingContext = ServiceBundleViewModel });

                    break;
                case SpecialOffersPopupType.StarterBundle:
                    SpecialOffersPopupViewModel StarterBundleViewModel = new SpecialOffersPopupViewModel();

                    StarterBundleViewModel.BundleGroups = model.Items;

                    stacklayout.Children.Add(new SpecialOffers() { BindingContext = StarterBundleViewModel });
                    break;
                case SpecialOffersPopupType.WeeklyBundle:
                    // Only the weekly-bundle page is added here, and Items is not used.
                    WeeklyBundlePage weeklyBundlePage = new WeeklyBundlePage();
                    weeklyBundlePage.SetItem(model.WeeklyBundle);

                    stacklayout.Children.Add(weeklyBundlePage);
                    break;
            }
        }
    }
}
