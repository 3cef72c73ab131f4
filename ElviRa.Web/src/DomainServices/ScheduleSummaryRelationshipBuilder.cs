/*
 * Builds the relations panel for a schedule from one counts record fetched by oid token. The panel
 * has four relations: projects, iterations, links and attachments, each with a grid path, a label
 * key, a visibility flag and a count. Unlike the defect, goal and retrospective builders, this one
 * checks visibility in the global ambit rather than a scope ambit.
 */
using ElviRa.Web.Models.Details;
using ElviRa.Web.Persistence;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.DomainServices
{
    public class ScheduleSummaryRelationshipBuilder
    {
        private readonly IDatabase _database;

        public ScheduleSummaryRelationshipBuilder(IDatabase database)
        {
            _database = database;
        }

        public ScheduleRelationsViewModel Create(string oidToken)
        {
            var counts = ScheduleRelationCounts(oidToken);
            // Ambit.Global is used in place of a ScopeAmbit, so no Scope is read from the counts
            // record. Every schedule's visibility is therefore decided in the same ambit.
            var ambit = Ambit.Global;

            return new ScheduleRelationsViewModel
            {
                Projects = new RelationViewModel
                {
                    Name = "Projects",
                    Label = "AttributeDefinition'ScheduledScopes'Schedule",
                    GridProfilePath = "/Widgets/MVRs/ScheduleMVR/ScheduleScheduledScopes",
                    IsVisible = "Schedule.ScheduledScopes".ToAttributeDefinition().IsVisible(ambit),
                    Count = counts.ProjectsCount
                },
                Iterations = new RelationViewModel
                {
                    Name = "Iterations",
                    Label = "AttributeDefinition'Timeboxes'Schedule",
                    GridProfilePath = "/Widgets/MVRs/ScheduleMVR/ScheduleTimeboxes",
                    IsVisible = "Schedule.Timeboxes".ToAttributeDefinition().IsVisible(ambit),
                    Count = counts.IterationsCount
                },
                Links = new RelationViewModel
                {
                    Name = "Links",
                    Label = "Title'Links",
                    GridProfilePath = "/Widgets/Lists/Details/LinksList/Grids/BaseAssetLinks/Gadget",
                    IsVisible = "Schedule.Links".ToAttributeDefinition().IsVisible(ambit),
                    Count = counts.LinksCount,
                    ShowAlways = true,
                },
                Attachments = new RelationViewModel
                {
                    Name = "Attachments",
                    Label = "Title'Attachments",
                    GridProfilePath = "/Widgets/Lists/Details/AttachmentsList/Grids/BaseAssetAttachments/Gadget",
                    IsVisible = "Schedule.Attachments".ToAttributeDefinition().IsVisible(ambit),
                    Count = counts.AttachmentsCount,
                    ShowAlways = true
                }
            };
        }

        /// <summary>
        /// Supplies ProjectsCount, IterationsCount, LinksCount and AttachmentsCount to Create. The
        /// lookup goes through FindByIdIncludingDeleted rather than a plain find by id.
        /// </summary>
        public ScheduleCounts ScheduleRelationCounts(string oidToken)
        {
            return _database.FindByIdIncludingDeleted<ScheduleCounts>(oidToken);
        }
    }
}
