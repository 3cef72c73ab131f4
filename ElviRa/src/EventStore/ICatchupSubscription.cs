/*
 * Catch-up subscriptions name themselves, give a starting milepost, derive the next milepost from
 * an event and list the events pending after one; sync and async variants add per-event
 * processing. A manager registers them and runs one by name, and its context logs errors and
 * reschedules runs.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ElviRa.EventStore
{
    public interface ICatchupSubscription<EVENT, MILEPOST>
        where MILEPOST : class
    {
        string Name { get; }
        MILEPOST GetInitialMilepost();
        MILEPOST GetNewMilepost(EVENT ev);
        IEnumerable<EVENT> GetPendingEvents(MILEPOST mileposts);
    }

    public interface ISyncCatchupSubscription<EVENT, MILEPOST> : ICatchupSubscription<EVENT, MILEPOST>
        where MILEPOST : class
    {
        void ProcessEvent(EVENT ev);
    }

    public interface IAsyncCatchupSubscription<EVENT, MILEPOST> : ICatchupSubscription<EVENT, MILEPOST>
        where MILEPOST : class
    {
        Task ProcessEvent(EVENT ev);
    }

    public interface ICatchupSubscriptionManager
    {
        /// <summary>
        /// Here MILEPOST must also have a parameterless constructor, a stricter constraint than the
        /// class-only one on the subscription interfaces.
        /// </summary>
        void Register<EVENT, MILEPOST>(ICatchupSubscription<EVENT, MILEPOST> subscription)
            where MILEPOST : class, new();
        void Post(string subscriptionName);
        void FlushSync();
    }

    public interface ICatchupSubscriptionManagerContext
    {
        void Log(Exception ex);
        void Post(string name);
        void PostLater(string name, int quantum, int attempt);
    }
}
