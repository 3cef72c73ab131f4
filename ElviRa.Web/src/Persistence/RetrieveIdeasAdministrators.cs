/*
 * Named query that returns every ForumAdminMember whose cached ideas role equals the text Ideas
 * Administrator, with no ordering.
 */
using System.Collections.Generic;
using ElviRa.Retrieval;
using ElviRa.Web.Models;

namespace ElviRa.Web.Persistence
{
    public class RetrieveIdeasAdministrators : NamedQuery<ForumAdminMember>
    {
        public override IList<ForumAdminMember> Execute(IMappingBuilder mappingBuilder)
        {
            return mappingBuilder.For<ForumAdminMember>().Where("IdeasUserCache.IdeasRole", "Ideas Administrator").Retrieve();
        }
    }
}
