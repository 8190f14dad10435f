/*
 * Holds the state of a notification carousel: the item list, the current carousel position, a
 * loading flag that starts true, and flags for confetti and progression info. The constructor
 * assigns an empty list, so Items is not null at first.
 */
using Talvoto.BeatMyTeam.XF.Helpers;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.BindingModels
{
    public class NotificationBindingModel : BindingModelBase
    {
        #region Fields
        private bool _isLoading;
        private int _carouselPosition;
        #endregion

        #region Properties
        /// <summary>
        /// Replacing the list notifies bindings, but changing the List in place does not.
        /// </summary>
        public List<NotificationItemBindingModel> Items
        {
            get => _items;
            set => SetProperty(ref _items, value);
        }
        public bool IsLoading
        {
            get => _isLoading;
            set => SetProperty(ref _isLoading, value);
        }
        public int CarouselPosition
        {
            get => _carouselPosition;
            set => SetProperty(ref _carouselPosition, value);
        }
        /// <summary>
        /// Auto-property with an internal setter that raises no change notification; it starts
        /// false.
        /// </summary>
        public bool IsClosed { get; internal set; }

        private List<NotificationItemBindingModel> _items;

        public bool IsConfettiVisible {
            get => _IsConfettiVisible;
            set => SetProperty(ref _IsConfettiVisible, value);
        }
        public bool IsProgressionInfoVisible {
            get => _isProgressionInfoVisible;
            set => SetProperty(ref _isProgressionInfoVisible, value);
        }

        public NotificationBindingModel()
        {
            Items = new List<NotificationItemBindingModel>();
            IsLoading = true;
        }

        #endregion

        private bool _IsConfettiVisible;
        private bool _isProgressionInfoVisible;
    }
}
