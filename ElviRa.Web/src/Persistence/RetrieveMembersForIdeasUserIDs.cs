/*
 * Named query that returns the ForumAdminMember records filtered on IdeasUserCache.IdeasUserID by
 * the supplied ID sequence. That non-generic sequence is passed to Where unchanged.
 */
using System.Collections;
using System.Collections.Generic;
using ElviRa.Retrieval;
using ElviRa.Web.Models;

namespace ElviRa.Web.Persistence
{
    public class RetrieveMembersForIdeasUserIDs : NamedQuery<ForumAdminMember>
    {
        private IEnumerable _userIDs;

        public RetrieveMembersForIdeasUserIDs(IEnumerable userIDs)
        {
            _userIDs = userIDs;
        }

        public override IList<ForumAdminMember> Execute(IMappingBuilder mappingBuilder)
        {
            return mappingBuilder.For<ForumAdminMember>().Where("IdeasUserCache.IdeasUserID", _userIDs).Retrieve();
        }
    }
}
