/*
 * Serves goal assets: Page renders the default view, Relationships returns a D3 relationship
 * network as JSON, and Visualize renders the page that displays that network. Relationships starts
 * from a node for the given oidToken and links workitem hubs. It then picks a theme hub or an epic
 * hub from the goal style setting before adding the ideas hub. It reads the asset type and member
 * from the context manager to fetch a per-member topology string, which it attaches to the
 * network. Visualize falls back to the Summary action when visualization is disabled for the
 * asset.
 */
using System.Web.Mvc;
using ElviRa.DocumentStorage;
using ElviRa.Web.DomainServices;
using ElviRa.Web.DomainServices.Visualization;
using ElviRa.Web.Framework;
using ElviRa.Web.Persistence;
using ElviRa.Web.Util;

namespace ElviRa.Web.Controllers
{
    /// <summary>
    /// Depicts controller class for Goal.
    /// </summary>
    public class GoalController : AssetController<GoalModelBuilder> {
        private readonly IConfigRepository _configs;
        private readonly Config.IContextManager _contextManager;
        private readonly D3Service _d3Service;
        private readonly IVisualizationService _visualizationService;
        private readonly IGoalStyleSettingManager _goalStyleInfo;
        /// <summary>
        /// Constructor for GoalController Class.
        /// </summary>
        public GoalController(IAssetRecoveryService assetRecoveryService, GoalModelBuilder modelBuilder, IDatabase database, Config.IContextManager contextManager, IConfigRepository configs,
            D3Service d3Service, IVisualizationService visualizationService, IGoalStyleSettingManager goalStyleInfo) : base(assetRecoveryService, modelBuilder, database) {
            _contextManager = contextManager;
            _configs = configs;
            _d3Service = d3Service;
            _visualizationService = visualizationService;
            _goalStyleInfo = goalStyleInfo;
        }

        /// <summary>
        /// Calls Page method.
        /// </summary>
        /// <returns></returns>
        public ViewResult Page() {
            return View();
        }

        /// <summary>
        /// Calls Relationships method.
        /// </summary>
        /// <param name="oidToken"></param>
        /// <returns></returns>
        [EstablishAssetContext("oidToken")]
        [HttpGet]
        public JsonResult Relationships(string oidToken) {
            // Topology settings are keyed by the asset type token and the member's key cast to
            // int; a missing value becomes an empty string, so Configuration is never null.
            var config = _configs.RetrieveString("topology", _contextManager.AssetContext.AssetType.Token, (int)_contextManager.MemberContext.Key) ?? "";
            // Turns a number into an anonymous object with one radius property, e.g. 75 gives {
            // radius = 75 }, which is the option passed to each hub link.
            var calcRadius = (System.Func<int, object>)((degree) => new { radius = degree });
            var relationsipNetwork = _d3Service.CreateNode(oidToken).LinkWorkitemHubs(null);
            // Legacy style links a theme hub with radius 75; every other style links an epic hub
            // with radius 120.
            if (_goalStyleInfo.GoalStyleSetting == GoalStyle.Legacy)
                relationsipNetwork.LinkWorkitemThemeHub(calcRadius(75));
            else
                relationsipNetwork.LinkWorkitemEpicHub(calcRadius(120));
            var json = relationsipNetwork.LinkIdeasHub(calcRadius(25)).RetrieveNetwork();
            json.Configuration = config;
            // AllowGet is required because MVC rejects JSON results for GET requests by default.
            return Json(json, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Calls Visualize method.
        /// </summary>
        /// <param name="oidToken"></param>
        /// <returns></returns>
        [EstablishAssetContext("oidToken")]
        [HttpGet]
        public ActionResult Visualize(string oidToken) {
            // Disabled visualization sends the browser to Summary for the same oidToken instead of
            // rendering the page.
            if (!_visualizationService.IsVisualizationEnabled(oidToken))
                return RedirectToAction("Summary", new { oidToken });
            ViewData["assetSummary"] = _modelBuilder.Summary(oidToken);
            CreateCommonViewData(oidToken, Url.Action("visualize", new { oidToken }));
            return ViewWithAppropriateLayout("asset-relationships");
        }
    }
}
