/*
 * Handles create, read, list, update and delete requests for webhook subscriptions. Payloads are
 * checked by the validator, and subscriptions are read and written through the subscription
 * registry. Retry count and last response time are copied onto returned subscriptions from the
 * status registry rather than saved. Creating or enabling a subscription is refused once the
 * number of enabled subscriptions reaches Configuration.MaxActiveSubscriptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ElviRa.Web.Webhook {
    public class WebhookSubscriptionService: IWebhookSubscriptionService {
        public WebhookSubscriptionService(IValidateWebhookSubscription validator, IReadInstigatorFromTicket instigatorService, IWebhookSubscriptionRegistry registry, IWebhookStatusRegistry statusRegistry) {

            _validator = validator;
            _instigatorService = instigatorService;
            _registry = registry;
            _statusRegistry = statusRegistry;
        }


        public WebhookSubscription CreateWebhook(string payload) {
            var validationResult = _validator.ValidateCreate(payload);
            var subscription = new WebhookSubscription(validationResult) { CreatedBy = _instigatorService.GetInstigator() };
            // Only enabled subscriptions count toward the limit: with a limit of 10 and 10 already
            // enabled, a new enabled one throws, while a disabled one is still stored.
            if (subscription.Enabled) {
                var count = _registry.EnabledSubscriptions.Count();
                var limit = Configuration.MaxActiveSubscriptions;
                if (count >= limit) {
                    throw new Exception($"There is a limit of {limit} active webhook subscriptions");
                }
            }

            // Handlers receive only the Guid, so saving first lets them look the subscription up.
            _registry.Save(subscription);
            _registry.OnWebhookSubscriptionCreated(subscription);

            return subscription;
        }

        public WebhookSubscription GetWebhook(Guid guid) {
            var subscription = _registry.Get(guid);
            // Missing and soft-deleted subscriptions both read as absent.
            if (subscription == null || subscription.IsDeleted) {
                return null;
            }

            var webhookStatuses = _statusRegistry.GetStatusBySubscriptionGuids(new[] { subscription.Guid });
            if (webhookStatuses.TryGetValue(subscription.Guid, out WebhookStatus status)) {
                subscription.RetryCount = status.RetryCount;
                subscription.LastResponseAt = status.TimeStamp;
            }

            return subscription;
        }

        /// <summary>
        /// Accepts "size" or "size,pageIndex". For example, "10,2" gives size 10 and page 2, "30"
        /// gives size 30 and page 0, and "" or a non-number keeps 25 and 0. In the two-value form
        /// parsing stops at the first failure, so "10,x" keeps size 10 with page 0.
        /// </summary>
        private Page ParsePage(string page = "") {
            var stringValues = page.Split(',');
            const int defaultPageSize = 25;
            const int defaultStart = 0;
            var pageSize = defaultPageSize;
            var start = defaultStart;
            if (stringValues.Length > 1) {
                try {
                    pageSize = int.Parse(stringValues[0]);
                    start = int.Parse(stringValues[1]);
                } catch { }
            }
            else if (stringValues.Length == 1) {
                try {
                    pageSize = int.Parse(page);
                } catch { }
            }
            return new Page { pageSize = pageSize, pageStart = start };
        }

        public PagedResults GetWebhooks(string page = "") {
            var pargeParams = ParsePage(page);
            var pageSize = pargeParams.pageSize;
            var start = pargeParams.pageStart;
            // Sorted newest update first; the whole non-deleted list is sorted, then statuses for
            // all of it are fetched in one call.
            var sortedSubscriptions = _registry.Get().OrderByDescending(subscription => subscription.UpdatedAt).ToList();
            var guids = sortedSubscriptions.Select(subscription => subscription.Guid);

            var webhookStatuses = _statusRegistry.GetStatusBySubscriptionGuids(guids);
            sortedSubscriptions.ForEach(subscription => {
                if (webhookStatuses.TryGetValue(subscription.Guid, out WebhookStatus status)) {
                    subscription.RetryCount = status.RetryCount;
                    subscription.LastResponseAt = status.TimeStamp;
                }
            });

            var totalCount = sortedSubscriptions.Count();
            var returnSubscriptions = new List<WebhookSubscription>();
            // The page index is multiplied by the size: size 10, page 2 and 25 subscriptions give
            // items 20 through 24. A start beyond the end gives an empty page, while Total still
            // reports all subscriptions.
            var beginOfPage = start * pageSize;
            var endOfPage = Math.Min(totalCount, beginOfPage + pageSize);

            for (var i = beginOfPage; i < endOfPage; i++) {
                returnSubscriptions.Add(sortedSubscriptions[i]);
            }

            // Only Subscriptions is filled here; Results, the serialized list, is left for the
            // caller.
            return new PagedResults {
                Total = totalCount,
                PageSize = pageSize,
                PageStart = start,
                Subscriptions = returnSubscriptions
            };
        }

        public WebhookSubscription UpdateSubscription(Guid guid, string payload) {
            var subscription = _registry.Get(guid);
            if (subscription == null) {
                return null;
            }

            var validationResult = _validator.ValidateUpdate(payload);
            var existingEnabled = subscription.Enabled;

            subscription.Update(validationResult);

            // The limit is checked only when this update turns a disabled subscription on; its own
            // entry is not yet in the enabled count, since it was disabled.
            if (!existingEnabled && subscription.Enabled)
            {
                var count = _registry.EnabledSubscriptions.Count();
                var limit = Configuration.MaxActiveSubscriptions;
                if (count >= limit)
                {
                    throw new Exception($"There is a limit of {limit} active webhook subscriptions");
                }
                // Reset retry count when webhook goes from disabled to enabled
                subscription.RetryCount = 0;
            }

            _registry.Save(subscription);

            // After saving, a stored status, if any, overrides the retry count and last response
            // time on the returned object.
            var webhookStatuses = _statusRegistry.GetStatusBySubscriptionGuids(new[] { guid });
            if (webhookStatuses.TryGetValue(guid, out WebhookStatus status)) {
                subscription.RetryCount = status.RetryCount;
                subscription.LastResponseAt = status.TimeStamp;
            }

            return subscription;
        }

        public WebhookSubscription DeleteWebhook(Guid guid) {
            var subscription = _registry.Get(guid);
            if (subscription == null) {
                return null;
            }

            // Returns the subscription as it was read before the delete call.
            _registry.Delete(guid);
            return subscription;
        }

        public void DeleteWebhooks() {
            _registry.DeleteAll();
        }

        public IEnumerable<Models.WebhookReceipt> GetWebhookReceipts(Guid guid) {
            var subscription = _registry.Get(guid);
            if (subscription == null || subscription.IsDeleted) {
                return null;
            }

            // Returning null for a missing or deleted subscription lets callers tell it apart from
            // a subscription with no receipts.
            var receipts =  _statusRegistry.GetWebhookReceipts(subscription.Guid, 20);

            return receipts;
        }
        
        private readonly IValidateWebhookSubscription _validator;
        private readonly IReadInstigatorFromTicket _instigatorService;
        private readonly IWebhookSubscriptionRegistry _registry;
        private readonly IWebhookStatusRegistry _statusRegistry;
    }
}
