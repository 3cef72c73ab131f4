/*
 * Field-based email payload types that carry a conversation in a form ready for templating. The
 * author, content and links of the current expression go in ExpressionMessageDTO, and each earlier
 * reply goes in ExpressionReplyDTO. Mentioned assets and images are reduced to display names and
 * permalink URLs.
 */
using System.Collections.Generic;

namespace ElviRa.Web.Eventing
{
    public class ConversationEmailDTO
    {
        /// <summary>
        /// Differs from Conversation.CurrentExpression: this holds the rendered message fields, not
        /// the retrieved Expression.
        /// </summary>
        public ExpressionMessageDTO CurrentExpression { get; set; }
        public IEnumerable<Member> Subscribers { get; set; }
        public IEnumerable<ExpressionReplyDTO> Expressions { get; set; }
    }

    public class ExpressionMessageDTO
    {
        public EmailAddress AgentEmail;
        public string AuthorName;
        public Avatar AuthorAvatar;
        public string AuthorAvatarContentId;
        public string ExpressionContent;
        public string ConversationUrl;
        public string ReplyUrl;
        public string UnsubscribeUrl;
        public IEnumerable<AssetMention> MentionedAssets;
        public IEnumerable<ImageLink> Images;
    }

    public class ExpressionReplyDTO
    {
        public string Id;
        public string AuthorName;
        public Avatar AuthorAvatar;
        public string AuthorAvatarContentId;
        public string ExpressionContent;
        /// <summary>
        /// A string here, unlike the DateTime in ExpressionReply, so the text is already formatted
        /// for display.
        /// </summary>
        public string AuthoredAtLocal;
        public bool IsTopic;
        public bool IsRedacted;
        public IEnumerable<AssetMention> MentionedAssets;
        public IEnumerable<ImageLink> Images;
    }

    public class AssetMention
    {
        public string Number;
        public string Name;
        public string PermalinkUrl;
    }

    public class ImageLink
    {
        public string Name;
        public string PermalinkUrl;
    }
}
