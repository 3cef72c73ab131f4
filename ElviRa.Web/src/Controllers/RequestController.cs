/*
 * Serves request assets: Page renders the default view, Visualize renders the relationship page,
 * and Relationships supplies its network as JSON. Relationships centres the network on the
 * request's node and links story, defect, issue, idea and epic hubs, each with its own radius
 * option. It then attaches the topology string stored for the current asset type and member.
 * Visualize checks that visualization is enabled for the asset and otherwise redirects to Summary.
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
    /// Depicts controller class for Request.
    /// </summary>
    public class RequestController : AssetController<RequestModelBuilder> {
        private readonly IVisualizationService _visualizationService;
        private readonly D3Service _d3Service;
        private readonly IConfigRepository _configs;
        private readonly Config.IContextManager _contextManager;
        /// <summary>
        /// Constructor for RequestController Class.
        /// </summary>
        public RequestController(IAssetRecoveryService assetRecoveryService, RequestModelBuilder modelBuilder, IDatabase database, IVisualizationService visualizationService, D3Service d3Service, IConfigRepository configs, Config.IContextManager contextManager) : base(assetRecoveryService, modelBuilder, database) {
            _visualizationService = visualizationService;
            _d3Service = d3Service;
            _configs = configs;
            _contextManager = contextManager;
        }
        /// <summary>
        /// Depicts method for Page.
        /// </summary>
        /// <returns></returns>
        public ViewResult Page() {
            return View();
        }

        /// <summary>
        /// Calls Visualize method.
        /// </summary>
        /// <param name="oidToken"></param>
        /// <returns></returns>
        [EstablishAssetContext("oidToken")]
        [HttpGet]
        public ActionResult Visualize(string oidToken) {
            // When visualization is disabled, the browser is redirected to Summary for the same
            // oidToken.
            if (!_visualizationService.IsVisualizationEnabled(oidToken))
                return RedirectToAction("Summary", new { oidToken });
            ViewData["assetSummary"] = _modelBuilder.Summary(oidToken);
            CreateCommonViewData(oidToken, Url.Action("visualize", new { oidToken }));
            return ViewWithAppropriateLayout("asset-relationships");
        }

        /// <summary>
        /// Calls the Relationships method.
        /// </summary>
        /// <param name="oidToken"></param>
        /// <returns></returns>
        [EstablishAssetContext("oidToken")]
        [HttpGet]
        public JsonResult Relationships(string oidToken) {
            // Wraps a number as { radius = n }; e.g. 315 becomes { radius = 315 } for the defect
            // hub.
            var calcRadius = (System.Func<int, object>)((degree) => new { radius = degree });
            // Null from the repository becomes an empty string, so Configuration always gets a
            // string.
            var config = _configs.RetrieveString("topology", _contextManager.AssetContext.AssetType.Token, (int)_contextManager.MemberContext.Key) ?? "";
            // Hubs are linked in this order with radii 270, 315, 225, 25 and 90, and
            // RetrieveNetwork then ends the chain.
            var json = _d3Service.CreateNode(oidToken)
                .LinkPrimaryWorkitemStoryHub(calcRadius(270))
                .LinkPrimaryWorkitemDefectHub(calcRadius(315))
                .LinkIssuesHub(calcRadius(225))
                .LinkIdeasHub(calcRadius(25))
                .LinkEpicsHub(calcRadius(90))
                .RetrieveNetwork();
            json.Configuration = config;
            // AllowGet is needed for MVC to return JSON to a GET request.
            return Json(json, JsonRequestBehavior.AllowGet);
        }
    }
}
