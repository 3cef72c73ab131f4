/*
 * Serves pages of conversation-stream items plus lookups of single expressions, conversations and
 * reply threads. Stream queries are built by QueryMap, which applies paging, keeps deleted but not
 * dead items, and optionally asks for a total count before the request adds its own filters.
 * Stream returns a plain list and PagedStream returns a paged result from the same query.
 */
namespace ElviRa.Web.DomainServices
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using ElviRa.Retrieval;
    using ElviRa.Web.Models;
    using ElviRa.Web.Models.Conversations;
    using ElviRa.Web.Persistence;
    using ElviRa.Web.Util;

    public class StreamService : IStreamService
    {
        private readonly IMappingBuilder _query;
        private readonly IDatabase _database;
        /// <summary>
        /// Page size used when the request gives no count.
        /// </summary>
        private const int _defaultTakeSize = 20;
        /// <summary>
        /// Upper bound on any requested page size.
        /// </summary>
        private const int _maxTakeSize = 250;

        public StreamService(IMappingBuilder query, IDatabase database)
        {
            _query = query;
            _database = database;
        }

        public IList<T> Stream<T>(IStreamRequest<T> request) where T : new()
        {
            var map = QueryMap(request);
            return map.Retrieve();
        }

        public PagedResult<T> PagedStream<T>(IStreamRequest<T> request) where T : new()
        {
            var map = QueryMap(request);
            return map.RetrievePagedResult();
        }

        public BaseAssetMention GetAsset(string oid)
        {
            // Deleted assets are included so that mentions of removed items can still be resolved.
            var map = _query.For<BaseAssetMention>()
                .ConsiderDeleted();

            return map.Retrieve(oid);
        }

        public Conversation GetConversationByExpression(string expressionOid)
        {
            // Two lookups: the expression gives the conversation oid, which is then loaded.
            var expression = _database.FindById<Expression>(expressionOid);
            return _database.FindById<Conversation>(expression.Conversation);
        }

        public bool IsReplyAllowed(string expressionOid)
        {
            // Deleted expressions are loaded too, so the state can be compared. Replies are
            // allowed only when the state is ordered before Deleted.
            var expression = _database.FindByIdIncludingDeleted<Expression>(expressionOid);
            return expression.AssetState < AssetState.Deleted;
        }

        public IList<Expression> Thread(string conversationOid)
        {
            // Only expressions with an InReplyTo, that is replies, are returned, oldest first by
            // AuthoredAt; deleted replies remain but dead ones are dropped.
            return _query.For<Expression>()
                .Where(x => x.Conversation, conversationOid)
                .WhereExists("InReplyTo")
                .ConsiderDeleted()
                .WhereNotDead()
                .OrderBy("AuthoredAt", Order.Ascending)
                .Retrieve();
        }

        private IMapping<TConversation> QueryMap<TConversation>(IStreamRequest<TConversation> request) where TConversation : new()
        {
            var map = _query.For<TConversation>()
                .Paging(request.start ?? 0, Math.Min(request.count ?? _defaultTakeSize, _maxTakeSize))
                .ConsiderDeleted()
                .WhereNotDead()
                .If(request.needTotal).IncludeTotalCount();
            // The request modifies the map after the base filters, so its own filters and ordering
            // are added to them.
            request.Modify(map);
            return map;
        }
    }
}
