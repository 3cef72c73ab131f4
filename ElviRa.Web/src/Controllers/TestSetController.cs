/*
 * Serves the test set asset pages: a relationship visualization, its JSON data and a delivery
 * page. Relationship data is built by chaining D3Service link calls onto a node for the test set.
 * CustomizeForTestset then trims and relabels the relation list, and the result is returned
 * together with the stored topology configuration. Dependants and Dependencies return narrower
 * networks for a single relation type.
 */
using ElviRa.DocumentStorage;
using ElviRa.Retrieval;
using ElviRa.Web.Config;
using ElviRa.Web.DomainServices;
using ElviRa.Web.DomainServices.Visualization;
using ElviRa.Web.Framework;
using ElviRa.Web.Models.Visualization.Relationships;
using ElviRa.Web.Persistence;
using ElviRa.Web.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;

namespace ElviRa.Web.Controllers
{
    public class TestSetController : AssetController<TestSetModelBuilder>
    {
        private readonly IMappingBuilder _query;
        private readonly IVisualizationService _visualizationService;
        private readonly D3Service _d3Service;
        private readonly IConfigRepository _configs;
        private readonly IContextManager _contextManager;
        private readonly ILocalizer _localizer;

        public TestSetController(
            IDatabase database,
            IAssetRecoveryService assetRecoveryService,
            TestSetModelBuilder testSetModelBuilder,
            IMappingBuilder query,
            IVisualizationService visualizationService,
            D3Service d3Service,
            IConfigRepository configs,
            IContextManager contextManager,
            ILocalizer localizer)
            : base(assetRecoveryService, testSetModelBuilder, database)
        {
            _query = query;
            _visualizationService = visualizationService;
            _d3Service = d3Service;
            _configs = configs;
            _contextManager = contextManager;
            _localizer = localizer;
        }

        [EstablishAssetContext("oidToken"), HttpGet]
        public ActionResult Visualize(string oidToken)
        {
            // When visualization is off for this asset, the user is sent to the Summary page
            // instead.
            if (!_visualizationService.IsVisualizationEnabled(oidToken))
                return RedirectToAction("Summary", new { oidToken });

            ViewData["assetSummary"] = _modelBuilder.Summary(oidToken);
            CreateCommonViewData(oidToken, Url.Action("visualize", new { oidToken }));
            return ViewWithAppropriateLayout("asset-relationships");
        }

        [EstablishAssetContext("oidToken"), HttpGet]
        public JsonResult Relationships(string oidToken)
        {
            // Wraps each degree value in an anonymous object with a single degree member, which
            // the link calls below take as an argument.
            Func<int, object> createDegree = degree => new { degree };

            // The topology configuration is stored per asset type and member key; a missing entry
            // becomes an empty string, so Configuration is never null in the JSON.
            var configuration = _configs.RetrieveString("topology", _contextManager.AssetContext.AssetType.Token, (int)_contextManager.MemberContext.Key) ?? "";
            // Each Link call adds one hub or parent to the node; RetrieveNetworkWithAdjustment
            // gives the relation list to CustomizeForTestset before the network is returned.
            var relationResult = _d3Service.CreateNode(oidToken)
                .LinkDependenciesHub("Testset", createDegree(180))
                .LinkDependantsHub("Testset", createDegree(0))
                .LinkBlockingIssuesHub(createDegree(210))
                .LinkGoalsHub(createDegree(155))
                .LinkParentEpic(createDegree(120))
                .LinkParentTheme(createDegree(45))
                .LinkTestsHub(createDegree(290))
                .RetrieveNetworkWithAdjustment(CustomizeForTestset);
            relationResult.Configuration = configuration;
            return Json(relationResult, JsonRequestBehavior.AllowGet);
        }

        public ActionResult Delivery(string oidToken)
        {
            ViewData["assetSummary"] = _modelBuilder.Summary(oidToken);
            CreateCommonViewData(oidToken, Url.Action("delivery", new { oidToken }));
            // The delivery tab sets the summary and common view data as the other asset tabs do,
            // then adds delivery data from the model builder.
            ViewData["delivery"] = _modelBuilder.Delivery(oidToken);
            return ViewWithAppropriateLayout("delivery");
        }

        private void CustomizeForTestset(List<VisualizationCustomizer> relationList)
        {
            // SingleOrDefault expects at most one entry per relation type and throws on two. Any
            // Dependants entry is taken out of the list.
            var dependants = relationList.SingleOrDefault(item => RelationType.Dependants.ToString() == item.RelationType);
            if (dependants != null)
                relationList.Remove(dependants);
            var dependencies = relationList.SingleOrDefault(item => item.RelationType == RelationType.Dependencies.ToString());
            // The dependencies label is resolved from "Visualization'Dependencies'Checkbox", and
            // the ShowClosed option is added only when a dependencies entry exists.
            if (dependencies != null)
            {
                dependencies.Localized = _localizer.Resolve("Visualization'" + dependencies.RelationType + "'Checkbox");
                relationList.Add(new VisualizationCustomizer { Localized = _localizer.Resolve("Visualization'ShowClosed"), RelationType = "ShowClosed" });
            }
        }

        [EstablishAssetContext("oidToken"), HttpGet]
        public JsonResult Dependants(string oidToken)
        {
            // The dependants network links the test set's dependants, blocking issues and
            // affecting defects.
            var node = _d3Service.CreateNode(oidToken, RelationType.Dependants)
                .LinkDependants("Testset")
                .LinkBlockingIssues()
                .LinkAffectedByDefects()
                .Retrieve();
            return Json(node, JsonRequestBehavior.AllowGet);
        }

        [EstablishAssetContext("oidToken"), HttpGet]
        public JsonResult Dependencies(string oidToken)
        {
            // The dependencies network links only dependencies and blocking issues.
            var node = _d3Service.CreateNode(oidToken, RelationType.Dependencies)
                .LinkDependencies("Testset")
                .LinkBlockingIssues()
                .Retrieve();
            return Json(node, JsonRequestBehavior.AllowGet);
        }
    }
}
