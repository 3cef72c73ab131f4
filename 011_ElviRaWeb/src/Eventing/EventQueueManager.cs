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

        public void Stop()
        {
            _queueProcessor.StopProcessing();
            _worker.Join();
        }
    }
}
