/*
 * Holds four handler tables, for refresh, add, update and remove, keyed by the caller's source
 * file path that CallerFilePath fills in. Subclasses report changes through the protected Notify
 * methods, which copy the matching table under the shared lock and then run each handler outside
 * it. Unsubscribe drops the caller's key from all four tables in one locked step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Talvoto.BeatMyTeam.XF.Services.CachingServices
{
    /// <summary>
    /// Keeps one handler per subscriber (the caller's file path) for each kind of change and calls
    /// them when a subclass reports a change; subscribing again from the same file replaces the
    /// earlier handler.
    /// </summary>
    public abstract class BaseObservableCachingService<T> : IObservableCachingService<T>
    {
        private readonly Dictionary<string, Action<List<T>>> _refreshedSubscribers = new Dictionary<string, Action<List<T>>>();
        private readonly Dictionary<string, Action<T>> _addedSubscribers = new Dictionary<string, Action<T>>();
        private readonly Dictionary<string, Action<T>> _updatedSubscribers = new Dictionary<string, Action<T>>();
        private readonly Dictionary<string, Action<T>> _removedSubscribers = new Dictionary<string, Action<T>>();

        /// <summary>
        /// The key defaults to the calling file, so two subscribers in one source file share a key
        /// and the later one replaces the earlier.
        /// </summary>
        public void SubscribeOnRefreshed(Action<List<T>> callback, [CallerFilePath] string subscriberName = default)
            => Subscribe(_refreshedSubscribers, callback, subscriberName);

        public void SubscribeOnAdded(Action<T> callback, [CallerFilePath] string subscriberName = default)
            => Subscribe(_addedSubscribers, callback, subscriberName);

        public void SubscribeOnUpdated(Action<T> callback, [CallerFilePath] string subscriberName = default)
            => Subscribe(_updatedSubscribers, callback, subscriberName);

        public void SubscribeOnRemoved(Action<T> callback, [CallerFilePath] string subscriberName = default)
            => Subscribe(_removedSubscribers, callback, subscriberName);

        public void Unsubscribe([CallerFilePath] string subscriberName = default)
        {
            // _addedSubscribers serves as the single lock for all four tables, so every access to
            // any table must lock it.
            lock (_addedSubscribers)
            {
                // Removing a key that is absent does nothing, so unsubscribing without a
                // subscription is harmless.
                _refreshedSubscribers.Remove(subscriberName);
                _addedSubscribers.Remove(subscriberName);
                _updatedSubscribers.Remove(subscriberName);
                _removedSubscribers.Remove(subscriberName);
            }
        }

        protected void NotifyRefreshSubscribers(List<T> items) => Notify(_refreshedSubscribers, items);

        protected void NotifyAddSubscribers(T item) => Notify(_addedSubscribers, item);

        protected void NotifyUpdateSubscribers(T item) => Notify(_updatedSubscribers, item);

        protected void NotifyRemovedSubscribers(T item) => Notify(_removedSubscribers, item);

        private void Subscribe<TArg>(Dictionary<string, Action<TArg>> subscribers, Action<TArg> callback, string subscriberName)
        {
            // The indexer adds or replaces, so a repeat subscription never throws as
            // Dictionary.Add would.
            lock (_addedSubscribers)
                subscribers[subscriberName] = callback;
        }

        /// <summary>
        /// Calls a snapshot of the handlers, so a handler may subscribe or unsubscribe while it runs.
        /// </summary>
        private void Notify<TArg>(Dictionary<string, Action<TArg>> subscribers, TArg value)
        {
            List<Action<TArg>> callbacks;
            lock (_addedSubscribers)
                callbacks = subscribers.Values.ToList();

            // A handler that throws ends the loop, so later handlers miss this change and the
            // exception reaches the subclass that notified.
            foreach (var callback in callbacks)
                callback(value);
        }
    }
}
