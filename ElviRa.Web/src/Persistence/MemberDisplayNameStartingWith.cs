/*
 * Named query for active members whose Name starts with the given text, matched as a trailing
 * wildcard pattern.
 */
using System.Collections.Generic;
using System.Linq;
using ElviRa.Meta;
using ElviRa.Retrieval;
using ElviRa.Web.Models;

namespace ElviRa.Web.Persistence {
    public class MemberDisplayNameStartingWith : NamedQuery<ForumAdminMember> {
        private readonly string _startsWith;

	    public MemberDisplayNameStartingWith(string startsWith) {
	        _startsWith = startsWith;
	    }

	    /// <summary>
	    /// A prefix of "Jo" searches for "Jo*", and the Inactive false filter leaves out inactive
	    /// members.
	    /// </summary>
	    public override IList<ForumAdminMember> Execute(IMappingBuilder mappingBuilder) {
            var result = mappingBuilder
                .For<ForumAdminMember>()
                .Find(new[] { "Name" }, (_startsWith + "*"))
                .Where("Inactive", false)
                .Retrieve();

	        return result;
	    }
	}
}
