/*
 * Stores webhook subscriptions as global config documents of type "WebhookSubscription", keyed by
 * the Guid string. Deletion is soft: IsDeleted is set and the document is saved again. The list of
 * non-deleted subscriptions comes through a Snapshot built over Load, and the enabled subset is
 * cached in a field. Every write path calls Invalidate in a finally block, so both are rebuilt on
 * the next read even when a store fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElviRa.DocumentStorage;
using static ElviRa.Extensions;
using ElviRa.Utility.Extensions;
using ElviRa.Threadsafe;

namespace ElviRa.Web.Webhook {
    public class WebhookSubscriptionRegistry : IWebhookSubscriptionRegistry {
        private readonly IConfigRepository _configRepository;
        private static readonly string TYPE = "WebhookSubscription";
        private readonly Snapshot<IEnumerable<WebhookSubscription>> _loader;
        private IEnumerable<WebhookSubscription> _enabledSubscriptions;

        public WebhookSubscriptionRegistry(IConfigRepository configRepository)
        {
            _configRepository = configRepository;
            _loader = new Snapshot<IEnumerable<WebhookSubscription>>(Load); 
        }

        /// <summary>
        /// Materialized with ToList so the snapshot holds a fixed list rather than a query that
        /// would hit the repository on each enumeration.
        /// </summary>
        private IEnumerable<WebhookSubscription> Load() {
            return _configRepository.RetrieveGlobal<WebhookSubscription>(TYPE)
                .Select(keyValuePair => keyValuePair.Value)
                .Where(subscription => !subscription.IsDeleted)
                .ToList();
        }

        /// <summary>
        /// Reads straight from the repository, bypassing the snapshot, and returns deleted
        /// subscriptions too; callers check IsDeleted.
        /// </summary>
        public WebhookSubscription Get(Guid subscriptionGuid) {
            return _configRepository.RetrieveGlobal<WebhookSubscription>(TYPE, subscriptionGuid.ToString());
        }

        public IEnumerable<WebhookSubscription> Get()
        {
            return _loader.Get();
        }

        /// <summary>
        /// Built once from Get() and kept until Invalidate clears it; ToList keeps the count used
        /// by the service's limit check stable.
        /// </summary>
        public IEnumerable<WebhookSubscription> EnabledSubscriptions =>
            _enabledSubscriptions ?? (_enabledSubscriptions = Get().Where(subscription => subscription.Enabled).ToList());

        private void _Save(WebhookSubscription subscription)
        {
            _configRepository.StoreGlobal(TYPE, subscription.Guid.ToString(), subscription);
        }

        private void Invalidate() {
            _loader.Invalidate();
            _enabledSubscriptions = null;
        }

        public void Save(WebhookSubscription subscription) {
            try {
                _Save(subscription);
            }
            finally {
                Invalidate();
            }
        }

        public void Delete(Guid subscriptionGuid) {
            var subscription = Get(subscriptionGuid);
            subscription.IsDeleted = true;
            Save(subscription);
        }

        /// <summary>
        /// Uses _Save for each subscription so the caches are invalidated once at the end instead
        /// of after each store.
        /// </summary>
        public void DeleteAll()
        {
            try {
                Get().ForEach(subscription =>
                {
                    subscription.IsDeleted = true;
                    _Save(subscription);
                });
            }
            finally {
                Invalidate();
            }
        }

        public void Disable(Guid subscriptionGuid) {
            var subscription = Get(subscriptionGuid);
            subscription.Enabled = false;
            Save(subscription);
        }

        public event EventHandler<WebhookSubscriptionCreatedEventArgs> WebhookSubscriptionCreated;

        /// <summary>
        /// Exceptions raised by handlers are collected in the list and rethrown together as one
        /// MultipleException after the invocation.
        /// </summary>
        public void OnWebhookSubscriptionCreated(WebhookSubscription subscription) {
            IList<Exception> exceptions = new List<Exception>();
            WebhookSubscriptionCreated.SafelyInvoke(null, new WebhookSubscriptionCreatedEventArgs(subscription), exceptions);
            if (exceptions.Any()) {
                throw new MultipleException(exceptions);
            }
        }        
    }
}
