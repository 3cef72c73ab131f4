/*
 * Carries one topic's details for serialization: identity, authorship, modification stamp,
 * description and counts, plus its related communities, attachments and concepts. The collection
 * properties fall back to empty sequences. Several JSON fields are computed on each read from
 * stored values: the ISO 8601 modify date, the avatar link, and the link built from the first
 * community.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using ElviRa.Retrieval;
using ElviRa.ServiceLocator;
using ElviRa.Utility;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Controllers;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.Models.CommunityOfPractice {
    [AssetType("Topic")]
    public class Topic : SmartViewModel {
        /// <summary>
        /// Holds ModifyDateUTC only after the setter has passed the value through AsUtc.
        /// </summary>
        private DateTime _modifyDateUTC;
        /// <summary>
        /// These three relation fields may hold null. Their getters return an empty sequence in
        /// that case, so callers such as Href can enumerate them without null checks.
        /// </summary>
        private IEnumerable<Community> _communities;
        private IEnumerable<Attachment> _attachments;
        private IEnumerable<Concept> _concepts;

        [Oid][JsonProperty("oidToken")]
        public string OidToken { get; set; }

        [AttributeDefinition("Name")]
        [JsonProperty("name")]
        public string Name { get; set; }

        [AttributeDefinition("CreatedBy")]
        [JsonProperty("createdBy")]
        public string CreatedBy { get; set; }

        [JsonProperty("createdByHref")]
        public string CreatedByHref { get; set; }

        [AttributeDefinition("CreatedBy.Name")]
        [JsonProperty("createdByName")]
        public string CreatedByName { get; set; }

        [AttributeDefinition("ModifyDateUTC")]
        public DateTime ModifyDateUTC {
            get { return _modifyDateUTC; }
            set { _modifyDateUTC = value.AsUtc(); }
        }

        [AttributeDefinition("ModifiedBy")]
        public string ModifiedBy { get; set; }

        [JsonProperty("modifiedByHref")]
        public string ModifiedByHref { get; set; }

        [AttributeDefinition("ModifiedBy.Name")]
        [JsonProperty("modifiedByName")]
        public string ModifiedByName { get; set; }

        [AttributeDefinition("ModifiedBy.Avatar")]
        public string ModifiedByAvatarOid { get; set; }

        [JsonProperty("modifiedByAvatarHref")]
        public string ModifiedByAvatarHref {
            // The avatar oid is passed on only when the Member.Avatar attribute is visible at
            // global ambit. Otherwise UrlHelper.Avatar receives null.
            get { return UrlHelper.Avatar(Helper.ToAttributeDefinition("Member.Avatar").IsVisible(Ambit.Global) ? ModifiedByAvatarOid : null); }
        }

        /// <summary>
        /// Derived from ModifyDateUTC on every read. ModifyDateUTC itself carries no JsonProperty
        /// name.
        /// </summary>
        [JsonProperty("modifyDate")]
        public string ModifyDate { get { return ModifyDateUTC.ToIso8601(); } }

        [AttributeDefinition("Description")]
        [JsonProperty("description")]
        public string Description { get; set; }

        [AttributeDefinition("Number")]
        [JsonProperty("number")]
        public string Number { get; set; }

        [AttributeDefinition("IsDeleted")]
        [JsonProperty("isDeleted")]
        public bool IsDeleted { get; set; }

        [Relation("Communities", typeof(Community))]
        [JsonProperty("communities")]
        public IEnumerable<Community> Communities {
            get { return _communities ?? Enumerable.Empty<Community>(); }
            set { _communities = value; }
        }

        [Relation("Attachments", typeof(Attachment))]
        [JsonProperty("attachments")]
        public IEnumerable<Attachment> Attachments {
            get { return _attachments ?? Enumerable.Empty<Attachment>(); }
            set { _attachments = value; }
        }

        [AttributeDefinition("MentionedInExpressions[AssetState!='Dead'].BelongsTo.ContainedExpressions[AssetState!='Dead'].@Count")]
        [JsonProperty("expressionCount")]
        public int ExpressionCount { get; set; }

        [AttributeDefinition("Attachments[AssetState!='Dead'].@Count")]
        [JsonProperty("attachmentCount")]
        public int AttachmentCount { get; set; }

        [Relation("Concepts", typeof(Concept))]
        [JsonProperty("concepts")]
        public IEnumerable<Concept> Concepts {
            get { return _concepts ?? Enumerable.Empty<Concept>(); }
            set { _concepts = value; }
        }

        /// <summary>
        /// Unlike the relation collections above, Rooms has no empty fallback, so it reads as null
        /// until it is set.
        /// </summary>
        [AttributeDefinition("Rooms")]
        [JsonProperty("rooms")]
        public IEnumerable<string> Rooms { get; set; }

        /// <summary>
        /// Passes the token as a route value under the anonymous property name OidToken. This
        /// property carries no JsonProperty name.
        /// </summary>
        public string AjaxHref { get { return UrlHelper.Action("ThreadedStream", "Conversation", new { OidToken }); } }

        [JsonProperty("href")]
        public string Href {
            get {
                // Only the first community counts. With no communities the link is null; with
                // several, the link uses whichever comes first in the sequence, together with this
                // topic's token.
                var community = Communities.FirstOrDefault();
                return community != null ? Locator.Resolve<IUrlResolver>().Conversations(new { communityOid = community.OidToken, topicOid = OidToken }) : null;
            }
        }
    }
}
