/*
 * Delays goal and contest status events with one-shot System.Timers timers and publishes each one
 * through MessagingCenter when its ProcessSecond delay elapses. Enqueue starts one timer per event
 * and stores it in a static list that every queue instance shares. Each Elapsed handler sends its
 * message and then stops its timer, and Dispose disposes every timer in that shared list.
 */
using Talvoto.BeatMyTeam.XF.Events;
using Talvoto.BeatMyTeam.XF.Models;
using System;
using System.Collections.Generic;
using System.Timers;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Services
{
    public class QuickTrainingProcessorQueue : IDisposable
    {
        /// <summary>
        /// Static, so timers from every instance collect here, and Dispose on any instance reaches
        /// all of them.
        /// </summary>
        private static List<Timer> eventTimer;
        private bool disposed = false;

        public QuickTrainingProcessorQueue()
        {
            // Only the first instance creates the list; later instances reuse it.
            if (eventTimer == null)
            {
                eventTimer = new List<Timer>();
            }
        }

        public void Enqueue(VirtualContestEventModel job)
        {
            // Dispatch is by runtime type name, so any other event type is ignored and never
            // published.
            switch (job.GetType().Name)
            {
                case nameof(VirtualContestGoalEvent):
                    // Interval must be positive: an event less than a second ahead (its
                    // ProcessSecond truncated to 0) waits one second.
                    var goalTimer = new Timer() { Interval = Math.Max(((VirtualContestGoalEvent)job).ProcessSecond, 1) * 1000, };
                    // The lambda captures the job, so the handler receives the event this timer
                    // was scheduled for.
                    goalTimer.Elapsed += (s, e) => GoalTimerElapsed(s, e, (VirtualContestGoalEvent)job);
                    goalTimer.Start();
                    eventTimer.Add(goalTimer);
                    break;
                case nameof(VirtualContestStatusEvent):
                    var customTimer = new Timer() { Interval = Math.Max(((VirtualContestStatusEvent)job).ProcessSecond, 1) * 1000, };
                    customTimer.Elapsed += (s, e) => ContestStatusEventElapsed(s, e, (VirtualContestStatusEvent)job);
                    customTimer.Start();
                    eventTimer.Add(customTimer);
                    break;
            }
        }

        /// <summary>
        /// With no SynchronizingObject, Elapsed runs on a thread-pool thread, so subscribers
        /// receive the message off the UI thread.
        /// </summary>
        private void ContestStatusEventElapsed(object sender, ElapsedEventArgs e, VirtualContestStatusEvent result)
        {
            MessagingCenter.Send<object, VirtualContestStatusEvent>(this, MessagingEvents.VirtualContestStatusChanged, result);
            if (sender is Timer timer)
            {
                // Timers default to AutoReset, so stopping here makes each event fire once.
                timer.Stop();
            }
        }

        private void GoalTimerElapsed(object sender, ElapsedEventArgs e, VirtualContestGoalEvent result)
        {
            MessagingCenter.Send<object, VirtualContestGoalEvent>(this, MessagingEvents.VirtualContestGoalAdded, result);
            if (sender is Timer timer)
            {
                timer.Stop();
            }
        }

        public void Dispose()
        {
            if (!disposed)
            {
                if (eventTimer != null)
                {
                    foreach (var item in eventTimer)
                    {
                        item.Dispose();
                    }
                }
                disposed = true;
                GC.SuppressFinalize(this);
            }
        }
    }
}
