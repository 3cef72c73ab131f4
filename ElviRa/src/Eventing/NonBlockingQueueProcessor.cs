/*
 * Processes the queue without a thread of its own by subscribing to ItemEnqueued, so each enqueue
 * drains the whole queue synchronously on the enqueuing thread, publishing entries to domain
 * events. StopProcessing only unsubscribes; entries already queued stay there.
 */
using System;

namespace ElviRa.Eventing
{
    public class NonBlockingQueueProcessor : IEventQueueProcessor
    {
        private readonly IExceptionLogger _logger;
        private readonly IDomainEvents _domainEvents;

        public NonBlockingQueueProcessor(IExceptionLogger logger, IDomainEvents domainEvents)
        {
            _logger = logger;
            _domainEvents = domainEvents;
        }

        #region IEventQueueProcessorMembers

        public IEventQueue EventQueue { private get; set; }

        public void StartProcessing()
        {
            EventQueue.ItemEnqueued += ProcessingLoop;
        }

        public void StopProcessing()
        {
            EventQueue.ItemEnqueued -= ProcessingLoop;
        }

        private void ProcessingLoop()
        {
            // Keeps dequeuing until the queue reports empty with null; a failing publish is logged
            // and does not stop the drain.
            var entry = EventQueue.Dequeue();
            while (entry != null)
            {
                try
                {
                    _domainEvents.Publish(entry);
                }
                catch (Exception caught)
                {
                    _logger.Log(new EventProcessingException(entry, null, caught));
                }
                entry = EventQueue.Dequeue();
            }
        }

        #endregion IEventQueueProcessorMembers
    }
}
