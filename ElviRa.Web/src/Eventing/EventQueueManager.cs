using System.Threading;
using ElviRa.Eventing;

namespace ElviRa.Web.Eventing
{
    public class EventQueueManager : IEventQueueManager
    {
        private readonly IEventQueueProcessor _queueProcessor;
        private Thread _worker;
        
        public EventQueueManager(IEventQueueProcessor queueProcessor)
        {
            _queueProcessor = queueProcessor;
        }

        /// <summary>
        /// Processing runs on its own background thread, since a blocking processor holds the
        /// calling thread until Stop.
        /// </summary>
        public void Start(IEventQueue eventQueue)
        {
            _queueProcessor.EventQueue = eventQueue;
            _worker = new Thread(_queueProcessor.StartProcessing) { IsBackground = true, Name = "Event Queue" };
            _worker.Start();
        }

        public void Stop()
        {
            _queueProcessor.StopProcessing();
            _worker.Join();
        }
    }
}
