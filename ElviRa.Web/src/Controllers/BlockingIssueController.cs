/*
 * Renders the partial views that manage which issues block an item, and links or unlinks them.
 * Each read action first loads the BlockedItem for the token, because its
 * BlockedAttributeDefinition and OidToken decide which issues relate to it. Both write actions
 * work the same way: load the Issue by id, add or remove the item token on it, then save it.
 * RemoveBlockingIssue answers with the refreshed list by calling BlockingIssues directly, while
 * Block returns an empty result. The room and panel tokens are only passed through into view data
 * so the rendered views can post back with them.
 */
using ElviRa.Web.Config;
using ElviRa.Utility;
using ElviRa.Retrieval;
using ElviRa.Web.Models;
using ElviRa.Web.Persistence;
using ElviRa.Web.Persistence.BlockingIssues;
using ElviRa.Web.Util;
using ElviRa.Web.Framework;

using System.Web.Mvc;
using ElviRa.Web.DomainServices;

namespace ElviRa.Web.Controllers
{
    public class BlockingIssueController : IceNineController
    {
        private readonly IDatabase _database;
        private readonly IContextManager _contextManager;

        private readonly IMappingBuilder _mapping;
        private readonly ILocalizer _localizer;
        private readonly IPlanningRoomService _planningRoomService;

        public BlockingIssueController(IDatabase database, ILocalizer localizer, IContextManager contextManager, IMappingBuilder mapping, IPlanningRoomService planningRoomService)
        {
            _localizer = localizer;
            _contextManager = contextManager;
            _mapping = mapping;
            _database = database;
            _planningRoomService = planningRoomService;
        }
        
        [HttpGet]
        public PartialViewResult BlockingIssues(string oidToken, string roomOidToken, string panelId)
        {
            var view = PartialView("blocking_issues");
            // The item's BlockedAttributeDefinition is the attribute the issue query filters on,
            // matched against the item's own token.
            var blockedItem = _mapping.For<BlockedItem>().Retrieve(oidToken);
            
            // The listed issues are the ones not closed, related through that attribute, and
            // sorted by Order. TotalCount is read from the item's BlockingIssueCount rather than
            // counted from this list, so the two numbers are not tied to each other.
            view.ViewData["issues"] = new BlockingIssuesList
                {
                    Issues = _mapping.For<Issue>()
                                .WhereNotClosed()
                                .Where(blockedItem.BlockedAttributeDefinition, blockedItem.OidToken)
                                .OrderBy("Order")
                                .Retrieve(),
                    TotalCount = blockedItem.BlockingIssueCount
                };
            view.ViewData["oid"] = oidToken;
            view.ViewData["roomOid"] = roomOidToken;
            view.ViewData["panelId"] = panelId;
            // Seeds the new-issue form with the blocked item's token, so that a new issue is
            // created against this item.
            view.ViewData["new_blocking_issue"] = new NewBlockingIssueFormUgliness { Oid = oidToken };
            view.ViewData["title"] = _localizer.Resolve("Title'BlockingIssues");

            return view;
        }
        
        [HttpPost]
        public PartialViewResult RemoveBlockingIssue(string oidToken, string issueId, string roomOidToken, string panelId)
        {
            // The issue is looked up by the id from the request. Its blocked-item list is changed
            // and the whole issue is saved back.
            var issue = _database.FindById<Issue>(issueId);

            issue.RemoveBlockedItem(oidToken);

            _database.Save(issue);

            // Calls the GET action directly, so after a removal the caller receives the updated
            // list partial in the same response.
            return BlockingIssues(oidToken, roomOidToken, panelId);
        }
        
        [HttpGet]
        [EstablishRoomContext]
        public PartialViewResult AssignableIssues(string oidToken, string panelId = null)
        {
            var blockedItem = _mapping.For<BlockedItem>().Retrieve(oidToken);
            var view = PartialView("assignable_issues");
            var context = _contextManager.ScopeContext;

            // With a panel id, the scope for the search is narrowed to that panel's scopes in the
            // current room. Without one, the request's scope context is used as it is.
            if (!string.IsNullOrEmpty(panelId))
            {
                context = _planningRoomService.GetPanelScopes(_contextManager.RoomContext.Token, panelId);
                view.ViewData["panelId"] = panelId;
            }

            view.ViewData["issues"] = _database.ExecuteQuery(new AssignableBlockingIssue(blockedItem, context));
            view.ViewData["oid_token"] = oidToken;
            // The view gets a null room token when there is no room context or when that context
            // is a null context. Otherwise it gets the room's token.
            view.ViewData["roomOidToken"] = _contextManager.RoomContext == null || _contextManager.RoomContext.IsNull ? null : _contextManager.RoomContext.Token;
            view.ViewData["title"] = _localizer.Resolve("Title'AssignBlockingIssues");

            return view;
        }
        
        [HttpGet]
        public PartialViewResult FilterAssignableIssues(string query, string oidToken)
        {
            var blockedItem = _mapping.For<BlockedItem>().Retrieve(oidToken);
            var view = PartialView("filter_assignable_issues");
            // Runs the free-text query against the issues that can be assigned to this item. The
            // results are wrapped with the item's token so the filtered view can post Block
            // requests.
            var filteredIssueQuery = new FilteredAssignableBlockingIssues(blockedItem, query);
            var viewModel = new FilteredIssuesViewModel { Issues = _database.ExecuteQuery(filteredIssueQuery), Oid = oidToken };
            view.ViewData["filtered_issues"] = viewModel;
            return view;
        }

        [HttpPost]
        public EmptyResult Block(string oidToken, string issueOidToken)
        {
            Issue issue = _database.FindById<Issue>(issueOidToken);

            issue.AddBlockedItem(oidToken);

            _database.Save(issue);
            // Returns no content, so the client has to refresh any list it shows by itself.
            return new EmptyResult();
        }
    }
}
