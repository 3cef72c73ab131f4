/*
 * Stores WebhookReceipt records and reads them back per subscription, with lookups for status and
 * probation start.
 */
using System;
using System.Collections.Generic;
using ElviRa.Web.Webhook.Models;

namespace ElviRa.Web.Webhook
{
    public interface IWebhookStatusRegistry
    {
        void Save(WebhookReceipt receipt);
        /// <summary>
        /// numStatuses limits how many receipts are requested for one subscription.
        /// </summary>
        IEnumerable<WebhookReceipt> GetWebhookReceipts(Guid subscriptionGuid, int numStatuses);
        /// <summary>
        /// Batch lookup that takes many Guids and returns a map from Guid to WebhookStatus.
        /// </summary>
        IDictionary<Guid, WebhookStatus> GetStatusBySubscriptionGuids(IEnumerable<Guid> subscriptionGuids);
        DateTime? GetProbationStartBySubscriptionGuid(Guid subscriptionGuid);
    }
}
