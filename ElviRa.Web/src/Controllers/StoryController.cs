/*
 * Serves a story's pages and the JSON behind its relationship visualization, with story-specific
 * hubs passed "Story" as the asset type. Summary first asks the model builder whether the token
 * was an epic. If it was, Summary redirects to the Epic controller's summary for the token
 * MorphedToEpic returns, or throws AssetMissingException when that token is null. Visualize and
 * Delivery fill ViewData and render through the base layout helper. Relationships builds the hub
 * network, reshapes its relation list with CustomizeForStory and attaches the member's topology
 * configuration. The remaining JSON actions return single relation nodes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using ElviRa.DocumentStorage;
using ElviRa.Web.Config;
using ElviRa.Web.DomainServices;
using ElviRa.Web.DomainServices.Visualization;
using ElviRa.Web.Framework;
using ElviRa.Web.Helpers;
using ElviRa.Web.Models.Visualization.Relationships;
using ElviRa.Web.Persistence;
using ElviRa.Web.Util;

namespace ElviRa.Web.Controllers
{
    public class StoryController : AssetController<IStoryModelBuilder>
    {
        private readonly IVisualizationService _visualizationService;
        private readonly D3Service _d3Service;
        private readonly IConfigRepository _configs;
        private readonly IContextManager _contextManager;
        private readonly ILocalizer _localizer;
        private readonly IUrlHelper _urlHelper;

        public StoryController(IAssetRecoveryService assetRecoveryService, IStoryModelBuilder modelBuilder, IDatabase database,
            IVisualizationService visualizationService, D3Service d3Service, IConfigRepository configs, IContextManager contextManager, ILocalizer localizer, IUrlHelper urlHelper)
            : base(assetRecoveryService, modelBuilder, database)
        {
            _visualizationService = visualizationService;
            _d3Service = d3Service;
            _configs = configs;
            _contextManager = contextManager;
            _localizer = localizer;
            _urlHelper = urlHelper;
        }

        public override ActionResult Summary(string oidToken)
        {
            // The CommitStream URL is set before the epic check, so it is in ViewData even on
            // paths that redirect or throw.
            ViewData["getAssetAndChildNumbersUrl"] = _urlHelper.Action("GetAssetAndChildNumbers", "CommitStream", new { oidToken });

            // For such tokens the story summary is never rendered: the request ends in either a
            // redirect or an exception.
            if (_modelBuilder.WasAnEpic(oidToken))
            {
                var epic = _modelBuilder.MorphedToEpic(oidToken);
                // A null result leaves no epic to redirect to, so the request fails with
                // AssetMissingException rather than showing the story.
                if (epic.IsNotNull())
                {
                    // The epic's token replaces the story's token in the route, so the user lands
                    // on the epic's own summary.
                    return RedirectToAction("Summary", "Epic", new { oidToken = epic });
                }
                throw new AssetMissingException();
            }

            return RenderSummary(oidToken);
        }

        [EstablishAssetContext("oidToken")]
        [HttpGet]
        public ActionResult Visualize(string oidToken)
        {
            // When visualization is disabled for this token, the user is sent back to the story
            // summary, which still applies the epic check above.
            if (!_visualizationService.IsVisualizationEnabled(oidToken))
            {
                return RedirectToAction("Summary", new {oidToken});
            }

            ViewData["assetSummary"] = _modelBuilder.Summary(oidToken);
            CreateCommonViewData(oidToken, Url.Action("visualize", new { oidToken }));

            // Stories use their own story-relationships view rather than the asset-relationships
            // view.
            return ViewWithAppropriateLayout("story-relationships");
        }

        [EstablishAssetContext("oidToken")]
        [HttpGet]
        public JsonResult Relationships(string oidToken)
        {
            //jq is building degrees so display is placed perfectly around pie chart
            Func<int, object> degBuilder = degree => new { deg = degree };
            // The lookup uses the same key, asset type token and member key as elsewhere. A
            // missing setting becomes an empty string, so Configuration is never null in the JSON.
            string configuration = _configs.RetrieveString("topology", _contextManager.AssetContext.AssetType.Token, (int)_contextManager.MemberContext.Key) ?? "";
            // Each hub receives a { deg } object from degBuilder. For example, degBuilder(210)
            // places blocking issues at 210 degrees, between dependencies at 180 and tasks at 250.
            // Stories link LinkTheme, where defects use LinkParentTheme.
            var network = _d3Service.CreateNode(oidToken)
            .LinkDependenciesHub("Story", degBuilder(180))
            .LinkDependantsHub("Story", degBuilder(0))
            .LinkBlockingIssuesHub(degBuilder(210))
            .LinkGoalsHub(degBuilder(155))
            .LinkAffectedByDefectsHub(degBuilder(330))
            .LinkIdeasHub(degBuilder(25))
            .LinkTasksHub(degBuilder(250))
            .LinkTestsHub(degBuilder(290))
            .LinkParentEpic(degBuilder(120))
            .LinkTheme(degBuilder(60))
            .LinkRequestsHub(degBuilder(25))
            .RetrieveNetworkWithAdjustment(CustomizeForStory);
            network.Configuration = configuration;
            return Json(network, JsonRequestBehavior.AllowGet);
        }

        [EstablishAssetContext("oidToken")]
        [HttpGet]
        public ActionResult Delivery(string oidToken)
        {
            // Summary and common view data must be present because the shared delivery view is
            // rendered with them, plus the delivery model.
            ViewData["assetSummary"] = _modelBuilder.Summary(oidToken);
            CreateCommonViewData(oidToken, Url.Action("delivery", new { oidToken }));
            ViewData["delivery"] = _modelBuilder.Delivery(oidToken);

            return ViewWithAppropriateLayout("delivery");
        }

        /// <summary>
        /// This works the same way as the defect customization: the Dependants entry is removed,
        /// and a present Dependencies entry is relabelled and followed by a ShowClosed entry.
        /// SingleOrDefault requires at most one entry of each of these types.
        /// </summary>
        private void CustomizeForStory(List<VisualizationCustomizer> relationList)
        {
            var dependantItem = relationList.SingleOrDefault(item => RelationType.Dependants.ToString() == item.RelationType);

            if (dependantItem != null) { relationList.Remove(dependantItem); }

            var item = relationList.SingleOrDefault(i => i.RelationType == RelationType.Dependencies.ToString());

            if (item != null)
            {
                // Since the item matched Dependencies, the key resolves as
                // "Visualization'Dependencies'Checkbox".
                item.Localized = _localizer.Resolve("Visualization'" + item.RelationType + "'Checkbox");

                relationList.Add(new VisualizationCustomizer { Localized = _localizer.Resolve("Visualization'ShowClosed"), RelationType = "ShowClosed" });

            }
        }
        [EstablishAssetContext("oidToken")]
        [HttpGet]
        public JsonResult Dependants(string oidToken)
        {
            // "Story" tells the dependants lookup which asset type this node belongs to.
            var node = _d3Service.CreateNode(oidToken, RelationType.Dependants)
                .LinkDependants("Story")
                .LinkBlockingIssues()
                .LinkAffectedByDefects()
                .Retrieve();
            return Json(node, JsonRequestBehavior.AllowGet);
        }

        [EstablishAssetContext("oidToken")]
        [HttpGet]
        public JsonResult Dependencies(string oidToken)
        {
            // Only blocking issues are linked after the dependencies, unlike Dependants, which
            // also links affected-by defects.
            var node = _d3Service.CreateNode(oidToken, RelationType.Dependencies)
                .LinkDependencies("Story")
                .LinkBlockingIssues()
                .Retrieve();

            return Json(node, JsonRequestBehavior.AllowGet);
        }

        [EstablishAssetContext("oidToken")]
        [HttpGet]
        public JsonResult BlockingIssues(string oidToken)
        {
            // This standalone blocking-issues node has no counterpart in the defect controller. It
            // is rooted at the BlockingIssues relation and links only the blocking issues.
            var node = _d3Service.CreateNode(oidToken, RelationType.BlockingIssues)
                .LinkBlockingIssues()
                .Retrieve();

            return Json(node, JsonRequestBehavior.AllowGet);
        }

        [EstablishAssetContext("oidToken")]
        [HttpGet]
        public ActionResult Okrs(string oidToken)
        {
            // As with defects, the OKR view allows associating key results but not objectives.
            ViewData["canAssociateObjectives"] = false;
            ViewData["canAssociateKeyResults"] = true;

            return RenderOKR(oidToken);
        }
    }
}
