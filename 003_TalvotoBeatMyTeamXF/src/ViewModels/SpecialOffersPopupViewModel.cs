/*
 * Backs a popup that shows bundle groups in a carousel. The view passes the current item to
 * CarouselPositionChangedCommand, which looks up that item's index in BundleGroups and writes it
 * to CarouselPosition. Subscribe and Unsubscribe do nothing, so the popup receives its data only
 * through its properties.
 */
using Talvoto.BeatMyTeam.XF.BindingModels;
using Prism.Commands;
using System;
using System.Collections.ObjectModel;

namespace Talvoto.BeatMyTeam.XF.ViewModels
{
    public class SpecialOffersPopupViewModel : ViewModelBase
    {
        #region Constructors  
        public SpecialOffersPopupViewModel()
        {
            CarouselPositionChangedCommand = new DelegateCommand<object>(CarouselPositionChanged);
        }
        #endregion

        #region Private methods  

        /// <summary>
        /// BundleGroups must be set before this runs. An argument that is not a
        /// BundleGroupBindingModel becomes null through as, and IndexOf then returns -1, as it does
        /// for an item missing from the list, so the position stays unchanged. The third item, for
        /// example, sets position 2.
        /// </summary>
        private void CarouselPositionChanged(object obj)
        {
            if (obj == null) return;

            var data = obj as BundleGroupBindingModel;
            var index = BundleGroups.IndexOf(data);
            if (index > -1)
                CarouselPosition = index;
        }

        #endregion

        #region Properties  

        private ObservableCollection<BundleGroupBindingModel> _bundleGroups;
        public ObservableCollection<BundleGroupBindingModel> BundleGroups
        {
            get { return _bundleGroups; }
            set { SetProperty(ref _bundleGroups, value); }
        }

        /// <summary>
        /// The popup and its indicator both start out visible.
        /// </summary>
        private bool _isVisible = true;
        public bool IsVisible
        {
            get { return _isVisible; }
            set { SetProperty(ref _isVisible, value); }
        }

        private bool _indicatorVisible = true;
        public bool IndicatorVisible
        {
            get { return _indicatorVisible; }
            set { SetProperty(ref _indicatorVisible, value); }
        }

        private int _carouselPosition;
        public int CarouselPosition
        {
            get { return _carouselPosition; }
            set { SetProperty(ref _carouselPosition, value); }
        }

        public DelegateCommand<object> CarouselPositionChangedCommand { get; }

        #endregion

        #region Public methods	

        public override void Subscribe()
        {
        }

        public override void Unsubscribe()
        {
        }
        #endregion
    }
}
