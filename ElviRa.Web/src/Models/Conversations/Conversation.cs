/*
 * Conversation DTO whose properties are bound through attribute paths and relation queries, such
 * as the count of non-deleted contained expressions and their latest authoring time. Collection
 * getters substitute an empty list or sequence when nothing was assigned, so ConversationViewModel
 * can enumerate them without null checks. LatestActivityAtUtc is normalized with AsUtc whenever it
 * is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Script.Serialization;
using ElviRa.Retrieval;
using ElviRa.Web.Persistence;
using ElviRa.Utility.Extensions;

namespace ElviRa.Web.Models.Conversations {
    [AssetType("Conversation")]
    public class Conversation : DTO {
        [AttributeDefinition("ExpressionSpace.Name")]
        public string ExpressionSpace { get; set; }

        private IList<BaseAssetMention> _assetsMentionedInConversation;
        /// <summary>
        /// The filter keeps mentions whose asset type is not Member and that are not dead, so
        /// member mentions never appear in this list.
        /// </summary>
        [Relation("ContainedExpressions.Mentions[AssetType!='Member'&IsDead='False']", typeof(BaseAssetMention))]
        public IList<BaseAssetMention> AssetsMentionedInConversation {
            // While unset, each read returns a new empty list, so items added to it are lost;
            // assign a list through the setter instead.
            get { return _assetsMentionedInConversation ?? new List<BaseAssetMention>(); }
            set { _assetsMentionedInConversation = value; }
        }

        private IList<Participant> _conversationParticipants;
        [Relation("Participants", typeof(Participant))]
        public IList<Participant> ConversationParticipants {
            get { return _conversationParticipants ?? new List<Participant>(); }
            set { _conversationParticipants = value; }
        }

        /// <summary>
        /// ConversationViewModel.TotalReplies subtracts one from this count.
        /// </summary>
        [AttributeDefinition("ContainedExpressions[AssetState!='Deleted'].@Count")]
        public int TotalConversationLength { get; set; }

        [AttributeDefinition("Room.Name")]
        public string Room { get; set; }

        private DateTime _latestActivityAtUtc;
        [AttributeDefinition("ContainedExpressions.AuthoredAt.@MaxDate"), ScriptIgnore]
        public DateTime LatestActivityAtUtc {
            get {
                return _latestActivityAtUtc;
            }
            set {
                // Every assignment goes through AsUtc, so the getter returns the converted value,
                // not the raw input.
                _latestActivityAtUtc = value.AsUtc();
            }
        }

        private IEnumerable<Expression> _topic;
        [Relation("Topic", typeof(Expression), ConsiderDeleted = true)]
        public IEnumerable<Expression> Topic {
            // ConversationViewModel uses only the first element of this sequence.
            get { return _topic ?? Enumerable.Empty<Expression>(); }
            set { _topic = value; }
        }

        private IEnumerable<Expression> _recentReply;
        [Relation("MostRecentReply", typeof(Expression), ConsiderDeleted = true)]
        public IEnumerable<Expression> RecentReply {
            get { return _recentReply ?? Enumerable.Empty<Expression>(); }
            set { _recentReply = value; }
        }

        [AttributeDefinition("Participants.IsSelf.@Or")]
        public bool IsJoined { get; set; }
    }
}
