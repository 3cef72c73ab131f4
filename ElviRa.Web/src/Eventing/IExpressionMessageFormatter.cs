/*
 * Builds email messages from a conversation for four recipient groups: mentioned members,
 * participants, asset owners and watchers.
 */
namespace ElviRa.Web.Eventing 
{
	public interface IExpressionMessageFormatter {
		EmailMessage CreateMentionedMemberMessage(Conversation conversation);

		EmailMessage CreateConversationParticipantMessage(Conversation conversation);

		EmailMessage CreateAssetOwnerMessage(Conversation conversation);

		EmailMessage CreateAssetWatcherMessage(Conversation conversation);
	}
}
