/*
 * Handles webhook subscriptions from raw payload strings and Guids, returning subscriptions, paged
 * lists and receipts.
 */
using System;
using System.Collections.Generic;
using ElviRa.Web.Webhook.Models;

namespace ElviRa.Web.Webhook
{
    public interface IWebhookSubscriptionService
    {
        WebhookSubscription CreateWebhook(string payload);
        WebhookSubscription GetWebhook(Guid guid);
        /// <summary>
        /// The page is passed as a string, and the return type is written fully qualified.
        /// </summary>
        ElviRa.Web.Webhook.PagedResults GetWebhooks(string page);
        WebhookSubscription UpdateSubscription(Guid guid, string payload);
        /// <summary>
        /// Returns a WebhookSubscription, unlike DeleteWebhooks, which returns nothing.
        /// </summary>
        WebhookSubscription DeleteWebhook(Guid guid);
        void DeleteWebhooks();
        IEnumerable<WebhookReceipt> GetWebhookReceipts(Guid guid);
    }
}
