/*
 * Serves a defect's pages and the JSON behind its relationship visualization. Visualize and
 * Delivery put the model builder's summary into ViewData and add the base class's common view data
 * with their own action URL. They then render through ViewWithAppropriateLayout, and Visualize
 * first redirects to Summary when visualization is off for the asset. Relationships builds one
 * network of relation hubs placed at fixed angles, hands its relation list to CustomizeForDefect,
 * and attaches the member's topology configuration. The other JSON actions each return a single
 * node rooted at one relation type, with its own follow-on links.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using ElviRa.DocumentStorage;
using ElviRa.Retrieval;
using ElviRa.Web.Config;
using ElviRa.Web.DomainServices;
using ElviRa.Web.DomainServices.Visualization;
using ElviRa.Web.Framework;
using ElviRa.Web.Helpers;
using ElviRa.Web.Models;
using ElviRa.Web.Models.Visualization.Relationships;
using ElviRa.Web.Persistence;
using ElviRa.Web.Util;

namespace ElviRa.Web.Controllers
{
    public class DefectController : AssetController<DefectModelBuilder>
    {
        private readonly IVisualizationService _visualizationService;
        private readonly D3Service _d3Service;
        private readonly IContextManager _contextManager;
        private readonly IConfigRepository _configs;
        private readonly ILocalizer _localizer;
        private readonly IUrlHelper _urlHelper;

        public DefectController(IAssetRecoveryService assetRecoveryService, DefectModelBuilder modelBuilder, IDatabase database, IMappingBuilder query,
            IVisualizationService visualizationService, IUrlResolver urlResolver,
            D3Service d3Service, IContextManager contextManager, IConfigRepository configs, ILocalizer localizer, IUrlHelper urlHelper)
            : base(assetRecoveryService, modelBuilder, database)
        {

            _visualizationService = visualizationService;
            _d3Service = d3Service;
            _contextManager = contextManager;
            _configs = configs;
            _localizer = localizer;
            _urlHelper = urlHelper;
        }

        [EstablishAssetContext("oidToken")]
        [HttpGet]
        public ActionResult Visualize(string oidToken)
        {
            // The check is made per asset token; when it fails the user lands on the same defect's
            // summary instead of an empty visualization page.
            if (!_visualizationService.IsVisualizationEnabled(oidToken))
            {
                return RedirectToAction("Summary", new { oidToken });
            }

            ViewData["assetSummary"] = _modelBuilder.Summary(oidToken);
            // Common view data is built after the summary is set, and it receives this action's
            // own URL for the same token.
            CreateCommonViewData(oidToken, Url.Action("visualize", new { oidToken }));

            return ViewWithAppropriateLayout("asset-relationships");
        }

        [EstablishAssetContext("oidToken")]
        [HttpGet]
        public ActionResult Delivery(string oidToken)
        {
            ViewData["assetSummary"] = _modelBuilder.Summary(oidToken);
            CreateCommonViewData(oidToken, Url.Action("delivery", new { oidToken }));
            // Delivery data is layered on top of the same summary and common data that the
            // visualize page uses.
            ViewData["delivery"] = _modelBuilder.Delivery(oidToken);

            return ViewWithAppropriateLayout("delivery");
        }

        [EstablishAssetContext("oidToken")]
        [HttpGet]
        public JsonResult Relationships(string oidToken)
        {
            //jq is building degrees so display is placed perfectly around pie chart
            Func<int, object> degBuilder = degree => new { deg = degree };

            // Topology settings are looked up by the key "topology", the current asset type's
            // token and the member key cast to int. A missing value becomes an empty string, so
            // Configuration always carries a string in the JSON.
            string configuration = _configs.RetrieveString("topology", _contextManager.AssetContext.AssetType.Token, (int)_contextManager.MemberContext.Key) ?? "";

            // Each Link call takes an anonymous { deg } object from degBuilder. For example,
            // degBuilder(180) yields { deg = 180 } for the dependencies hub, and degBuilder(0)
            // puts dependants opposite it. RetrieveNetworkWithAdjustment is handed
            // CustomizeForDefect to edit the network's relation list.
            var network = _d3Service.CreateNode(oidToken)
            .LinkDependenciesHub("Defect", degBuilder(180))
            .LinkDependantsHub("Defect", degBuilder(0))
            .LinkParentEpic(degBuilder(120))
            .LinkParentTheme(degBuilder(45))
            .LinkGoalsHub(degBuilder(155))
            .LinkTasksHub(degBuilder(250))
            .LinkTestsHub(degBuilder(290))
            .LinkBlockingIssuesHub(degBuilder(210))
            .LinkAffectedPrimaryWorkitemsHub(degBuilder(310))
            .LinkAffectedByDefectsHub(degBuilder(330))
            .LinkRequestsHub(degBuilder(20))
            .RetrieveNetworkWithAdjustment(CustomizeForDefect);
            network.Configuration = configuration;
            return Json(network, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Reshapes the relation list in place. The Dependants entry is dropped, and if a
        /// Dependencies entry exists it gets a localized checkbox label and a ShowClosed entry is
        /// added to the end. SingleOrDefault throws when two entries share either type, so each of
        /// these relation types may appear at most once.
        /// </summary>
        private void CustomizeForDefect(List<VisualizationCustomizer> relationList)
        {
            var dependantItem = relationList.SingleOrDefault(item => RelationType.Dependants.ToString() == item.RelationType);

            if (dependantItem != null) { relationList.Remove(dependantItem); }

            var item = relationList.SingleOrDefault(i => i.RelationType == RelationType.Dependencies.ToString());

            if (item != null)
            {
                // The resource key is built from the matched type, so here it is always
                // "Visualization'Dependencies'Checkbox".
                item.Localized = _localizer.Resolve("Visualization'" + item.RelationType + "'Checkbox");

                // This entry is added with a literal RelationType string and only when a
                // Dependencies entry exists; without one the list gets no ShowClosed toggle.
                relationList.Add(new VisualizationCustomizer { Localized = _localizer.Resolve("Visualization'ShowClosed"), RelationType = "ShowClosed" });

            }
        }

        [EstablishAssetContext("oidToken")]
        [HttpGet]
        public JsonResult AffectedPrimaryWorkitems(string oidToken)
        {
            // Returns only the node rooted at this defect's AffectedPrimaryWorkitem relation,
            // linked to its blocking issues, affected stories and affected defects, not the whole
            // network.
            var node = _d3Service.CreateNode(oidToken, RelationType.AffectedPrimaryWorkitem)
                .LinkBlockingIssues()
                .LinkAffectedStories()
                .LinkAffectedDefects()
                .Retrieve();
            return Json(node, JsonRequestBehavior.AllowGet);
        }

        [EstablishAssetContext("oidToken")]
        [HttpGet]
        public JsonResult AffectedByDefects(string oidToken)
        {
            // This node is rooted at the AffectedByDefect relation and links its blocking issues
            // and further affected-by defects.
            var node = _d3Service.CreateNode(oidToken, RelationType.AffectedByDefect)
                .LinkBlockingIssues()
                .LinkAffectedByDefects()
                .Retrieve();
            return Json(node, JsonRequestBehavior.AllowGet);
        }

        [EstablishAssetContext("oidToken")]
        [HttpGet]
        public JsonResult Dependants(string oidToken)
        {
            // The "Defect" argument names this asset's type for the dependants lookup, the same
            // value the dependants hub gets in Relationships.
            var node = _d3Service.CreateNode(oidToken, RelationType.Dependants)
                .LinkDependants("Defect")
                .LinkBlockingIssues()
                .LinkAffectedByDefects()
                .Retrieve();
            return Json(node, JsonRequestBehavior.AllowGet);
        }

        [EstablishAssetContext("oidToken")]
        [HttpGet]
        public JsonResult Dependencies(string oidToken)
        {
            // This mirrors Dependants but links only blocking issues after the dependencies, with
            // no affected-by-defects link.
            var node = _d3Service.CreateNode(oidToken, RelationType.Dependencies)
                .LinkDependencies("Defect")
                .LinkBlockingIssues().Retrieve();
            return Json(node, JsonRequestBehavior.AllowGet);
        }

        public override ActionResult Summary(string oidToken)
        {
            // Adds the URL of the CommitStream controller's GetAssetAndChildNumbers action for
            // this token, then leaves rendering to the inherited RenderSummary.
            ViewData["getAssetAndChildNumbersUrl"] = _urlHelper.Action("GetAssetAndChildNumbers", "CommitStream", new { oidToken });
            
            return RenderSummary(oidToken);
        }

        [EstablishAssetContext("oidToken")]
        [HttpGet]
        public ActionResult Okrs(string oidToken)
        {
            // The OKR view lets a defect be associated with key results but not with objectives.
            ViewData["canAssociateObjectives"] = false;
            ViewData["canAssociateKeyResults"] = true;

            return RenderOKR(oidToken);
        }
    }
}
