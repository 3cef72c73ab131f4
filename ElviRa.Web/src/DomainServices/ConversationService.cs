/*
 * Reads and changes conversations through two stores: named operations and saves on IDatabase, and
 * attribute queries built with IMappingBuilder. Adding a conversation or a threaded reply first
 * saves the candidate expression. It then sends an invitation to the members created during that
 * expression, so the invitation refers to content that is already stored.
 */
using System.Collections.Generic;
using System.Linq;
using ElviRa.Retrieval;
using ElviRa.Web.Models;
using ElviRa.Web.Models.Conversations;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.DomainServices
{
    public class ConversationService : IConversationService
    {
        private readonly IDatabase _database;
        private readonly IMappingBuilder _query;
        private readonly IInvitationService _invitationService;

        public ConversationService(IDatabase database, IMappingBuilder query, IInvitationService invitationService)
        {
            _database = database;
            _query = query;
            _invitationService = invitationService;
        }

        public void Join(string conversationOid)
        {
            // Join and Leave differ only in the operation name passed to Execute for the
            // conversation's oid.
            _database.Execute(conversationOid, "Join");
        }

        public void Leave(string conversationOid)
        {
            _database.Execute(conversationOid, "Leave");
        }

        public IEnumerable<Participant> GetParticipants(string conversationOid)
        {
            return _query.For<Participant>().Where("ParticipatesInConversations", conversationOid).Retrieve();
        }

        public T GetConversation<T>(string conversationOid) where T : new()
        {
            return _database.FindById<T>(conversationOid);
        }

        public T GetConversationByExpression<T>(string expressionOid) where T : new()
        {
            // The conversation is found as the one whose ContainedExpressions include the
            // expression; if none matches, FirstOrDefault returns the default of T.
            return _query.For<T>().Where("ContainedExpressions", expressionOid).Retrieve().FirstOrDefault();
        }

        public void AddThreadedReply(CandidateReplyExpression reply)
        {
            _database.Save(reply);
            InviteCreatedCollaborators(reply);
        }

        private void InviteCreatedCollaborators(CandidateExpression reply)
        {
            // Every invitation made here passes true as the second argument, and Send is called on
            // it at once.
            _invitationService.CreateInvitation(reply.MembersCreatedDuringExpression, true).Send();
        }

        public Expression GetExpression(string oidToken)
        {
            return _query.For<Expression>().Retrieve(oidToken);
        }

        public void AddConversation(CandidateExpression expression)
        {
            _database.Save(expression);
            InviteCreatedCollaborators(expression);
        }
    }
}
