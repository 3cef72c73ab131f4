/*
 * Turns a Conversation DTO into the fields a conversation list item shows: topic, latest reply,
 * participants, mentioned assets, reply count, and join, leave and thread links. The constructor
 * picks the first topic expression and builds deferred queries for mentioned assets and for
 * participants other than the topic's author. Those queries run again each time their properties
 * are enumerated. The topic is rendered through the injected ExpressionViewModelFactory on every
 * read of Topic.
 */
using System.Collections.Generic;
using System.Linq;
using ElviRa.Web.Controllers;
using ElviRa.Utility.Extensions;

namespace ElviRa.Web.Models.Conversations {
    public class ConversationViewModel : SmartViewModel {
        private readonly Conversation _conversation;
        private readonly IEnumerable<ParticipantViewModel> _otherConversationParticipants;
        private readonly IEnumerable<MentionedAssetViewModel> _assetsMentionedInConversation;
        private readonly Expression _topic;
        private readonly ExpressionViewModelFactory _expressionViewModelFactory;

        public ConversationViewModel(Conversation conversation, ExpressionViewModelFactory expressionViewModelFactory) {
            _conversation = conversation;
            _expressionViewModelFactory = expressionViewModelFactory;
            // First expression of the Topic relation, or null when that relation is empty.
            _topic = _conversation.Topic.FirstOrDefault();
            _assetsMentionedInConversation = _conversation.AssetsMentionedInConversation.Select(w => new MentionedAssetViewModel(w));
            // Drops the topic's author, and drops inactive members unless they are collaborators.
            // Example: an inactive collaborator stays, while an inactive non-collaborator is
            // removed. The lambda reads _topic.AuthorOidToken only when enumerated, so a
            // conversation without a topic throws at enumeration, not here.
            _otherConversationParticipants = _conversation.ConversationParticipants.Where(p => p.OidToken != _topic.AuthorOidToken && (!p.IsInactive || p.IsCollaborator)).Select(p => new ParticipantViewModel(p));
        }

        public IEnumerable<MentionedAssetViewModel> AssetsMentionedInConversation {
            get { return _assetsMentionedInConversation; }
        }

        public bool IsJoined {
            get { return _conversation.IsJoined; }
        }

        public string JoinConversationLink {
            get {
                return UrlHelper.Action("Join", "Conversation",
                    new { id = _conversation.OidToken });
            }
        }

        public string LeaveConversationLink {
            get {
                return UrlHelper.Action("Leave", "Conversation",
                    new { id = _conversation.OidToken });
            }
        }

        public IEnumerable<ParticipantViewModel> OtherConversationParticipants {
            get { return _otherConversationParticipants; }
        }

        public int TotalReplies {
            // Example: 4 non-deleted expressions give 3 replies; a count of zero would give -1.
            get { return _conversation.TotalConversationLength - 1; }
        }

        public string LatestActivityAtUtc {
            get { return _conversation.LatestActivityAtUtc.ToIso8601(); }
        }

        public string RepliesUrl {
            get {
                return UrlHelper.Action("Thread", "Conversation", new { id = _conversation.OidToken });
            }
        }

        public ExpressionViewModel Topic {
            // Builds a new ExpressionViewModel from the stored topic on each read.
            get { return _expressionViewModelFactory.ConstructViewModelWith(_topic); }
        }

        public ConversationReplyViewModel MostRecentReply {
            get {
                var expression = _conversation.RecentReply.FirstOrDefault();
                // Null when the conversation has no recent reply; otherwise a new wrapper per
                // read.
                return expression == null ? null : new ConversationReplyViewModel(expression);
            }
        }

        public string ExpressionSpaceName {
            get { return _conversation.ExpressionSpace.NullIf(string.Empty); }
        }

        public string Room {
            get { return _conversation.Room.NullIf(string.Empty); }
        }
    }
}
