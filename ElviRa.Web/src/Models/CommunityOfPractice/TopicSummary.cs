/*
 * Maps Topic assets for community topic lists. AttributeDefinition names the attribute paths to
 * load, while opt-in JSON serialization sends only members that carry JsonProperty. ModifyDateUTC,
 * ModifiedBy and ModifiedByAvatarOid are therefore loaded but never serialized. The client
 * receives the derived ModifyDate and ModifiedByAvatarHref instead.
 */
using System;
using Newtonsoft.Json;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Controllers;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.Models.CommunityOfPractice {
    using Retrieval;

    [AssetType("Topic")]
    [JsonObject(MemberSerialization.OptIn)]
    public class TopicSummary : SmartViewModel {
        private DateTime _modifyDateUTC;

        [Oid]
        [JsonProperty("oidToken")]
        public string OidToken { get; set; }

        [AttributeDefinition("Name")]
        [JsonProperty("name")]
        public string Name { get; set; }

        [AttributeDefinition("ModifyDateUTC")]
        public DateTime ModifyDateUTC {
            get => _modifyDateUTC;
            // Every assigned value is normalized to UTC so that ModifyDate formats a consistent
            // instant.
            set => _modifyDateUTC = value.AsUtc();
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

        /// <summary>
        /// The avatar oid is used only when Member.Avatar is visible globally; otherwise null is
        /// passed to UrlHelper.Avatar.
        /// </summary>
        [JsonProperty("modifiedByAvatarHref")]
        public string ModifiedByAvatarHref => UrlHelper.Avatar(
            Helper.ToAttributeDefinition("Member.Avatar").IsVisible(Ambit.Global) ? ModifiedByAvatarOid : null);

        [JsonProperty("modifyDate")]
        public string ModifyDate => ModifyDateUTC.ToIso8601();

        [AttributeDefinition("Description")]
        [JsonProperty("description")]
        public string Description { get; set; }
        
        /// <summary>
        /// Follows non-dead expressions that mention the topic to the items they belong to, then
        /// counts those items' non-dead expressions.
        /// </summary>
        [AttributeDefinition("MentionedInExpressions[AssetState!='Dead'].BelongsTo.ContainedExpressions[AssetState!='Dead'].@Count")]
        [JsonProperty("expressionCount")]
        public int ExpressionCount { get; set; }

        /// <summary>
        /// Only attachments whose state is not Dead are counted.
        /// </summary>
        [AttributeDefinition("Attachments[AssetState!='Dead'].@Count")]
        [JsonProperty("attachmentCount")]
        public int AttachmentCount { get; set; }
    }
}
