/*
 * Builds the test-sets relation of an environment summary. Its count, and the scope that decides
 * whether the relation is visible, both come from one EnvironmentCounts row loaded by oid token.
 */
using ElviRa.Web.Models;
using ElviRa.Web.Models.Details;
using ElviRa.Web.Persistence;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.DomainServices
{
    public class EnvironmentSummaryRelationshipBuilder
    {
        private readonly IDatabase _database;
        public EnvironmentSummaryRelationshipBuilder(IDatabase database)
        {
            _database = database;
        }
        public object Create(string oidToken)
        {
            var counts = EnvironmentRelationCounts(oidToken);
            // The ambit is the environment's own scope, taken from the counts row, so the same
            // attribute can be shown in one project and hidden in another.
            var ambit = new ScopeAmbit(counts.Scope);
            return new EnvironmentRelationsViewModel
            {
                TestSets = new RelationViewModel
                {
                    Name = "TestSets",
                    Label = "Plural'TestSet",
                    GridProfilePath = "/Widgets/MVRs/EnvironmentMVR/EnvironmentTestSets",
                    IsVisible = "Environment.TestSets".ToAttributeDefinition().IsVisible(ambit),
                    Count = counts.TestSetsCount,
                }
            };
        }

        public EnvironmentCounts EnvironmentRelationCounts(string oidToken)
        {
            // Rows of deleted environments are also returned.
            return _database.FindByIdIncludingDeleted<EnvironmentCounts>(oidToken);
        }

    }
}
