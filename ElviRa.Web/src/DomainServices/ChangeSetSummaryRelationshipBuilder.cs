/*
 * Builds the four relation entries of a change set summary: primary workitems, build runs, links
 * and attachments. Each entry gets a label key, a grid profile path, a count and a visibility
 * flag. All four counts come from one ChangeSetCounts row loaded by oid token. Visibility is
 * checked for each attribute definition in the global ambit.
 */
using ElviRa.Meta;
using ElviRa.Retrieval;
using ElviRa.Web.Models;
using ElviRa.Web.Models.Details;
using ElviRa.Web.Persistence;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.DomainServices
{
    public class ChangeSetSummaryRelationshipBuilder
    {
        private readonly IDatabase _database;

        public ChangeSetSummaryRelationshipBuilder(IDatabase database)
        {
            _database = database;
        }

        public ChangeSetRelationsViewModel Create(string oidToken)
        {
            // Because the row is found by id including deleted rows, a deleted change set still
            // yields its counts.
            var counts = ChangeSetRelationCounts(oidToken);
            // Visibility is judged globally here, not per scope as in the environment summary.
            var ambit = Ambit.Global;
            return new ChangeSetRelationsViewModel
            {
                PrimaryWorkItems = new RelationViewModel
                {
                    Name = "PrimaryWorkItems",
                    Label = "PrimaryWorkitem",
                    GridProfilePath = "/Widgets/MVRs/ChangeSetMVR/ChangeSetPrimaryWorkitems",
                    IsVisible = "ChangeSet.PrimaryWorkitems".ToAttributeDefinition().IsVisible(ambit),
                    Count = counts.PrimaryWorkItemsCount,
                },
                BuildRuns = new RelationViewModel
                {
                    Name = "BuildRuns",
                    Label = "AttributeDefinition'BuildRuns",
                    GridProfilePath = "/Widgets/MVRs/ChangeSetMVR/ChangeSetBuildRuns",
                    IsVisible = "ChangeSet.BuildRuns".ToAttributeDefinition().IsVisible(ambit),
                    Count = counts.BuildRunsCount,
                },
                Links = new RelationViewModel
                {
                    Name = "Links",
                    Label = "Title'Links",
                    GridProfilePath = "/Widgets/Lists/Details/LinksList/Grids/BaseAssetLinks/Gadget",
                    IsVisible = "Issue.Links".ToAttributeDefinition().IsVisible(ambit),
                    ShowAlways = true,
                    Count = counts.LinksCount
                },
                Attachments = new RelationViewModel
                {
                    Name = "Attachments",
                    Label = "Title'Attachments",
                    GridProfilePath = "/Widgets/Lists/Details/AttachmentsList/Grids/BaseAssetAttachments/Gadget",
                    IsVisible = "Issue.Attachments".ToAttributeDefinition().IsVisible(ambit),
                    ShowAlways = true,
                    Count = counts.AttachmentsCount
                }
            };
        }

        /// <summary>
        /// The row is found even when the change set is deleted. This method is public, so a caller
        /// can read the counts without building the view model.
        /// </summary>
        public ChangeSetCounts ChangeSetRelationCounts(string oidToken)
        {
            return _database.FindByIdIncludingDeleted<ChangeSetCounts>(oidToken);
        }
    }
}
