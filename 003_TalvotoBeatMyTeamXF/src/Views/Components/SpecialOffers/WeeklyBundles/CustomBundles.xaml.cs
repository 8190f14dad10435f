/*
 * A view that sets its collection view's requested width to Converter.ToScreenWidth(92.25) once
 * its binding context becomes a bundle group holding exactly two bundles.
 */
using Talvoto.BeatMyTeam.XF.BindingModels;
using Talvoto.BeatMyTeam.XF.Helpers;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Views.Components.SpecialOffers.WeeklyBundles
{
    public partial class CustomBundles : ContentView
    {
        private BundleGroupBindingModel _bm => BindingContext as BundleGroupBindingModel;
        public CustomBundles()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // The type check comes first because _bm is null for any other context, and the &&
            // short-circuit keeps _bm.Bundles from being read then.
            if(BindingContext is BundleGroupBindingModel && _bm.Bundles != null && _bm.Bundles.Count == 2)
            {
                collectionView.WidthRequest = Converter.ToScreenWidth(92.25);
            }
        }
    }
}
