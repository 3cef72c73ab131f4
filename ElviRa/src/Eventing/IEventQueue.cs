/*
 * A queue of event entries with an ItemEnqueued notification, clear and count. A processor is
 * handed a queue and then started or stopped.
 */
using System.Collections.Generic;

namespace ElviRa.Eventing
{
    public delegate void ItemEnqueuedHandler();

    public interface IEventQueue
    {
        void Enqueue(IEnumerable<IEventEntry> events);
        IEventEntry Dequeue();
        event ItemEnqueuedHandler ItemEnqueued;
        void Clear();
        int Count();
    }

    public interface IEventQueueProcessor
    {
        IEventQueue EventQueue { set; }
        void StartProcessing();
        void StopProcessing();
    }
}
