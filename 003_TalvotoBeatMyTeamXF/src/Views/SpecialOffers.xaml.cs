using System;
using System.Collections.ObjectModel;

using Talvoto.BeatMyTeam.XF.BindingModels;
using Talvoto.BeatMyTeam.XF.Events;
using Talvoto.BeatMyTeam.XF.ViewModels;

using Prism.Mvvm;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SpecialOffers : ContentView
    {
        public SpecialOffers()
        {
            InitializeComponent();
            // BindingContext is only set once InitializeComponent applies the XAML autowire
            // attribute, so the view model cast must follow it.
            var viewModel = BindingContext as SpecialOffersViewModel;
            viewModel.Subscribe();

            MessagingCenter.Subscribe<object>(this, MessagingEvents.ShowNextBundle, _ =>
            {
                var itemSource = carouselView.ItemsSource as ObservableCollection<BundleGroupBindingModel>;
                var maxIndex = itemSource.Count - 1;
                var index = indicatorView.Position;
                // With a single bundle group there is nothing to move to.
                if (maxIndex == 0)
                {
                    return;
                }

                // Walks forward and wraps past the last group to zero, stopping once it returns to
                // the current position, so it ends even when everything is purchased.
                while (true)
                {
                    index++;
                    if (index > maxIndex)
                    {
                        index = 0;
                    }

                    if (index == indicatorView.Position)
                    {
                        return;
                    }

                    // Only the first bundle of each group decides whether that group was bought.
                    if (!itemSource[index].Bundles[0].IsPurchased)
                    {
                        carouselView.ScrollTo(index, -1, ScrollToPosition.MakeVisible, true);
                        return;
                    }
                }
            });
        }
    }
}
