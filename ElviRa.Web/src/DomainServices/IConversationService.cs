/*
 * Conversation operations keyed by oid token strings: join, leave, list participants, fetch
 * conversations or expressions, and add replies or new conversations.
 */
using System.Collections.Generic;
using ElviRa.Web.Models;
using ElviRa.Web.Models.Conversations;

namespace ElviRa.Web.DomainServices {
	public interface IConversationService {
		void Join(string conversationOid);

		void Leave(string conversationOid);

		IEnumerable<Participant> GetParticipants(string conversationOid);

		/// <summary>
		/// T needs a public parameterless constructor, and the caller chooses the result type.
		/// </summary>
		T GetConversation<T>(string conversationOid) where T : new();

		T GetConversationByExpression<T>(string expressionOid) where T : new();

		void AddThreadedReply(CandidateReplyExpression reply);

        Expression GetExpression(string oidToken);

        void AddConversation(CandidateExpression expression);
    }
}
