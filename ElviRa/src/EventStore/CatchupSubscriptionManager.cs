/*
 * Runs catch-up subscriptions on a background thread. Each registered subscription gets a state
 * object. Each pass takes its next pending event, hands it to the subscription and advances a
 * milepost, which is stored at most every 20 seconds. The manager owns the per-name states and the
 * retry timers. The nested StateMachine holds the per-event logic and calls back through
 * ICatchupSubscriptionManagerContext to log, re-post or schedule a delayed retry. Each handled
 * event posts the next pass, so a subscription keeps going until it runs out of events or a
 * failure sets a timer; while the timer waits, its messages are dropped.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using JetBrains.Annotations;
using ElviRa.DocumentStorage;
using ElviRa.ServiceLocator;
using ElviRa.Utility.Diagnostics;
using ElviRa.Utility.Extensions;
using ElviRa.Utility.Threadsafe;

namespace ElviRa.EventStore
{
    using System.Threading;

    public class CatchupSubscriptionManager : ICatchupSubscriptionManager, ICatchupSubscriptionManagerContext
    {
        private readonly BackgroundThread _background;
        private readonly StateMachine _stateMachine;
        /// <summary>
        /// Maps subscription name to its SubscriptionState, typed as object because the generic
        /// arguments differ per subscription; the StateMachine's dynamic entry points recover the
        /// concrete type.
        /// </summary>
        private readonly IDictionary<string, object> _subscriptionStates = new Dictionary<string, object>();

        /// <summary>
        /// Holds the pending retry timer per subscription name; presence of a name here is what
        /// makes Handle ignore messages for it. Accessed under a lock on this dictionary because
        /// timer callbacks run on thread-pool threads.
        /// </summary>
        private readonly IDictionary<string, IDisposable> _subscriptionDelayTimers =
            new Dictionary<string, IDisposable>();

        public CatchupSubscriptionManager(BackgroundThread background, IConfigRepository configRepo)
        {
            _background = background;
            // The state machine gets this manager as its context, so its Post, Log and PostLater
            // calls come back here.
            _stateMachine = new StateMachine(this, configRepo, new DotNetDateTimeProvider());
            _background.Register<CatchupSubscriptionMessage>(Handle);
        }

        public void Register<EVENT, MILEPOST>(ICatchupSubscription<EVENT, MILEPOST> subscription) where MILEPOST : class, new()
        {
            // A second registration under an existing name is ignored, so the first subscription
            // registered under a name keeps it.
            if (!_subscriptionStates.ContainsKey(subscription.Name))
            {
                _subscriptionStates.Add(subscription.Name, _stateMachine.InitializeState(subscription));
                // Queued as a background action, so the milepost lookup runs on the background
                // thread; until it has run, Handle sees a null milepost and skips the pass.
                EstablishMilepost(subscription.Name);
                Post(subscription.Name);
            }
        }

        private void EstablishMilepost(string name)
        {
            _background.Post(new Action(() => _stateMachine.EstablishMilepost(_subscriptionStates[name])));
        }

        private void Handle(CatchupSubscriptionMessage msg)
        {
            // Messages for a subscription waiting on a retry timer are discarded; the timer
            // callback removes its entry before posting a fresh one. The lock covers only this
            // check, so the state machine call below runs outside it.
            lock (_subscriptionDelayTimers)
            if (_subscriptionDelayTimers.ContainsKey(msg.SubscriptionName))
            {
                return;
            }

            _stateMachine.Handle(_subscriptionStates[msg.SubscriptionName]);
        }

        public void FlushSync()
        {
            // Stores the current milepost of every subscription at once, bypassing the 20-second
            // throttle in UpdateMileposts, on the caller's thread rather than the background
            // thread.
            using (Tracing.StartRootBackgroundActivity("CatchupSubscriptionManager.FlushSync"))
            {
                foreach (var subscriptionState in _subscriptionStates.Values)
                {
                    _stateMachine.FlushSync(subscriptionState);
                }
            }
        }

        public void Post(string name)
        {
            // The message carries only the name and compares equal to any other message for the
            // same name.
            _background.Signal(new CatchupSubscriptionMessage { SubscriptionName = name });
        }

        void ICatchupSubscriptionManagerContext.Log(Exception ex)
        {
            _background.Post(ex);
        }

        void ICatchupSubscriptionManagerContext.PostLater(string name, int quantum, int attempt)
        {
            // Backoff doubles per attempt: quantum × 2^attempt seconds. Retrieval (quantum 5) with
            // attempts 0, 1, 2 waits 5, 10, 20 s; reprocessing (quantum 1) waits 1, 2, 4 s.
            TimeSpan delay = TimeSpan.FromSeconds(quantum*(1 << attempt));
            // Created stopped so it is registered before it can fire; started first, a short delay
            // could run the callback before the entry exists, leaving an entry no callback
            // removes, and Handle would drop every later message for the name.
            var timer = new Timer(TimerCallbackHandler, name, Timeout.InfiniteTimeSpan, Timeout.InfiniteTimeSpan);

            lock (_subscriptionDelayTimers) _subscriptionDelayTimers[name] = timer;

            // Infinite period makes the timer fire once.
            timer.Change(delay, Timeout.InfiniteTimeSpan);
        }

        private void TimerCallbackHandler(object state)
        {
            var subscriptionName = (string) state;

            // The entry is removed before posting, so Handle does not discard the posted message.
            lock (_subscriptionDelayTimers)
            if (_subscriptionDelayTimers.ContainsKey(subscriptionName))
            {
                _subscriptionDelayTimers[subscriptionName].Dispose();
                _subscriptionDelayTimers.Remove(subscriptionName);
            }

            Post(subscriptionName);
        }

        #region Nested Classes
        /// <summary>
        /// Holds no progress itself; all progress lives in the SubscriptionState objects it creates
        /// and receives back as object.
        /// </summary>
        public class StateMachine
        {
            [UsedImplicitly]
            private class SubscriptionState<EVENT, MILEPOST> where MILEPOST : class
            {
                /// <summary>
                /// Starts as an empty enumerator so the first pass fetches a batch.
                /// </summary>
                public IEnumerator<EVENT> Events = EmptyEnumerator<EVENT>.Default;
                public ICatchupSubscription<EVENT, MILEPOST> Subscription { get; set; }
                public DateTime LastSaveTime { get; set; }
                public MILEPOST MilePost { get; set; }
                /// <summary>
                /// A failed event waiting for its retry; default when none.
                /// </summary>
                public EVENT EventToReprocess { get; set; }
                /// <summary>
                /// Retry count of the current event, reset to 0 whenever a new event is taken from
                /// the batch.
                /// </summary>
                public int EventProcessingAttempt { get; set; }
                /// <summary>
                /// Consecutive failed batch retrievals, driving the retrieval backoff; reset after
                /// a successful fetch.
                /// </summary>
                public int EventRetrievalAttempt { get; set; }
            }

            public const string ConfigInstance = "CatchupSubscriptionManager";

            public static readonly TimeSpan SaveDelay = TimeSpan.FromSeconds(20);
            /// <summary>
            /// An event is tried five times in all: one attempt plus four retries, 1, 2, 4 and 8 s
            /// apart; after the fifth failure and a 16 s wait it is skipped and the milepost moves
            /// past it.
            /// </summary>
            public const int MaxEventReprocessAttempts = 5;
            public const int EventReprocessDelayQuantum = 1;
            public const int EventRetrievalDelayQuantum = 5;

            private readonly ICatchupSubscriptionManagerContext _ctx;
            private readonly IConfigRepository _configRepo;
            private readonly IDateTimeProvider _dateTime;

            public StateMachine(ICatchupSubscriptionManagerContext ctx, IConfigRepository configRepo,
                IDateTimeProvider dateTime)
            {
                _ctx = ctx;
                _configRepo = configRepo;
                _dateTime = dateTime;
            }

            /// <summary>
            /// Starting at the minimum UTC time makes the first milepost update exceed SaveDelay
            /// and be stored.
            /// </summary>
            public object InitializeState<EVENT, MILEPOST>(ICatchupSubscription<EVENT, MILEPOST> subscription)
                where MILEPOST : class, new()
            {
                return new SubscriptionState<EVENT, MILEPOST>
                {
                    Subscription = subscription,
                    LastSaveTime = DateTime.MinValue.AsUtc()
                };
            }

            /// <summary>
            /// dynamic defers overload resolution to run time, binding to the generic private
            /// overload for the state's actual type; Handle and FlushSync below work the same way.
            /// </summary>
            public void EstablishMilepost(dynamic state)
            {
                EstablishMilepost(state);
            }

            private void EstablishMilepost<EVENT, MILEPOST>(SubscriptionState<EVENT, MILEPOST> state)
                where MILEPOST : class, new()
            {
                var s = state;
                // Precedence: the subscription's own initial milepost, then the one stored under
                // its name, then a fresh default, so a subscription returning null resumes from
                // its last stored position.
                var mp = state.Subscription.GetInitialMilepost();
                if (mp == null)
                {
                    mp = _configRepo.RetrieveGlobal<MILEPOST>(ConfigInstance, state.Subscription.Name);
                    if (mp == null)
                    {
                        mp = new MILEPOST();
                    }
                }

                s.MilePost = mp;
            }

            public void Handle(dynamic state)
            {
                Handle(state);
            }

            public void FlushSync(dynamic state)
            {
                FlushSync(state);
            }

                /// <summary>
                /// After a processed (or, for async subscriptions, started) event the milepost
                /// advances and another pass is posted; on failure or with no event nothing is
                /// posted, so the loop waits for a timer or an outside Post.
                /// </summary>
                private void Handle<EVENT, MILEPOST>(SubscriptionState<EVENT, MILEPOST> state) where MILEPOST : class, new()
            {
                if (state.MilePost == null)
                {
                    return;
                }

                EVENT ev;
                // TryGetPendingEvent runs only when no retry is taken, including right after
                // HaveEventToReprocess gives up on an event.
                if (HaveEventToReprocess(state, out ev) || TryGetPendingEvent(state, out ev))
                {
                    if (ProcessEvent(state, ev))
                    {
                        UpdateMileposts(state, ev);
                        _ctx.Post(state.Subscription.Name);
                    }
                }
            }

            private void FlushSync<EVENT, MILEPOST>(SubscriptionState<EVENT, MILEPOST> state) where MILEPOST : class, new()
            {
                var mp = state.MilePost;
                if (mp == null)
                {
                    return;
                }

                // Failures are logged and swallowed so FlushSync goes on to the remaining
                // subscriptions.
                try
                {
                    Locator.Resolve<IConfigRepository>().StoreGlobal(ConfigInstance, state.Subscription.Name, mp);
                }
                catch (Exception ex)
                {
                    Locator.Resolve<IExceptionLogger>().Log(ex);
                }
            }

            /// <summary>
            /// Takes and clears the pending retry; returns true while the incremented count is
            /// below MaxEventReprocessAttempts, otherwise advances the milepost past the event and
            /// returns false.
            /// </summary>
            private bool HaveEventToReprocess<EVENT, MILEPOST>(SubscriptionState<EVENT, MILEPOST> state, out EVENT ev) where MILEPOST : class
            {
                ev = state.EventToReprocess;
                state.EventToReprocess = default(EVENT);
                bool haveEventToReprocess = ev != null;

                if (!haveEventToReprocess)
                {
                    return false;
                }

                bool tryAgainToReprocess = ++state.EventProcessingAttempt < MaxEventReprocessAttempts;

                if (!tryAgainToReprocess)
                {
                    UpdateMileposts(state, ev);
                }

                return tryAgainToReprocess;
            }

            private bool TryGetPendingEvent<EVENT, MILEPOST>(SubscriptionState<EVENT, MILEPOST> state, out EVENT ev) where MILEPOST : class
            {
                // When the batch is exhausted it is disposed and a new one is fetched from the
                // current milepost.
                if (!state.Events.MoveNext())
                {
                    state.Events.Dispose();
                    bool hasEvent = false;
                    try
                    {
                        state.Events = state.Subscription.GetPendingEvents(state.MilePost).GetEnumerator();
                        hasEvent = state.Events.MoveNext();
                        state.EventRetrievalAttempt = 0;
                    }
                    catch (Exception ex)
                    {
                        // Replaced so the next pass fetches again rather than reading the failed
                        // enumerator.
                        state.Events = EmptyEnumerator<EVENT>.Default;
                        _ctx.Log(ex);
                        TryGetPendingEventLater(state);
                    }

                    // An empty new batch also ends here, and for it no retry is scheduled.
                    if (!hasEvent)
                    {
                        ev = default(EVENT);
                        return false;
                    }
                }

                ev = state.Events.Current;
                // This zero is also the attempt passed to PostLater if the event fails, giving a
                // 1-second first delay.
                state.EventProcessingAttempt = 0;
                return true;
            }

            private void TryGetPendingEventLater<EVENT, MILEPOST>(SubscriptionState<EVENT, MILEPOST> state) where MILEPOST : class
            {
                // Post-increment passes the current count, so successive failed retrievals wait 5,
                // 10, then 20 s.
                _ctx.PostLater(state.Subscription.Name, EventRetrievalDelayQuantum, state.EventRetrievalAttempt++);
            }

            private bool ProcessEvent<EVENT, MILEPOST>(SubscriptionState<EVENT, MILEPOST> state, EVENT ev) where MILEPOST : class
            {
                // Async subscriptions count as processed once started: the task is not awaited, so
                // the milepost advances regardless of its outcome and failures are only logged.
                if (state.Subscription is IAsyncCatchupSubscription<EVENT, MILEPOST>)
                {
                    ProcessEventAsync((IAsyncCatchupSubscription<EVENT, MILEPOST>) state.Subscription, ev);
                }
                else if (!ProcessEventSync((ISyncCatchupSubscription<EVENT, MILEPOST>) state.Subscription, ev))
                {
                    ProcessEventLater(state, ev);
                    return false;
                }
                return true;
            }

            private bool ProcessEventSync<EVENT, MILEPOST>(ISyncCatchupSubscription<EVENT, MILEPOST> sub, EVENT ev) where MILEPOST : class
            {
                try
                {
                    sub.ProcessEvent(ev);
                    return true;
                }
                catch (Exception ex)
                {
                    _ctx.Log(new EventHandlingException(ev, ex));
                    return false;
                }
            }

                /// <summary>
                /// Returns to ProcessEvent at its first incomplete await; the handler covers faults
                /// of the awaited task.
                /// </summary>
                private async void ProcessEventAsync<EVENT, MILEPOST>(IAsyncCatchupSubscription<EVENT, MILEPOST> sub, EVENT ev) where MILEPOST : class
            {
                try
                {
                    await sub.ProcessEvent(ev);
                }
                catch (Exception ex)
                {
                    _ctx.Log(new EventHandlingException(ev, ex));
                }
            }

            private void ProcessEventLater<EVENT, MILEPOST>(SubscriptionState<EVENT, MILEPOST> state, EVENT ev) where MILEPOST : class
            {
                state.EventToReprocess = ev;
                _ctx.PostLater(state.Subscription.Name, EventReprocessDelayQuantum, state.EventProcessingAttempt);
            }

            private void UpdateMileposts<EVENT, MILEPOST>(SubscriptionState<EVENT, MILEPOST> state, EVENT ev) where MILEPOST : class
            {
                // The in-memory milepost always moves; only storing it is throttled.
                var mp = state.Subscription.GetNewMilepost(ev);
                state.MilePost = mp;

                DateTime utcNow = _dateTime.UtcNow;
                // Stored only when more than 20 s passed since the last successful save: saved at
                // t=0, an update at t=15 s is not stored, one at t=21 s is. A failed store leaves
                // LastSaveTime, so the next update tries again.
                var byTime = (utcNow - state.LastSaveTime) > SaveDelay;
                if (byTime)
                {
                    try
                    {
                        _configRepo.StoreGlobal(ConfigInstance, state.Subscription.Name, mp);
                        state.LastSaveTime = utcNow;
                    }
                    catch (Exception ex)
                    {
                        _ctx.Log(new EventHandlingException(mp, ex));
                    }
                }
            }
        }

        #region Inner Types and Classes

        private sealed class CatchupSubscriptionMessage
        {
            public string SubscriptionName { get; set; }

            public override string ToString()
            {
                return SubscriptionName;
            }

            private bool Equals(CatchupSubscriptionMessage other)
            {
                return string.Equals(SubscriptionName, other.SubscriptionName);
            }

            public override bool Equals(object obj)
            {
                if (ReferenceEquals(null, obj))
                {
                    return false;
                }

                if (ReferenceEquals(this, obj))
                {
                    return true;
                }

                return obj is CatchupSubscriptionMessage && Equals((CatchupSubscriptionMessage) obj);
            }

            public override int GetHashCode()
            {
                // A null name hashes to 0, consistent with Equals treating two null names as
                // equal.
                if (SubscriptionName == null)
                {
                    return 0;
                }

                return SubscriptionName.GetHashCode();
            }

            public static bool operator ==(CatchupSubscriptionMessage left, CatchupSubscriptionMessage right)
            {
                // object.Equals handles nulls first, then calls the override above.
                return Equals(left, right);
            }

            public static bool operator !=(CatchupSubscriptionMessage left, CatchupSubscriptionMessage right)
            {
                return !Equals(left, right);
            }
        }

        /// <summary>
        /// Carries the event or milepost being handled and appends it as JSON to the message.
        /// </summary>
        private class EventHandlingException : Exception
        {
            private readonly object _payload;

            public EventHandlingException(object payload, Exception innerException)
                : base(null, innerException)
            {
                _payload = payload;
            }

            public override string Message
            {
                get
                {
                    // The payload is serialized anew on each read of Message.
                    return string.Format("{0}\n{1}",
                        base.Message,
                        Newtonsoft.Json.JsonConvert.SerializeObject(_payload, SerializerSettings)
                        );
                }
            }

            /// <summary>
            /// References are not tracked and loops are skipped instead of throwing; Oid and
            /// IEventDefinition values are written as their Token.
            /// </summary>
            private static readonly Newtonsoft.Json.JsonSerializerSettings SerializerSettings =
                new Newtonsoft.Json.JsonSerializerSettings
                {
                    PreserveReferencesHandling = Newtonsoft.Json.PreserveReferencesHandling.None,
                    ReferenceLoopHandling = Newtonsoft.Json.ReferenceLoopHandling.Ignore,
                    TypeNameHandling = Newtonsoft.Json.TypeNameHandling.None,
                    Converters = new Newtonsoft.Json.JsonConverter[]
                    {
                        new OidToJsonConverter(),
                        new EventDefinitionToJsonConverter()
                    }
                };

            [UsedImplicitly]
            private class OidToJsonConverter : Newtonsoft.Json.JsonConverter
            {
                public override void WriteJson(Newtonsoft.Json.JsonWriter writer, object value,
                    Newtonsoft.Json.JsonSerializer serializer)
                {
                    writer.WriteValue(((Oid) value).Token);
                }

                public override object ReadJson(Newtonsoft.Json.JsonReader reader, Type objectType, object existingValue,
                    Newtonsoft.Json.JsonSerializer serializer)
                {
                    throw new NotImplementedException();
                }

                public override bool CanConvert(Type objectType)
                {
                    return typeof(Oid).IsAssignableFrom(objectType);
                }

                /// <summary>
                /// With CanRead false the serializer never calls ReadJson.
                /// </summary>
                public override bool CanRead { get { return false; } }
            }

            [UsedImplicitly]
            private class EventDefinitionToJsonConverter : Newtonsoft.Json.JsonConverter
            {
                public override void WriteJson(Newtonsoft.Json.JsonWriter writer, object value,
                    Newtonsoft.Json.JsonSerializer serializer)
                {
                    writer.WriteValue(((IEventDefinition) value).Token);
                }

                public override object ReadJson(Newtonsoft.Json.JsonReader reader, Type objectType, object existingValue,
                    Newtonsoft.Json.JsonSerializer serializer)
                {
                    throw new NotImplementedException();
                }

                public override bool CanConvert(Type objectType)
                {
                    return typeof(IEventDefinition).IsAssignableFrom(objectType);
                }

                public override bool CanRead { get { return false; } }
            }
        }
        #endregion
    }

    #endregion
}
