/*
 * Gives read-only access to Conversation objects by delegating each lookup to the mapping builder
 * injected at construction; saving, deleting and creating throw NotSupportedException.
 */
using ElviRa.Retrieval;
using ElviRa.Web.Models.Conversations;
using Conversation = ElviRa.Web.Models.Conversations.Conversation;

namespace ElviRa.Web.Persistence
{
    /// <summary>
    /// Use to map Conversation objects from queried assets. 
    /// </summary>
    public class ConversationMapper : IMapper<Conversation>
    {
        public ConversationMapper(IMappingBuilder query)
        {
            _query = query;
        }

        private readonly IMappingBuilder _query;

        public Conversation FindById(string oidToken)
        {
            // Resolves the Conversation mapper from the builder on every call and retrieves by the
            // given token, with no caching in this class.
            return _query.For<Conversation>().Retrieve(oidToken);
        }

        public void Save(Conversation entity)
        {
            throw new System.NotSupportedException();
        }

        public void Delete(string oid)
        {
            throw new System.NotSupportedException();
        }

        public Conversation New(string oid)
        {
            throw new System.NotSupportedException();
        }
    }
}
