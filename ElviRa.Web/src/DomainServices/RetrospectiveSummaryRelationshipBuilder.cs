/*
 * Builds the relations panel for a retrospective from four relations: issues, identified stories,
 * links and attachments. Each relation takes its count from one counts record looked up by oid
 * token. Each also gets a visibility flag checked against the retrospective's own scope, which
 * comes from that same record.
 */
using ElviRa.Web.Models.Details;
using ElviRa.Web.Persistence;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.DomainServices
{
    public class RetrospectiveSummaryRelationshipBuilder
    {
        private readonly IDatabase _database;

        public RetrospectiveSummaryRelationshipBuilder(IDatabase database)
        {
            _database = database;
        }

        /// <summary>
        /// Every IsVisible is evaluated in a ScopeAmbit made from counts.Scope, so the results
        /// follow the retrospective's scope. Links and Attachments also set ShowAlways, while
        /// Issues and IdentifiedStories leave it unset.
        /// </summary>
        public RetrospectiveRelationsViewModel Create(string oidToken)
        {
            var counts = RetrospectiveRelationCounts(oidToken);
            var ambit = new ScopeAmbit(counts.Scope);

            return new RetrospectiveRelationsViewModel
            {
                Issues = new RelationViewModel
                {
                    Name = "Issues",
                    Label = "AttributeDefinition'Issues'Retrospective",
                    GridProfilePath = "/Widgets/MVRs/RetrospectiveMVR/RetrospectiveIssues",
                    IsVisible = "Retrospective.Issues".ToAttributeDefinition().IsVisible(ambit),
                    Count = counts.IssuesCount
                },
                IdentifiedStories = new RelationViewModel
                {
                    Name = "IdentifiedStories",
                    Label = "AttributeDefinition'IdentifiedStories'Retrospective",
                    GridProfilePath = "/Widgets/MVRs/RetrospectiveMVR/RetrospectiveIdentifiedStories",
                    IsVisible = "Retrospective.IdentifiedStories".ToAttributeDefinition().IsVisible(ambit),
                    Count = counts.IdentifiedStoriesCount
                },
                Links = new RelationViewModel
                {
                    Name = "Links",
                    Label = "Title'Links",
                    GridProfilePath = "/Widgets/Lists/Details/LinksList/Grids/BaseAssetLinks/Gadget",
                    IsVisible = "Retrospective.Links".ToAttributeDefinition().IsVisible(ambit),
                    Count = counts.LinksCount,
                    ShowAlways = true,
                },
                Attachments = new RelationViewModel
                {
                    Name = "Attachments",
                    Label = "Title'Attachments",
                    GridProfilePath = "/Widgets/Lists/Details/AttachmentsList/Grids/BaseAssetAttachments/Gadget",
                    IsVisible = "Retrospective.Attachments".ToAttributeDefinition().IsVisible(ambit),
                    Count = counts.AttachmentsCount,
                    ShowAlways = true
                }
            };
        }

        /// <summary>
        /// This method is public, so the raw counts can be read on their own.
        /// FindByIdIncludingDeleted is used rather than a plain lookup by id, and Create takes both
        /// Scope and every count from its result.
        /// </summary>
        public RetrospectiveCounts RetrospectiveRelationCounts(string oidToken)
        {
            return _database.FindByIdIncludingDeleted<RetrospectiveCounts>(oidToken);
        }
    }
}
