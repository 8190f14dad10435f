/*
 * Contract for callback subscriptions to cache changes: a refresh delivers a List<T>, and the
 * other changes deliver a single item. When the caller leaves subscriberName out, CallerFilePath
 * fills it with the path of the calling source file. Unsubscribe called from that same file
 * therefore matches the same name without being passed one.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Talvoto.BeatMyTeam.XF.Services.CachingServices
{
    public interface IObservableCachingService<T>
    {
        void SubscribeOnRefreshed(Action<List<T>> callback, [CallerFilePath] string subscriberName = default);

        void SubscribeOnAdded(Action<T> callback, [CallerFilePath] string subscriberName = default);

        void SubscribeOnUpdated(Action<T> callback, [CallerFilePath] string subscriberName = default);

        void SubscribeOnRemoved(Action<T> callback, [CallerFilePath] string subscriberName = default);

        void Unsubscribe([CallerFilePath] string subscriberName = default);
    }
}
