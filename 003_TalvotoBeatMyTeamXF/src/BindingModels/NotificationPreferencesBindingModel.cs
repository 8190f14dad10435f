/*
 * Keeps a collection of per-type notification toggles together with an AllNotification toggle.
 * AllNotification's State is true when no item is off, which also holds for an empty collection.
 * SetPreferences copies the input into a new collection and subscribes to that collection and to
 * each item. As a result, any later item or collection change recomputes the summary. Dispose
 * removes those handlers from the current collection and its items.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace Talvoto.BeatMyTeam.XF.BindingModels
{
    public class NotificationPreferencesBindingModel : BindingModelBase, IDisposable
    {
        private bool _IsLoading;
        private NotificationPreference _allNotification;
        private ObservableCollection<NotificationPreference> _Preferences;
        public bool IsLoading { get => _IsLoading; set => SetProperty(ref _IsLoading, value); }
        public NotificationPreference AllNotification { get => _allNotification; set => SetProperty(ref _allNotification, value); }
        public ObservableCollection<NotificationPreference> Preferences { get => _Preferences; private set => SetProperty(ref _Preferences, value); }
        public NotificationPreferencesBindingModel()
        {
            AllNotification = new NotificationPreference();
        }
        public NotificationPreferencesBindingModel(IEnumerable<NotificationPreference> notificationPreferences) : this()
        {
            // SetPreferences also computes AllNotification, which then follows each item or
            // collection change.
            SetPreferences(notificationPreferences);
        }
        public void SetPreferences(IEnumerable<NotificationPreference> notificationPreferences)
        {
            // The input is copied into a new collection, so later changes to the source sequence
            // are not seen.
            Preferences = new ObservableCollection<NotificationPreference>(notificationPreferences);
            Preferences.CollectionChanged += Preferences_CollectionChanged;
            foreach (var item in Preferences)
            {
                item.PropertyChanged += V_PropertyChanged;
            }
            // Example: item states on, off, on make Any true, so State is false. Three items that
            // are all on give true.
            AllNotification.State = !Preferences.Any(s => !s.State);
        }
        private void V_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            AllNotification.State = !Preferences.Any(s => !s.State);
        }
        /// <summary>
        /// Items added to the collection later are not subscribed to PropertyChanged here; only the
        /// summary is recomputed when the collection changes.
        /// </summary>
        private void Preferences_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            AllNotification.State = !Preferences.Any(s => !s.State);
        }
        public void Dispose()
        {
            Preferences.CollectionChanged -= Preferences_CollectionChanged;
            foreach (var item in Preferences)
            {
                item.PropertyChanged -= V_PropertyChanged;
            }
        }
    }
    /// <summary>
    /// One toggle row; only State raises change notifications, and the other members are plain
    /// auto-properties.
    /// </summary>
    public class NotificationPreference : BindingModelBase
    {
        private bool _state;
        public object ToggleCommand { get; set; }
        public string NotificationTypeTitle { get; set; }
        public string NotificationTypeDescription { get; set; }
        public API.DTOs.CoreService.Enums.NotificationType NotificationTypeId { get; set; }
        public bool State { get => _state; set => SetProperty(ref _state, value); }
    }
}
