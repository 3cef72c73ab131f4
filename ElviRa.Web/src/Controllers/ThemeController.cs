/*
 * Serves a theme's pages and visualization with two views, a tree and a topology, and remembers
 * the member's last choice. Visualize reads a per-member, per-asset-type "default-visualization"
 * setting and redirects to the action it names, defaulting to VisualizeTree. VisualizeTree and
 * VisualizeTopology each write their own name back into that setting when opened. Relationships
 * returns the theme's hub network with no relation-list adjustment and no configuration, while
 * Parent and Children return single nodes for the parent and child themes.
 */
using System;
using System.Web.Mvc;
using ElviRa.DocumentStorage;
using ElviRa.Web.Config;
using ElviRa.Web.DomainServices;
using ElviRa.Web.DomainServices.Visualization;
using ElviRa.Web.Framework;
using ElviRa.Web.Persistence;
using ElviRa.Web.Util;

namespace ElviRa.Web.Controllers
{
    public class ThemeController : AssetController<ThemeModelBuilder>
    {
        private readonly IVisualizationService _visualizationService;
        private readonly IConfigRepository _configs;
        private readonly IContextManager _contextManager;
        private D3Service _d3Service;

        public ThemeController(IAssetRecoveryService assetRecoveryService, ThemeModelBuilder themeModelBuilder, IDatabase database, D3Service d3Service, IVisualizationService visualizationService
            , IConfigRepository configs , IContextManager contextManager)
            : base(assetRecoveryService, themeModelBuilder, database)
        {
            _d3Service = d3Service;
            _visualizationService = visualizationService;
            _configs = configs;
            _contextManager = contextManager;
        }

        public ViewResult Page()
        {
            // Renders the action's default view with no model or extra ViewData.
            return View();
        }

        [EstablishAssetContext("oidToken")]
        [HttpGet]
        public JsonResult Relationships(string oidToken)
        {
            //jq is building degrees so display is placed perfectly around pie chart
            Func<int, object> degBuilder = degree => new {deg = degree};
            // Hubs sit on multiples of 45 degrees: child themes at 0, goals at 135, the parent
            // theme at 180, test sets at 225, stories at 270 and defects at 315. The network is
            // returned as built, with no adjustment callback.
            var network = _d3Service.CreateNode(oidToken)
                .LinkParentTheme(degBuilder(180))
                .LinkGoalsHub(degBuilder(135))
                .LinkDefectHub(degBuilder(315))
                .LinkStoryHub(degBuilder(270))
                .LinkTestSetHub(degBuilder(225))
                .LinkChildThemeHub(degBuilder(0))
                .RetrieveNetwork();
            return Json(network, JsonRequestBehavior.AllowGet);
        }
        
        [EstablishAssetContext("oidToken")]
        [HttpGet]
        public ActionResult Visualize(string oidToken)
        {
            // Checked before the redirect, so a theme with visualization disabled never reaches
            // either view.
            if (!_visualizationService.IsVisualizationEnabled(oidToken))
            {
                return RedirectToAction("Summary", new { oidToken });
            }

            // The stored value is used directly as the action name; for example,
            // "VisualizeTopology" redirects to VisualizeTopology. With nothing stored,
            // VisualizeTree is used.
            var defaultView = _configs.RetrieveString("default-visualization", _contextManager.AssetContext.AssetType.Token, (int)_contextManager.MemberContext.Key) ?? "VisualizeTree";

            return RedirectToAction(defaultView, new {oidToken});
        }

        [EstablishAssetContext("oidToken")]
        [HttpGet]
        public ActionResult VisualizeTopology(string oidToken)
        {
            if (!_visualizationService.IsVisualizationEnabled(oidToken))
            {
                return RedirectToAction("Summary", new { oidToken });
            }

            // Stored before rendering, so the member's next Visualize request for this asset type
            // returns to the topology view. The setting is written only when visualization is
            // enabled.
            _configs.StorePersonal((int)_contextManager.MemberContext.Key, "default-visualization", _contextManager.AssetContext.AssetType.Token, "VisualizeTopology");

            ViewData["assetSummary"] = _modelBuilder.Summary(oidToken);
            CreateCommonViewData(oidToken, Url.Action("visualizetopology", new { oidToken }));

            return ViewWithAppropriateLayout("asset-relationships");
        }

        [EstablishAssetContext("oidToken")]
        [HttpGet]
        public JsonResult Parent(string oidToken)
        {
            // Passes a plain 0 to LinkParentTheme, where Relationships passes a { deg } object.
            var node = _d3Service.CreateNode(oidToken).LinkParentTheme(0).Retrieve();
            return Json(node, JsonRequestBehavior.AllowGet);
        }

        [EstablishAssetContext("oidToken")]
        [HttpGet]
        public JsonResult Children(string oidToken)
        {
            var node = _d3Service.CreateNode(oidToken).LinkChildThemes().Retrieve();
            return Json(node, JsonRequestBehavior.AllowGet);
        }


        [EstablishAssetContext("oidToken")]
        [HttpGet]
        public ActionResult VisualizeTree(string oidToken)
        {
            if (!_visualizationService.IsVisualizationEnabled(oidToken))
            {
                return RedirectToAction("Summary", new { oidToken });
            }

            // Records the tree as this member's default for the asset type, so Visualize redirects
            // here until the topology view is opened again.
            _configs.StorePersonal((int)_contextManager.MemberContext.Key, "default-visualization", _contextManager.AssetContext.AssetType.Token, "VisualizeTree");

            ViewData["assetSummary"] = _modelBuilder.Summary(oidToken);
            CreateCommonViewData(oidToken, Url.Action("visualizetree", new { oidToken }));

            // The tree uses its own detail-visualization-tree view, while the topology view shares
            // asset-relationships.
            return ViewWithAppropriateLayout("detail-visualization-tree");
        }
    }
}
