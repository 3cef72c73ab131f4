/*
 * Serves issue assets with two plain views, Page and ProductPlanningPage, plus a JSON relationship
 * network and a visualization page. Relationships builds its network from the issue's node by
 * linking primary workitem hubs. It then adds ideas and requests hubs at radius 25 and a test-set
 * hub at radius 225. A topology string looked up for the current asset type and member is attached
 * before the network is returned as JSON. Visualize renders the asset-relationships page only when
 * visualization is enabled; otherwise it redirects to Summary.
 */
using System;
using System.Web;
using System.Web.Mvc;
using ElviRa.Web.DomainServices;
using ElviRa.DocumentStorage;
using ElviRa.Web.Framework;
using ElviRa.Web.Persistence;
using ElviRa.Web.Util;
using ElviRa.Web.DomainServices.Visualization;

namespace ElviRa.Web.Controllers
{
    /// <summary>
    /// Depicts controller class for Issue.
    /// </summary>
    public class IssueController : AssetController<IssueModelBuilder> {
        private readonly IConfigRepository _configs;
        private readonly Config.IContextManager _contextManager;
        private readonly D3Service _d3Service;
        private readonly IVisualizationService _visualizationService;
        /// <summary>
        /// Constructor for IssueController Class.
        /// </summary>
        public IssueController(IAssetRecoveryService assetRecoveryService, IssueModelBuilder modelBuilder, IDatabase database, IConfigRepository configs, Config.IContextManager contextManager, D3Service d3Service, IVisualizationService visualizationService) : base(assetRecoveryService, modelBuilder, database) {
            _configs = configs;
            _contextManager = contextManager;
            _d3Service = d3Service;
            _visualizationService = visualizationService;
        }

        /// <summary>
        /// Depicts method for Page.
        /// </summary>
        /// <returns></returns>
        public ViewResult Page() {
            return View();
        }


        /// <summary>
        /// Depicts method for ProductPlanningPage.
        /// </summary>
        /// <returns></returns>
        public ViewResult ProductPlanningPage() {
            return View();
        }


        /// <summary>
        /// Calls Relationships method
        /// </summary>
        /// <param name="oidToken"></param>
        /// <returns></returns>
        [EstablishAssetContext("oidToken")]
        [HttpGet]
        public JsonResult Relationships(string oidToken) {
            // Looked up per asset type token and member key; null becomes an empty string.
            var config = _configs.RetrieveString("topology", _contextManager.AssetContext.AssetType.Token, (int)_contextManager.MemberContext.Key) ?? "";
            // Wraps a number as { radius = n }, the option object each hub link accepts; e.g. 225
            // yields { radius = 225 }.
            var calcRadius = (System.Func<int, object>)((degree) => new { radius = degree });
            // Links are added in this order and RetrieveNetwork ends the chain, producing the
            // object serialized below.
            var json = _d3Service.CreateNode(oidToken)
                .LinkPrimaryWorkitemHubs()
                .LinkIdeasHub(calcRadius(25))
                .LinkRequestsHub(calcRadius(25))
                .LinkPrimaryWorkitemTestSetHub(calcRadius(225))
                .RetrieveNetwork();
            json.Configuration = config;
            // AllowGet lets the JSON be returned to a GET request, which MVC otherwise refuses.
            return Json(json, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Calls Visualize method
        /// </summary>
        /// <param name="oidToken"></param>
        /// <returns></returns>
        [EstablishAssetContext("oidToken")]
        [HttpGet]
        public ActionResult Visualize(string oidToken) {
            if (!_visualizationService.IsVisualizationEnabled(oidToken))
                return RedirectToAction("Summary", new { oidToken });
            ViewData["assetSummary"] = _modelBuilder.Summary(oidToken);
            // The link passed in points back at this visualize action for the same oidToken.
            CreateCommonViewData(oidToken, Url.Action("visualize", new { oidToken }));
            return ViewWithAppropriateLayout("asset-relationships");
        }
    }
}
