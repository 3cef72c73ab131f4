/*
 * Builds the relation panel models for a milestone summary: links, attachments and items planned
 * for completion. The counts come from one database lookup per call. Each panel points at its grid
 * profile path, and its visibility is decided from its own attribute definition in the global
 * ambit.
 */
using static ElviRa.Web.Constants;
using ElviRa.Web.Models.Details;
using ElviRa.Web.Persistence;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.DomainServices
{
    public class MilestoneSummaryRelationshipBuilder
    {
        /// <summary>
        /// Profile paths of the grids that each relation panel loads.
        /// </summary>
        private const string LinksListProfilePath = "/Widgets/Lists/Details/LinksList/Grids/BaseAssetLinks/Gadget";
        private const string AttachmentsListProfilePath = "/Widgets/Lists/Details/AttachmentsList/Grids/BaseAssetAttachments/Gadget";
        private const string PlannedCompletionOfItemsProfilePath = "/Widgets/MVRs/MilestoneMVR/MilestoneEpics";
        private readonly IDatabase _database;

        public MilestoneSummaryRelationshipBuilder(IDatabase database)
        {
            _database = database;
        }

        public MilestoneRelationsViewModel Create(string oidToken)
        {
            // Loaded once and shared by all three panels, so their counts come from a single
            // lookup.
            var counts = MilestoneRelationCounts(oidToken);            

            var ambit = Ambit.Global;
            // Each panel's visibility is checked against its own Milestone attribute, and the
            // planned-completion panel uses Milestone.PlannedCompletionOf. ShowAlways is true on
            // all three panels.
            return new MilestoneRelationsViewModel
            {
                Links = new RelationViewModel
                {
                    Name = "Links",
                    Label = "Title'Links",
                    GridProfilePath = LinksListProfilePath,
                    IsVisible = Visibility.VisibilityExtensions.IsVisible(Helper.ToAttributeDefinition("Milestone.Links"), ambit),
                    Count = counts.LinksCount,
                    ShowAlways = true
                },
                Attachments = new RelationViewModel
                {
                    Name = "Attachments",
                    Label = "Title'Attachments",
                    GridProfilePath = AttachmentsListProfilePath,
                    IsVisible = Visibility.VisibilityExtensions.IsVisible(Helper.ToAttributeDefinition("Milestone.Attachments"), ambit),
                    Count = counts.AttachmentsCount,
                    ShowAlways = true
                },
                PlannedCompletionOfItems = new RelationViewModel
                {
                    Name = "PlannedCompletionOfItems",
                    Label = "Plural'PlannedCompletionOfItem",
                    GridProfilePath = PlannedCompletionOfItemsProfilePath,
                    IsVisible = Visibility.VisibilityExtensions.IsVisible(Helper.ToAttributeDefinition("Milestone.PlannedCompletionOf"), ambit),
                    Count = counts.PlannedCompletionOfCount,
                    ShowAlways = true
                }
            };

        }

        public MilestoneCounts MilestoneRelationCounts(string oidToken)
        {
            // Uses the lookup that includes deleted records, so counts can be shown for a deleted
            // milestone too.
            return _database.FindByIdIncludingDeleted<MilestoneCounts>(oidToken);
        }
    }
}
