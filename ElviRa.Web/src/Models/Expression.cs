/*
 * Holds an expression as it is read back: author details, owning conversation, reply target,
 * state, and three related lists (non-member mentions, member mentions and images). Setters
 * normalise their input: times go through AsUtc, and a reply target of "NULL" becomes empty. The
 * list getters never return null. IsRedacted and IsDeleted are derived from the asset state.
 */
using System;
using System.Collections.Generic;
using ElviRa.Retrieval;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Models.Conversations;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Models
{
    [AssetType("Expression")]
    public class Expression : DTO
    {
        private DateTime _authoredAtUtc;
        private string _inReplyTo;
        private IList<BaseAssetMention> _workitems;
        private IList<MemberMention> _mentions;
        private IList<ExpressionImage> _expressionImages;

        [AttributeDefinition("Content")]
        public string Content { get; set; }

        [AttributeDefinition("AuthoredAt")]
        public DateTime AuthoredAtUtc
        {
            get { return _authoredAtUtc; }
            // Every assigned value passes through AsUtc, so the stored field may differ from the
            // raw value given.
            set { _authoredAtUtc = value.AsUtc(); }
        }

        [AttributeDefinition("Author")]
        public string AuthorOidToken { get; set; }

        [AttributeDefinition("Author.Name")]
        public string AuthorName { get; set; }

        [AttributeDefinition("Author.Avatar")]
        public string AuthorAvatarOidToken { get; set; }

        [AttributeDefinition("Author.IsInactive")]
        public bool AuthorIsInactive { get; set; }

        [AttributeDefinition("Author.IsCollaborator")]
        public bool AuthorIsCollaborator { get; set; }

        [AttributeDefinition("Author.IsDeleted")]
        public bool AuthorIsDeleted { get; set; }

        [AttributeDefinition("BelongsTo")]
        public string Conversation { get; set; }

        [AttributeDefinition("InReplyTo")]
        public string InReplyTo
        {
            get { return _inReplyTo; } 
            // Only the literal string "NULL" is turned into an empty string. Any other value,
            // including null, is stored as given.
            set { _inReplyTo = value == "NULL" ? "" : value; }
        }

        /// <summary>
        /// Filled from the Mentions relation, with Member assets and dead assets excluded by the
        /// filter expression.
        /// </summary>
        [Relation("Mentions[AssetType!='Member'&IsDead='False']", typeof(BaseAssetMention))]
        public IList<BaseAssetMention> Workitems
        {
            // When nothing was assigned, each read returns a new empty list. Items added to it are
            // not kept, so assign a list through the setter instead.
            get { return _workitems ?? new List<BaseAssetMention>(); }
            set { _workitems = value; }
        }

        [Relation("Mentions:Member", typeof(MemberMention))]
        public IList<MemberMention> Mentions
        {
            get { return _mentions ?? new List<MemberMention>();  }
            set { _mentions = value; }
        }

        [Relation("ExpressionImages", typeof(ExpressionImage))]
        public IList<ExpressionImage> ExpressionImages
        {
            get { return _expressionImages ?? new List<ExpressionImage>(); }
            set { _expressionImages = value; }
        }

        [AttributeDefinition("IsDeletable")]
        public bool IsDeletable { get; set; }

        [AttributeDefinition("AssetState")]
        public AssetState AssetState { get; set; }

        // Helpers
        public bool IsRedacted => AssetState == AssetState.Closed;

        /// <summary>
        /// Closed is reported as redacted and Deleted as deleted, so one expression is never both.
        /// </summary>
        public bool IsDeleted => AssetState == AssetState.Deleted;
    }
}
