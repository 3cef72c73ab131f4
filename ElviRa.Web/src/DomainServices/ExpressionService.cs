/*
 * Removes expressions by oid through the database, and reads back either an expression or a
 * conversation by oid token through the mapping builder with deleted records included in the
 * lookup. RemoveExpression and RemoveTopicExpression make the same delete call.
 */
using ElviRa.Retrieval;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Models;
using ElviRa.Web.Models.Conversations;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.DomainServices {
    public class ExpressionService : IExpressionService {
        private readonly IDatabase _database;
        private readonly IMappingBuilder _query;

        public ExpressionService(IDatabase database, IMappingBuilder query) {
            _database = database;
            _query = query;
        }

        public void RemoveExpression(string expressionOid) {
            _database.Delete(expressionOid);
        }

        /// <summary>
        /// Including deleted records is what lets this return an expression after RemoveExpression
        /// has deleted it.
        /// </summary>
        public Expression GetDeletedExpression(string oidToken) {
            return _query.For<Expression>().ConsiderDeleted().Retrieve(oidToken);
        }

        public void RemoveTopicExpression(string expressionOid) {
            _database.Delete(expressionOid);
        }

        public Conversation GetConversationForDeletedTopicExpression(string conversationOidToken) {
            return _query.For<Conversation>().ConsiderDeleted().Retrieve(conversationOidToken);
        }
    }
}
