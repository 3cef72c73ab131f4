/*
 * Two named queries that list issues which could be attached as blocking to a blocked item. Both
 * keep issues that are not closed and whose scope is active, drop issues already linked to the
 * item, and sort by name. The first limits results to the given scopes, while the second applies a
 * fuzzy text search instead.
 */
using System.Collections.Generic;
using ElviRa.Meta;
using ElviRa.Retrieval;
using ElviRa.Web.Models;

namespace ElviRa.Web.Persistence.BlockingIssues
{
    public class AssignableBlockingIssue : NamedQuery<Issue>
    {
        private readonly BlockedItem _blockedItem;
        private readonly IEnumerable<Oid> _scopeContext;

        public AssignableBlockingIssue(BlockedItem blockedItem, IEnumerable<Oid> scopeContext)
        {
            _blockedItem = blockedItem;
            _scopeContext = scopeContext;
        }

        public override IList<Issue> Execute(IMappingBuilder mappingBuilder)
        {
            // WhereNot removes issues whose value for the item's blocked attribute definition
            // matches the item's oid token, so issues already linked are not offered again.
            return mappingBuilder.For<Issue>().WhereNotClosed().Where("Scope.Inactive", false).WithinScopes(_scopeContext).WhereNot(_blockedItem.BlockedAttributeDefinition, _blockedItem.OidToken).OrderBy("Name").Retrieve();
        }
    }

    public class FilteredAssignableBlockingIssues : NamedQuery<Issue>
    {
        private readonly BlockedItem _blockedItem;
        private readonly string _query;

        public FilteredAssignableBlockingIssues(BlockedItem blockedItem, string query)
        {
            _blockedItem = blockedItem;
            _query = query;
        }



        public override IList<Issue> Execute(IMappingBuilder mappingBuilder)
        {
            // No scope restriction is applied here. The query string feeds FuzzyFind in its place.
            return
                mappingBuilder.For<Issue>().WhereNotClosed().Where("Scope.Inactive", false).WhereNot(
                    _blockedItem.BlockedAttributeDefinition, _blockedItem.OidToken).FuzzyFind(_query).OrderBy(
                        "Name").Retrieve();
        }
    }
}
