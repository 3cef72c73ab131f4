/*
 * A dispatch subscription keyed by recipient URL instead of by one subscription Guid. Initialize
 * stores the URL and names the subscription after a hash of it. Pending events are read by URL and
 * split into one batch per subscription Guid, so each batch is sent through the base delivery path
 * with that subscription's own authorization header and secret.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ElviRa.Utility;
using ElviRa.Utility.Extensions;
using ElviRa.Utility.Threadsafe;
using ElviRa.Web.Models.DeliveryStream;
using ElviRa.Web.Util;

namespace ElviRa.Web.Webhook
{
    public class LegacyWebhookDispatchSubscription : WebhookDispatchSubscription
    {
        public string Url { get; private set; }

        public LegacyWebhookDispatchSubscription(BackgroundThread background,
                                                 WebhookEventRegistry webhookEventRegistry,
                                                 IWebhookSubscriptionRegistry registry,
                                                 IExternalActionRemoteStatus externalActionRemoteStatus,
                                                 IWebhookStatusRegistry statusRegistry,
                                                 IWebApplicationConfiguration applicationConfiguration,
                                                 IWebhookProbationTracker webhookProbationTracker,
                                                 ClientCertificate clientCert) 
            : base(background, webhookEventRegistry, registry, externalActionRemoteStatus, statusRegistry, applicationConfiguration, webhookProbationTracker, clientCert)
        {
        }

        public void Initialize(string url)
        {
            Url = url;
            Name = GenerateUrlSignature(url);
        }

        /// <summary>
        /// GroupBy keeps groups in order of first appearance, and events inside a group stay in
        /// ascending sequence order. For example, events 5 (subscription A), 6 (B) and 7 (A) give
        /// the batches [5, 7] and [6].
        /// </summary>
        public override IEnumerable<IEnumerable<WebhookEvent>> GetPendingEvents(Milepost milepost)
        {
            return _webhookEventRegistry.GetEventsAfterByUrl(milepost.SequenceId, Url).GroupBy(@event => @event.SubscriptionGuid);
        }

        /// <summary>
        /// The same URL always gives the same name. SHA-1 yields 20 bytes, and Base64 turns them
        /// into a 28-character string.
        /// </summary>
        public static string GenerateUrlSignature(string url)
        {
            var bytes = Encoding.UTF8.GetBytes(url);
            var hashedUrl = CryptoHash.SHA1.ComputeHash(bytes);
            return System.Convert.ToBase64String(hashedUrl);
        }
    }
}
