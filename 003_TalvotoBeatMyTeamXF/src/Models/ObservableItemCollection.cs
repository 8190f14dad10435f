/*
 * An ObservableCollection that also relays each item's PropertyChanged through a single
 * ItemPropertyChanged event, so a listener sees edits inside items as well as adds and removes.
 * Items are subscribed as they enter and unsubscribed as they leave. IsObserving can silence the
 * relay without touching those subscriptions.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace Talvoto.BeatMyTeam.XF.Models
{
    public class ObservableItemCollection<T> : ObservableCollection<T>
    {
        public event PropertyChangedEventHandler ItemPropertyChanged;

        /// <summary>
        /// While false, item changes are dropped, not queued, so turning it back on does not replay
        /// them.
        /// </summary>
        public bool IsObserving { get; set; }

        public ObservableItemCollection() :
           base()
        {
            IsObserving = true;
        }

        /// <summary>
        /// base(collection) copies the items without raising CollectionChanged, so the existing
        /// items are subscribed here. Items that do not implement INotifyPropertyChanged are
        /// skipped.
        /// </summary>
        public ObservableItemCollection(IEnumerable<T> collection) :
           base(collection)
        {
            IsObserving = true;
            foreach (T t in Items)
            {
                var item = t as INotifyPropertyChanged;
                if (item != null)
                {
                    item.PropertyChanged += Itm_PropertyChanged;
                }
            }
        }

        /// <summary>
        /// A clear raises a Reset event that carries no OldItems, so the handlers are removed here
        /// before the base empties the list.
        /// </summary>
        protected override void ClearItems()
        {
            foreach (T t in Items)
            {
                var item = t as INotifyPropertyChanged;
                if (item != null)
                {
                    item.PropertyChanged -= Itm_PropertyChanged;
                }
            }

            base.ClearItems();
        }

        /// <summary>
        /// Every item in OldItems and NewItems must implement INotifyPropertyChanged, because the
        /// foreach casts them. A Move lists the same item in both, so it is unsubscribed and then
        /// subscribed again and ends with one handler.
        /// </summary>
        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnCollectionChanged(e);
            if (e.OldItems != null)
            {
                foreach (INotifyPropertyChanged item in e.OldItems)
                {
                    item.PropertyChanged -= Itm_PropertyChanged;
                }
            }

            if (e.NewItems != null)
            {
                foreach (INotifyPropertyChanged item in e.NewItems)
                {
                    item.PropertyChanged += Itm_PropertyChanged;
                }
            }
        }

        private void Itm_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!IsObserving)
            {
                return;
            }

            if (ItemPropertyChanged != null)
            {
                ItemPropertyChanged(sender, e);
            }
        }
    }
}
