/*
 * Caches the time its probation started for each subscription Guid.
 */
using System;

namespace ElviRa.Web.Webhook
{
    public interface IWebhookProbationTracker
    {
        void UpdateSubscriptionProbationTimeCache(Guid subscriptionGuid, DateTime? probationStartTime);
        /// <summary>
        /// The return type is nullable, so a subscription may have no probation start time.
        /// </summary>
        DateTime? GetProbationStartTimeFromCache(Guid subscriptionGuid);
    }
}
