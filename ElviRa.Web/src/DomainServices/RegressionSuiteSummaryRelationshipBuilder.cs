/*
 * Builds the relations panel of a regression suite's detail page from one RegressionSuiteCounts
 * record read by oid. It covers regression tests, test sets, links and attachments. Each has a
 * label key, a grid profile, a count, and a visibility flag judged in the suite's own scope. Links
 * and Attachments are marked ShowAlways.
 */
using ElviRa.Model;
using ElviRa.Web.Models;
using ElviRa.Web.Models.Details;
using ElviRa.Web.Persistence;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.DomainServices
{

    public class RegressionSuiteSummaryRelationshipBuilder
    {
        private readonly IDatabase _database;

        public RegressionSuiteSummaryRelationshipBuilder(IDatabase database)
        {
            _database = database;
        }

        /// <summary>
        /// Returns object rather than the concrete RegressionSuiteRelationsViewModel, matching the
        /// object-typed Relations override that calls it.
        /// </summary>
        public object Create(string oidToken)
        {
            // Read before the model is built, because the record's Scope forms the ambit that
            // every visibility check uses.
            var artifactCounts = RegressionSuiteRelationCounts(oidToken);
            ScopeAmbit ambit = new ScopeAmbit(artifactCounts.Scope);
            // Unlike the plan panel, TestSets here is checked on the suite's direct
            // RegressionSuite.TestSets attribute and listed by the suite's own grid profile.
            return new RegressionSuiteRelationsViewModel
            {
                RegressionTests = new RelationViewModel
                {
                    Name = "RegressionTests",
                    Label = "Plural'RegressionTest",
                    GridProfilePath = "/Widgets/MVRs/RegressionSuiteMVR/RegressionSuiteRegressionTests",
                    IsVisible = Helper.ToAttributeDefinition("RegressionSuite.RegressionTests").IsVisible(ambit),
                    Count = artifactCounts.RegressionTestsCount,
                },
                TestSets = new RelationViewModel
                {
                    Name = "TestSets",
                    Label = "Plural'TestSet",
                    GridProfilePath = "/Widgets/MVRs/RegressionSuiteMVR/RegressionSuiteTestSets",
                    IsVisible = Helper.ToAttributeDefinition("RegressionSuite.TestSets").IsVisible(ambit),
                    Count = artifactCounts.TestSetsCount,
                },
                Links = new RelationViewModel
                {
                    Name = "Links",
                    Label = "Title'Links",
                    GridProfilePath = "/Widgets/Lists/Details/LinksList/Grids/BaseAssetLinks/Gadget",
                    IsVisible = Helper.ToAttributeDefinition("RegressionPlan.Links").IsVisible(ambit),
                    Count = artifactCounts.LinksCount,
                    ShowAlways = true,
                },
                Attachments = new RelationViewModel
                {
                    Name = "Attachments",
                    Label = "Title'Attachments",
                    GridProfilePath = "/Widgets/Lists/Details/AttachmentsList/Grids/BaseAssetAttachments/Gadget",
                    IsVisible = Helper.ToAttributeDefinition("RegressionPlan.Attachments").IsVisible(ambit),
                    Count = artifactCounts.AttachmentsCount,
                    ShowAlways = true,
                }
            };
        }

        /// <summary>
        /// Public, so the counts can be read alone. Fetched with FindByIdIncludingDeleted, keyed by
        /// the oid token.
        /// </summary>
        public RegressionSuiteCounts RegressionSuiteRelationCounts(string oidToken)
        {
            return _database.FindByIdIncludingDeleted<RegressionSuiteCounts>(oidToken);
        }
    }
}
