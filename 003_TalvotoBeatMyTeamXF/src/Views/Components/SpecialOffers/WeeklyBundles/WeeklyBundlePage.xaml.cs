/*
 * Displays the bundle group sent with the SetWeelkyBundleUI message in the third slot of
 * stacklayout, replacing the previous bundle view or hiding itself when the group has no bundles.
 */
using System;
using Talvoto.BeatMyTeam.XF.BindingModels;
using Talvoto.BeatMyTeam.XF.Events;
using Talvoto.BeatMyTeam.XF.Services;
using Prism;
using Prism.DryIoc;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views.Components.SpecialOffers.WeeklyBundles
{
    public partial class WeeklyBundlePage : ContentView
    {
        /// <summary>
        /// True only while this class has inserted a bundle view at index 2, so the next call knows
        /// that slot is its own to remove.
        /// </summary>
        private bool isLoaded;
        public WeeklyBundlePage()
        {
            InitializeComponent();

            MessagingCenter.Subscribe<object, BundleGroupBindingModel>(this, MessagingEvents.SetWeelkyBundleUI,
               (s, o) => SetItem(o));
        }

        public void SetItem(BundleGroupBindingModel o)
        {
            try
            {
                if (isLoaded && stacklayout.Children.Count >= 3)
                {
                    stacklayout.Children.RemoveAt(2);
                }


                // Cleared before inserting, so if insertion throws, a later call won't remove a
                // child it never added.
                isLoaded = false;

                if (o.Bundles.Count > 0)
                {
                    // One bundle gets CustomBundle and two or more get CustomBundles; both bind to
                    // the whole group.
                    if (o.Bundles.Count == 1)
                    {
                        stacklayout.Children.Insert(2, new CustomBundle { BindingContext = o });
                    }
                    else
                    {
                        stacklayout.Children.Insert(2,
                            new CustomBundles { BindingContext = o });
                    }

                    isLoaded = true;
                    IsVisible = true;
                }
                else
                {
                    IsVisible = false;
                }
            }
            catch (Exception ex)
            {
                (PrismApplicationBase.Current.Container.Resolve(typeof(ITelemetryService)) as ITelemetryService)
                    .TrackException(ex);
            }
        }
    }
}
