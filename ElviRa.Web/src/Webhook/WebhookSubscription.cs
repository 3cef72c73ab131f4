/*
 * Subscription models in three shapes. CandidateWebhookSubscription is partial input in which null
 * means "not given". WebhookSubscription is the stored record, built from a candidate and patched
 * by Update. UserFacingWebhookSubscription is the outward copy without the authorization header,
 * secret or deletion flag. EventType describes what a subscription listens to and leaves its empty
 * parts out of the JSON. JsonProperty attributes fix the wire names, so renaming a C# property
 * does not change the JSON.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace ElviRa.Web.Webhook {
    /// <summary>
    /// Update treats any null member as omitted, which is why Enabled is bool? here.
    /// </summary>
    public class CandidateWebhookSubscription {
        [JsonProperty("webhookId")]
        public string WebhookId { get; set; }
        [JsonProperty("url")]
        public string Url { get; set; }
        [JsonProperty("authorizationHeader")]
        public string AuthorizationHeader { get; set; }
        [JsonProperty("secret")]
        public string Secret { get; set; }
        [JsonProperty("description")]
        public string Description { get; set; }
        [JsonProperty("notificationEmails")]
        public string NotificationEmails { get; set; }
        [JsonProperty("enabled")]
        public bool? Enabled { get; set; }
        [JsonProperty("eventTypes")]
        public IEnumerable<EventType> EventTypes { get; set; }
    }

    public class UserFacingWebhookSubscription {
        /// <summary>
        /// Copies every field except AuthorizationHeader, Secret and IsDeleted. EventTypes is
        /// shared by reference, not copied.
        /// </summary>
        public UserFacingWebhookSubscription(WebhookSubscription subscription) {
            Guid = subscription.Guid;
            WebhookId = subscription.WebhookId;
            Url = subscription.Url;
            Description = subscription.Description;
            NotificationEmails = subscription.NotificationEmails;
            Enabled = subscription.Enabled;
            EventTypes = subscription.EventTypes;
            LastResponseAt = subscription.LastResponseAt;
            RetryCount = subscription.RetryCount;
            CreatedAt = subscription.CreatedAt;
            UpdatedAt = subscription.UpdatedAt;
            CreatedBy = subscription.CreatedBy;
        }

        [JsonProperty("id")]
        public Guid Guid { get; set; }
        [JsonProperty("webhookId")]
        public string WebhookId { get; set; }
        [JsonProperty("url")]
        public string Url { get; set; }
        [JsonProperty("description")]
        public string Description { get; set; }
        [JsonProperty("notificationEmails")]
        public string NotificationEmails { get; set; }
        [JsonProperty("enabled")]
        public bool Enabled { get; set; }
        [JsonProperty("eventTypes")]
        public IEnumerable<EventType> EventTypes { get; set; }
        /// <summary>
        /// LastResponseAt and RetryCount are left out of the JSON while null, as the candidate
        /// constructor leaves them.
        /// </summary>
        [JsonProperty("lastResponseAt")]
        public DateTime? LastResponseAt { get; set; }
        // ShouldSerializeSomePropertyName is determined by naming convention by NewtonSoft json serializer/deserializer
        public bool ShouldSerializeLastResponseAt() {
            return LastResponseAt.HasValue;
        }
        [JsonProperty("retryCount")]
        public int? RetryCount { get; set; }
        // ShouldSerializeSomePropertyName is determined by naming convention by NewtonSoft json serializer/deserializer
        public bool ShouldSerializeRetryCount() {
            return RetryCount.HasValue;
        }
        [JsonProperty("createdAt")]
        public DateTime CreatedAt { get; set; }
        [JsonProperty("updatedAt")]
        public DateTime UpdatedAt { get; set; }
        [JsonProperty("createdBy")]
        public string CreatedBy { get; set; }
    }

    public class WebhookSubscription {
        /// <summary>
        /// Leaves every property at its default, with strings and collections null.
        /// </summary>
        public WebhookSubscription() {}

        /// <summary>
        /// Missing text fields become empty strings, missing Enabled becomes false and missing
        /// event types an empty list. AuthorizationHeader and Secret may stay null. A new Guid is
        /// drawn, and both timestamps get the same UTC instant.
        /// </summary>
        public WebhookSubscription(CandidateWebhookSubscription subscription) {
            WebhookId = subscription.WebhookId ?? String.Empty;
            Url = subscription.Url ?? String.Empty;
            AuthorizationHeader = subscription.AuthorizationHeader;
            Secret = subscription.Secret;
            Enabled = subscription.Enabled.GetValueOrDefault();
            EventTypes = subscription.EventTypes ?? new List<EventType>();
            Description = subscription.Description ?? String.Empty;
            NotificationEmails = subscription.NotificationEmails ?? String.Empty;
            Guid = System.Guid.NewGuid();
            LastResponseAt = null;
            RetryCount = null;
            CreatedAt = DateTime.UtcNow;
            UpdatedAt = CreatedAt;
            // CreatedBy is not taken from the candidate and starts empty.
            CreatedBy = String.Empty;
            IsDeleted = false;
        }

        /// <summary>
        /// Patch rules: only non-null candidate fields overwrite, so Update cannot clear a field to
        /// null, though an empty string does overwrite. Guid, CreatedAt, CreatedBy, LastResponseAt,
        /// RetryCount and IsDeleted are left alone. UpdatedAt moves forward even when nothing
        /// changed.
        /// </summary>
        public void Update(CandidateWebhookSubscription subscription) {
            if (subscription.WebhookId != null)
                WebhookId = subscription.WebhookId;
            if (subscription.Url != null)
                Url = subscription.Url;
            if (subscription.Description != null)
                Description = subscription.Description;
            if (subscription.NotificationEmails != null)
                NotificationEmails = subscription.NotificationEmails;
            if (subscription.AuthorizationHeader != null)
                AuthorizationHeader = subscription.AuthorizationHeader;
            if (subscription.Secret != null)
                Secret = subscription.Secret;
            if (subscription.Enabled != null)
                Enabled = subscription.Enabled.Value;
            // The event types are replaced whole, not merged; an empty list clears them.
            if (subscription.EventTypes != null)
                EventTypes = subscription.EventTypes;

            UpdatedAt = DateTime.UtcNow;
        }

        [JsonProperty("id")]
        public Guid Guid { get; set; }
        [JsonProperty("webhookId")]
        public string WebhookId { get; set; }
        [JsonProperty("url")]
        public string Url { get; set; }
        [JsonProperty("authorizationHeader")]
        public string AuthorizationHeader { get; set; }
        [JsonProperty("secret")]
        public string Secret { get; set; }
        [JsonProperty("description")]
        public string Description { get; set; }
        [JsonProperty("notificationEmails")]
        public string NotificationEmails { get; set; }
        [JsonProperty("enabled")]
        public bool Enabled { get; set; }
        [JsonProperty("eventTypes")]
        public IEnumerable<EventType> EventTypes { get; set; }
        [JsonProperty("lastResponseAt")]
        public DateTime? LastResponseAt { get; set; }
        [JsonProperty("retryCount")]
        public int? RetryCount { get; set; }
        [JsonProperty("createdAt")]
        public DateTime CreatedAt { get; set; }
        [JsonProperty("updatedAt")]
        public DateTime UpdatedAt { get; set; }
        [JsonProperty("createdBy")]
        public string CreatedBy { get; set; }
        
        /// <summary>
        /// Has no JsonProperty, so it is serialized under its C# name.
        /// </summary>
        public bool IsDeleted { get; set; }
    }

    /// <summary>
    /// The constructor fills every collection with an empty one and UserContext with empty text.
    /// None of these may later be set to null, because the ShouldSerialize checks call Any on them
    /// directly.
    /// </summary>
    public class EventType {
        public EventType() {
            Select = new List<object>();
            Filter = new List<string>();
            With = new Dictionary<string, string>();
            Attributes = new List<string>();
            UserContext = string.Empty;
        }

        [JsonProperty("type")]
        public string Type { get; set; }
        [JsonProperty("from")]
        public string From { get; set; }
        [JsonProperty("attributes")]
        public IEnumerable<string> Attributes { get; set; }
        // ShouldSerializeSomePropertyName is determined by naming convention by NewtonSoft json serializer/deserializer
        public bool ShouldSerializeAttributes() {
            return Attributes.Any();
        }
        [JsonProperty("select")]
        public IEnumerable<object> Select { get; set; }
        // ShouldSerializeSomePropertyName is determined by naming convention by NewtonSoft json serializer/deserializer
        public bool ShouldSerializeSelect() {
            return Select.Any();
        }
        [JsonProperty("filter")]
        public IEnumerable<string> Filter { get; set; }
        // ShouldSerializeSomePropertyName is determined by naming convention by NewtonSoft json serializer/deserializer
        public bool ShouldSerializeFilter() {
            return Filter.Any();
        }
        [JsonProperty("with")]
        public IDictionary<string, string> With { get; set; }
        // ShouldSerializeSomePropertyName is determined by naming convention by NewtonSoft json serializer/deserializer
        public bool ShouldSerializeWith() {
            return With.Any();
        }
        /// <summary>
        /// Left out of the JSON when null or empty, just as the collections above are left out when
        /// empty.
        /// </summary>
        [JsonProperty("userContext")]
        public string UserContext { get; set; }
        // ShouldSerializeSomePropertyName is determined by naming convention by NewtonSoft json serializer/deserializer
        public bool ShouldSerializeUserContext() {
            return !String.IsNullOrEmpty(UserContext);
        }
    }
}
