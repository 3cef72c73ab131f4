/*
 * Checks webhook subscription JSON before it is accepted, returning the deserialized candidate or
 * throwing an Exception with a user-facing message at the first broken rule. Create and update
 * share the same strict deserialization, where an unknown JSON property is an error. Create
 * requires a URL, while update checks the URL and notification emails only when they are present.
 * Each event type is then checked in turn: a known event name, a 'from' asset type that the meta
 * model resolves and that is enabled for webhooks, known select and attribute names, and filter
 * tokens that parse against that asset type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Meta;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Config;
using Newtonsoft.Json;
using ElviRa.Web.Gadgets.Config;

namespace ElviRa.Web.Webhook {
    public class WebhookSubscriptionValidator : IValidateWebhookSubscription {
        private readonly IMetaModel _metaModel;
        private readonly IEnumerable<IAssetType> _enabledWebhookAssetTypes;

        public WebhookSubscriptionValidator(IMetaModel metaModel, IProvideEnabledWebhookAssetTypes enabledWebhookAssetTypeProvider) {
            _metaModel = metaModel;
            _enabledWebhookAssetTypes = enabledWebhookAssetTypeProvider.EnabledWebhookAssetTypes;
        }

        public CandidateWebhookSubscription ValidateCreate(string content) {
            PayloadIsMissing(content);

            var subscription = JsonConvert.DeserializeObject<CandidateWebhookSubscription>(content, JsonSettings);

            InvalidUrl(subscription.Url);
            ValidateNotificationEmails(subscription.NotificationEmails);
            ValidateEventTypes(subscription.EventTypes);

            return subscription;
        }

        public CandidateWebhookSubscription ValidateUpdate(string content) {
            PayloadIsMissing(content);

            var subscription = JsonConvert.DeserializeObject<CandidateWebhookSubscription>(content, JsonSettings);

            // Null fields are skipped on update, so a partial update may leave them out.
            if(subscription.Url != null)
                InvalidUrl(subscription.Url);
            if(subscription.NotificationEmails != null)
                ValidateNotificationEmails(subscription.NotificationEmails);
            ValidateEventTypes(subscription.EventTypes);

            return subscription;
        }

        /// <summary>
        /// A null list passes. For each event type the checks run in this order because the later
        /// ones look up the asset type named in From.
        /// </summary>
        private void ValidateEventTypes(IEnumerable<EventType> eventTypes) {
            if(eventTypes != null)
                eventTypes.ForEach(eventType => {
                    EventTypesAreKnown(eventType);
                    FromClauseIsRequired(eventType);
                    FromClauseIsKnownAssetType(eventType);
                    HasValidAttributes(eventType.From, eventType.Select);
                    if(eventType.Attributes != null)
                        HasValidAttributes(eventType.From, eventType.Attributes);
                    FilterHasValidFilterTokens(eventType);
                });
        }

        private static void PayloadIsMissing(string content) {
            if(string.IsNullOrEmpty(content))
                throw new Exception("You must supply a payload.");
        }

        private static void InvalidUrl(string url) {
            if(string.IsNullOrEmpty(url))
                throw new Exception("Url is required.");
            Uri uri;
            // Relative URLs are rejected, as are schemes other than http and https, such as ftp.
            if(!Uri.TryCreate(url, UriKind.Absolute, out uri) || (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps))
                throw new Exception("Url must be an absolute http or https address.");
        }

        private static void ValidateNotificationEmails(string notificationEmails) {
            // The object is built only as a check and then discarded.
            new Emails(notificationEmails, ',', true);
        }

        /// <summary>
        /// MissingMemberHandling.Error makes deserialization throw when the payload has a property
        /// that the candidate type lacks.
        /// </summary>
        private static readonly JsonSerializerSettings JsonSettings = new JsonSerializerSettings {
            MissingMemberHandling = MissingMemberHandling.Error
        };

        private static void EventTypesAreKnown(EventType eventType) {
            if (eventType.Type != "AssetCreated" && eventType.Type != "AssetChanged") {
                throw new Exception("You can only provide the following event types: AssetCreated, AssetChanged");
            }
        }

        private static void FromClauseIsRequired(EventType eventType) {
            if(string.IsNullOrEmpty(eventType.From))
                throw new Exception("Every event needs a AssetType in its 'from' field.");
        }

        private void FromClauseIsKnownAssetType(EventType eventType) {
            IAssetType ignored;
            _metaModel.TryGetAssetType(eventType.From, out ignored);
            // An unresolved name leaves the out value null. An asset type that exists but is not
            // enabled for webhooks is rejected as well, and both cases get the same message.
            if (!_enabledWebhookAssetTypes.Contains(ignored))
            {
                throw new Exception("Unknown AssetType " + eventType.From);
            }
        }

        /// <summary>
        /// Attribute names are qualified with the asset type, so Story and Name give Story.Name,
        /// and each one must resolve in the meta model.
        /// </summary>
        private void HasValidAttributes(string assetType, IEnumerable<dynamic> attributeNames) {
            attributeNames.ForEach(attr => {
                var fullAttributeName = assetType + "." + attr;
                IAttributeDefinition attributeDefinition;

                _metaModel.TryGetAttributeDefinition(fullAttributeName, out attributeDefinition);

                if(attributeDefinition == null)
                    throw new Exception("Unknown Attribute " + fullAttributeName);
            });
        }

        private void FilterHasValidFilterTokens(EventType eventType) {
            var assetType = _metaModel.GetAssetType(eventType.From);
            var query = new Query2(assetType);

            eventType.Filter.ForEach(filter => {
                try {
                    query.Filter2.FromToken(filter, assetType);
                } catch {
                    throw new Exception("Unknown FilterToken " + filter);
                }
            });
        }
    }
}
