/*
 * Records member activity in two steps. The public Log builds a message and posts it to the
 * background thread. The private overload, registered for that message type, later hands it to
 * ActivityLoggingService.
 */
using System;
using ElviRa.UnauthenticatedServices;
using ElviRa.Utility;
using ElviRa.Utility.Threadsafe;

namespace ElviRa.Web.DomainServices
{
    public class ActivityLogger
    {
        private readonly ActivityLoggingService _activityLoggingService;
        private readonly BackgroundThread _backgroundThread;

        public ActivityLogger(ActivityLoggingService activityLoggingService, BackgroundThread backgroundThread)
        {
            // The method group resolves to the private Log(ActivityMessage) overload, because that
            // is the one matching the registered message type.
            backgroundThread.Register<ActivityMessage>(Log);

            _activityLoggingService = activityLoggingService;
            _backgroundThread = backgroundThread;
        }

        public void Log(int memberId, string userAgent)
        {
            // The timestamp is taken here, when the caller logs, and not when the background
            // handler runs.
            _backgroundThread.Post(new ActivityMessage()
                {
                    memberID = memberId,
                    time = DateTime.UtcNow,
                    userAgent = userAgent

                });
        }

        private void Log(ActivityMessage message)
        {
            _activityLoggingService.LogActivity(message.memberID, message.userAgent, message.time);
        }

        private class ActivityMessage
        {
            public DateTime time { get; set; }
            public string userAgent { get; set; }
            public int memberID { get; set; }
        }
    }
}
