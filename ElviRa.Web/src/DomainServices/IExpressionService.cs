/*
 * Removes expressions or topic expressions by oid. It also reads back a deleted expression, or the
 * conversation of a deleted topic expression.
 */
using ElviRa.Web.Models;
using ElviRa.Web.Models.Conversations;

namespace ElviRa.Web.DomainServices {
	public interface IExpressionService {
		void RemoveExpression(string expressionOid);
        Expression GetDeletedExpression( string oidToken );

        void RemoveTopicExpression(string expressionOid);

        Conversation GetConversationForDeletedTopicExpression(string conversationOidToken);
	}
}
