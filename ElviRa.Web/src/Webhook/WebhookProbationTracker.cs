/*
 * Caches each subscription's probation start time, loading it from the status registry the first
 * time a subscription is asked for. Updates overwrite the cached entry.
 */
using System;
using System.Collections.Concurrent;

namespace ElviRa.Web.Webhook
{
    public class WebhookProbationTracker : IWebhookProbationTracker
    {
        private readonly IWebhookStatusRegistry _statusRegistry;

        private readonly ConcurrentDictionary<Guid, DateTime?> _cacheSubscriptionProbationTimeStamp = new ConcurrentDictionary<Guid, DateTime?>();

        public WebhookProbationTracker(IWebhookStatusRegistry statusRegistry)
        {
            _statusRegistry = statusRegistry;
        }

        public DateTime? GetProbationStartTimeFromCache(Guid subscriptionGuid)
        {
            // GetOrAdd also caches a null result, so the registry is not queried again for that
            // subscription. Under concurrent calls the factory may run more than once.
            return _cacheSubscriptionProbationTimeStamp.GetOrAdd(subscriptionGuid, _statusRegistry.GetProbationStartBySubscriptionGuid);
        }

        public void UpdateSubscriptionProbationTimeCache(Guid subscriptionGuid, DateTime? probationStartTime)
        {
            _cacheSubscriptionProbationTimeStamp[subscriptionGuid] = probationStartTime;
        }
    }
}
