/*
 * Drains an event queue on the thread that calls StartProcessing, publishing each entry to domain
 * events and sleeping on an auto-reset signal while the queue is empty. ItemEnqueued sets that
 * signal; StopProcessing clears the run flag and sets it too, so a sleeping loop wakes, sees the
 * flag and returns. EventQueue must be assigned first.
 */
using System;
using System.Threading;
using ElviRa.Utility.Diagnostics;

namespace ElviRa.Eventing
{
    public class BlockingQueueProcessor : IEventQueueProcessor
    {
        private readonly IExceptionLogger _logger;
        private readonly IDomainEvents _domainEvents;
        private bool _keepProcessing;
        private readonly EventWaitHandle _itemEnqueued = new EventWaitHandle(false, EventResetMode.AutoReset);

        public BlockingQueueProcessor(IExceptionLogger logger, IDomainEvents domainEvents)
        {
            _logger = logger;
            _domainEvents = domainEvents;
        }

        #region IEventQueueProcessor Members

        public IEventQueue EventQueue { private get; set; }

        public void StartProcessing()
        {
            _keepProcessing = true;
            try
            {
                EventQueue.ItemEnqueued += EventQueue_ItemEnqueued;
                // Blocks until StopProcessing; an exception escaping the loop is logged and ends
                // processing, and the finally block unsubscribes either way.
                ProcessingLoop();
            }
            catch (Exception error)
            {
                _logger.Log(error);
            }
            finally
            {
                EventQueue.ItemEnqueued -= EventQueue_ItemEnqueued;
            }
        }

        private void EventQueue_ItemEnqueued()
        {
            _itemEnqueued.Set();
        }

        public void StopProcessing()
        {
            _keepProcessing = false;
            _itemEnqueued.Set();
        }

        private void ProcessingLoop()
        {
            while (_keepProcessing)
            {
                var entry = EventQueue.Dequeue();
                if (entry != null)
                {
                    try
                    {
                        using (Tracing.StartRootBackgroundActivity("BlockingQueueProcessor.ProcessingLoop", null))
                        {
                            _domainEvents.Publish(entry);
                        }
                    }
                    catch (Exception caught)
                    {
                        // A failing publish is logged with its entry, and the loop moves on to the
                        // next one.
                        _logger.Log(new EventProcessingException(entry, null, caught));
                    }
                }
                else
                {
                    // Auto-reset: a Set that came after the empty Dequeue but before this wait
                    // stays signaled, so the wait passes at once instead of missing it.
                    _itemEnqueued.WaitOne();
                }
            }
        }

        #endregion IEventQueueProcessor Members
    }
}
