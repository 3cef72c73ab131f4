/*
 * Lock-guarded FIFO of event entries shared by producers and a queue processor: Enqueue appends a
 * batch and raises ItemEnqueued once, Dequeue returns null when empty instead of blocking, and
 * both report queue depth, plus lag for dequeues, to EventQueueEventSource.
 */
using System;
using System.Collections.Generic;
using ElviRa.EventTracing;

namespace ElviRa.Eventing
{
    public class EventQueue : IEventQueue
    {
        private readonly EventQueueEventSource _eventQueueEventSource;
        private readonly Queue<IEventEntry> _eventQueue = new Queue<IEventEntry>();
        private readonly object _syncRoot = new object();

        public EventQueue(EventQueueEventSource eventQueueEventSource)
        {
            _eventQueueEventSource = eventQueueEventSource;
        }

        public void Enqueue(IEnumerable<IEventEntry> events)
        {
            lock (_syncRoot)
            {
                foreach (var entry in events)
                {
                    _eventQueue.Enqueue(entry);
                }

                // Raised while the lock is held and once per batch, even an empty one; a
                // subscriber such as NonBlockingQueueProcessor drains the queue on this thread
                // before Enqueue returns.
                if (ItemEnqueued != null)
                {
                    ItemEnqueued();
                }
            }
            _eventQueueEventSource.Enqueued(_eventQueue.Count);
        }

        public IEventEntry Dequeue()
        {
            IEventEntry result;
            lock (_syncRoot)
            {
                if (_eventQueue.Count == 0)
                {
                    return null;
                }
                result = _eventQueue.Dequeue();
            }
            // Lag in milliseconds since the entry's Created time, e.g. an entry created 250 ms ago
            // gives 250.
            long lag = (long)(DateTime.UtcNow - result.Created).TotalMilliseconds;
            _eventQueueEventSource.Dequeued(lag, _eventQueue.Count);
            return result;
        }

        public event ItemEnqueuedHandler ItemEnqueued;

        public void Clear()
        {
            lock (_syncRoot)
            {
                _eventQueue.Clear();
            }
        }

        public int Count()
        {
            return _eventQueue.Count;
        }
    }
}
