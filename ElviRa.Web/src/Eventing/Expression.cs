/*
 * Plain types that describe one expression as ExpressionRetriever.Retrieve builds it. These cover
 * its author, content and images, the assets it mentions, and the sets of members that may need to
 * hear about it. Each Member set comes from a separate query, so one person can appear in several
 * sets. Ids are the momentless tokens of the Oids.
 */
using System.Collections.Generic;

namespace ElviRa.Web.Eventing
{
    public class Member
    {
        public string Id { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// May be null, because HydrateMember maps a missing Email value to null.
        /// </summary>
        public string Email { get; set; }
    }

    public class Avatar
    {
        /// <summary>
        /// The raw Blob data stream of the author's avatar, paired with the stored content type.
        /// </summary>
        public System.IO.Stream Content;
        public string ContentType;
    }

    public class MentionedAsset
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Number { get; set; }
        /// <summary>
        /// The token of the mentioned asset's type, which is also the key its mentions are sorted
        /// by.
        /// </summary>
        public string AssetType { get; set; }
    }

    public class ExpressionImage
    {
        public string Id { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// One expression with everyone to notify about it, as filled by ExpressionRetriever.Retrieve.
    /// </summary>
    public class Expression
    {
        public string Id { get; set; }
        public string AuthorId { get; set; }
        public string AuthorName { get; set; }
        public Avatar AuthorAvatar { get; set; }
        public string Content { get; set; }
        public IEnumerable<ExpressionImage> Images { get; set; }
        /// <summary>
        /// True when the stored Prior Oid is null; the missing-asset fallback in
        /// RetrieveConversation sets it to false.
        /// </summary>
        public bool IsNewlyCreated { get; set; }
        public IEnumerable<MentionedAsset> MentionedAssets { get; set; }
        /// <summary>
        /// Built from the members returned by the Mentions#:Member subquery, so only members that
        /// pass the email-recipient filter are included.
        /// </summary>
        public IEnumerable<Member> MentionedMembers { get; set; }
        /// <summary>
        /// Members subscribed to the change event of a mentioned asset with an ID filter term that
        /// matches it.
        /// </summary>
        public IEnumerable<Member> MentionedAssetWatchers { get; set; }
        public IEnumerable<Member> MentionedAssetOwnersAndCustomers { get; set; }
        public IEnumerable<Member> ConversationParticipants { get; set; }
    }
}
