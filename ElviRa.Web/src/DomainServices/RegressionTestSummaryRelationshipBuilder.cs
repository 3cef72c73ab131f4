/*
 * Builds the relations panel of a regression test's detail page from one RegressionTestCounts
 * record read by oid. It lists the test's regression suites, links and attachments, with
 * visibility judged in the test's own scope. Links and Attachments are marked ShowAlways.
 */
using ElviRa.Model;
using ElviRa.Web.Models;
using ElviRa.Web.Models.Details;
using ElviRa.Web.Persistence;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.DomainServices
{

    public class RegressionTestSummaryRelationshipBuilder
    {
        private readonly IDatabase _database;

        public RegressionTestSummaryRelationshipBuilder(IDatabase database)
        {
            _database = database;
        }

        public object Create(string oidToken)
        {
            // The record supplies both the counts and the Scope for the ambit, so it is read
            // before anything else. The suite count comes from its singular RegressionSuiteCount
            // property.
            var artifactCounts = RegressionTestRelationCounts(oidToken);
            ScopeAmbit ambit = new ScopeAmbit(artifactCounts.Scope);
            // Each relation names the grid profile that the page loads to list its items.
            return new RegressionTestRelationsViewModel
            {
                RegressionSuites = new RelationViewModel
                {
                    Name = "RegressionSuites",
                    Label = "Plural'RegressionSuite",
                    GridProfilePath = "/Widgets/MVRs/RegressionTestMVR/RegressionTestRegressionSuites",
                    IsVisible = Helper.ToAttributeDefinition("RegressionTest.RegressionSuites").IsVisible(ambit),
                    Count = artifactCounts.RegressionSuiteCount,
                },
                Links = new RelationViewModel
                {
                    Name = "Links",
                    Label = "Title'Links",
                    GridProfilePath = "/Widgets/Lists/Details/LinksList/Grids/BaseAssetLinks/Gadget",
                    IsVisible = Helper.ToAttributeDefinition("Story.Links").IsVisible(ambit),
                    Count = artifactCounts.LinksCount,
                    ShowAlways = true,
                },
                Attachments = new RelationViewModel
                {
                    Name = "Attachments",
                    Label = "Title'Attachments",
                    GridProfilePath = "/Widgets/Lists/Details/AttachmentsList/Grids/BaseAssetAttachments/Gadget",
                    IsVisible = Helper.ToAttributeDefinition("Story.Attachments").IsVisible(ambit),
                    Count = artifactCounts.AttachmentsCount,
                    ShowAlways = true,
                }
            };
        }

        /// <summary>
        /// Public, so the counts record can be read alone. Fetched with FindByIdIncludingDeleted,
        /// keyed by the oid token.
        /// </summary>
        public RegressionTestCounts RegressionTestRelationCounts(string oidToken)
        {
            return _database.FindByIdIncludingDeleted<RegressionTestCounts>(oidToken);
        }
    }
}
