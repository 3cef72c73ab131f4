/*
 * Data shapes for a conversation as ExpressionRetriever.RetrieveConversation assembles it: the
 * expression being processed, every expression in its container as replies, and the container's
 * participants as subscribers.
 */
using System.Collections.Generic;

namespace ElviRa.Web.Eventing
{
    public class Conversation
    {
        public Expression CurrentExpression { get; set; }
        public IEnumerable<ExpressionReply> Expressions { get; set; }
        public IEnumerable<Member> Subscribers { get; set; }
    }

    public class ExpressionReply
    {
        public string Id { get; set; }
        public string AuthorId { get; set; }
        public string AuthorName { get; set; }
        public Avatar AuthorAvatar { get; set; }
        public string Content { get; set; }
        public IEnumerable<MentionedAsset> MentionedAssets { get; set; }
        public IEnumerable<ExpressionImage> Images { get; set; }
        /// <summary>
        /// Filled from the stored UTC AuthoredAt after ITimeProvider.ToLocal converts it.
        /// </summary>
        public System.DateTime AuthoredAtLocal { get; set; }
        /// <summary>
        /// Set when the expression's AssetState byte is 128 or higher; for example 200 gives true
        /// and 64 gives false.
        /// </summary>
        public bool IsRedacted { get; set; }
        public bool IsTopic { get; set; }
    }
}
