/*
 * Builds the relations panel model for a request. It loads two records: the RequestCounts, which
 * supply both the counts and the scope for visibility checks, and the request summary, which
 * supplies the template flag. Links and Attachments depend only on attribute visibility and are
 * flagged ShowAlways. The four generated relations (stories, defects, issues and epics) are
 * additionally hidden for template requests.
 */
using System.Linq;
using ElviRa.Web.Models;
using ElviRa.Web.Models.Details;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.DomainServices
{
    //this is a very abbreviated implementation and should usually be tested on functionality
    //but not behavior because it is mostly just describing structure that comes from other data
    public class RequestSummaryRelationshipBuilder
    {
        /// <summary>
        /// Serves both the counts lookup and the request summary lookup inside Create.
        /// </summary>
        private readonly Persistence.IDatabase _database;

        public RequestSummaryRelationshipBuilder(Persistence.IDatabase database)
        {
            _database = database;
        }

        public RequestRelationsViewModel Create(string oidToken)
        {
            var relationCounts = RelationCounts(oidToken);
            // Visibility is judged within the request's own scope, taken from the counts record,
            // so the same attribute can be visible for one request and hidden for another in a
            // different scope.
            var ambit = new ScopeAmbit(relationCounts.Scope);
            // This is a second, separate read for the same token; it is needed only for
            // IsTemplate.
            var request = _database.FindByIdIncludingDeleted<RequestSummaryViewModel>(oidToken);
            var isTemplate = request.IsTemplate;

            // The template flag affects only IsVisible, never Count. A template request with a
            // StoriesGeneratedCount of 3 yields StoriesGenerated with IsVisible false and Count 3.
            // Links and Attachments ignore the flag, so they stay available on templates. Each
            // entry's grid path and attribute definition name the same relation: for example,
            // EpicsGenerated checks Request.Epics and uses the RequestEpics grid.
            return new RequestRelationsViewModel
            {
                Links = new RelationViewModel
                {
                    Name = "Links",
                    Label = "Title'Links",
                    GridProfilePath = "/Widgets/Lists/Details/LinksList/Grids/BaseAssetLinks/Gadget",
                    IsVisible = Helper.ToAttributeDefinition("Request.Links").IsVisible(ambit),
                    Count = relationCounts.LinksCount,
                    ShowAlways = true
                },
                Attachments = new RelationViewModel
                {
                    Name = "Attachments",
                    Label = "Title'Attachments",
                    GridProfilePath = "/Widgets/Lists/Details/AttachmentsList/Grids/BaseAssetAttachments/Gadget",
                    IsVisible = Helper.ToAttributeDefinition("Request.Attachments").IsVisible(ambit),
                    Count = relationCounts.AttachmentsCount,
                    ShowAlways = true
                },
                StoriesGenerated = new RelationViewModel
                {
                    Name = "StoriesGenerated",
                    Label = "AttributeDefinition'PrimaryWorkitems:Story'Request",
                    GridProfilePath = "/Widgets/MVRs/RequestMVR/RequestPrimaryWorkitemsStory",
                    IsVisible = Helper.ToAttributeDefinition("Request.PrimaryWorkitems:Story").IsVisible(ambit) && !isTemplate,
                    Count = relationCounts.StoriesGeneratedCount,
                },
                DefectsGenerated = new RelationViewModel
                {
                    Name = "DefectsGenerated",
                    Label = "AttributeDefinition'PrimaryWorkitems:Defect'Request",
                    GridProfilePath = "/Widgets/MVRs/RequestMVR/RequestPrimaryWorkitemsDefect",
                    IsVisible = Helper.ToAttributeDefinition("Request.PrimaryWorkitems:Defect").IsVisible(ambit) && !isTemplate,
                    Count = relationCounts.DefectsGeneratedCount,
                },
                IssuesGenerated = new RelationViewModel
                {
                    Name = "IssuesGenerated",
                    Label = "AttributeDefinition'Issues'Request",
                    GridProfilePath = "/Widgets/MVRs/RequestMVR/RequestIssues",
                    IsVisible = Helper.ToAttributeDefinition("Request.Issues").IsVisible(ambit) && !isTemplate,
                    Count = relationCounts.IssuesGeneratedCount,
                },
                EpicsGenerated = new RelationViewModel
                {
                    Name = "EpicsGenerated",
                    Label = "AttributeDefinition'Epic'Request",
                    GridProfilePath = "/Widgets/MVRs/RequestMVR/RequestEpics",
                    IsVisible = Helper.ToAttributeDefinition("Request.Epics").IsVisible(ambit) && !isTemplate,
                    Count = relationCounts.EpicsGeneratedCount,
                }
            };
        }
        /// <summary>
        /// Returns the RequestCounts for the token unchanged, looked up with deleted items
        /// included.
        /// </summary>
        private RequestCounts RelationCounts(string oidToken)
        {
            return _database.FindByIdIncludingDeleted<RequestCounts>(oidToken);
        }
    }
}
