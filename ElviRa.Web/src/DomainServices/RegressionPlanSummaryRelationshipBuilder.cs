/*
 * Builds the relations panel of a regression plan's detail page from one RegressionPlanCounts
 * record read by oid. Each of the four relations carries a label key, the grid widget profile that
 * lists it, a count, and a visibility flag judged within the plan's own scope. Links and
 * Attachments are set to ShowAlways.
 */
using ElviRa.Model;
using ElviRa.Web.Models;
using ElviRa.Web.Models.Details;
using ElviRa.Web.Persistence;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.DomainServices
{

    public class RegressionPlanSummaryRelationshipBuilder
    {
        private readonly IDatabase _database;

        public RegressionPlanSummaryRelationshipBuilder(IDatabase database)
        {
            _database = database;
        }

        public RegressionPlanRelationsViewModel Create(string oidToken)
        {
            // The counts record is read first because it also supplies the Scope for the ambit.
            // Every visibility check below depends on that scope.
            var artifactCounts = RegressionPlanRelationCounts(oidToken);
            // Ties attribute visibility to the plan's scope, unlike the member panel's global
            // ambit.
            ScopeAmbit ambit = new ScopeAmbit(artifactCounts.Scope);
            // TestSets is checked for visibility on the two-step path
            // RegressionPlan.RegressionSuites.TestSets, and its grid profile names both levels.
            // Its count still comes from the record's own TestSetsCount property.
            return new RegressionPlanRelationsViewModel
            {
                RegressionSuites = new RelationViewModel
                {
                    Name = "RegressionSuites",
                    Label = "Plural'RegressionSuite",
                    GridProfilePath = "/Widgets/MVRs/RegressionPlanMVR/RegressionPlanRegressionSuites",
                    IsVisible = Helper.ToAttributeDefinition("RegressionPlan.RegressionSuites").IsVisible(ambit),
                    Count = artifactCounts.RegressionSuitesCount,
                },
                TestSets = new RelationViewModel
                {
                    Name = "TestSets",
                    Label = "Plural'TestSet",
                    GridProfilePath = "/Widgets/MVRs/RegressionPlanMVR/RegressionPlanRegressionSuitesTestSets",
                    IsVisible = Helper.ToAttributeDefinition("RegressionPlan.RegressionSuites.TestSets").IsVisible(ambit),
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
                },
            };
        }

        /// <summary>
        /// Public, so the counts can be read without building the panel. Fetched with
        /// FindByIdIncludingDeleted, keyed by the oid token.
        /// </summary>
        public RegressionPlanCounts RegressionPlanRelationCounts(string oidToken)
        {
            return _database.FindByIdIncludingDeleted<RegressionPlanCounts>(oidToken);
        }
    }
}
