/*
 * Drives the epic pages. These are the summary with an optional delivery progress panel, a
 * dashboard with chart filters, the move-to-epic and WSJF ranking dialogs, a bulk move, and the
 * relationship visualizations. Most actions depend on Establish* attributes filling the context
 * manager's AssetContext or AssetListContext before the action body reads them. _ctx and
 * _contextManager are both that injected context manager. The visualization actions share one
 * personal setting: VisualizeDrilldown and VisualizeTopology store the chosen page per member and
 * asset type, and Visualize redirects to it. The JSON actions build D3 node networks through
 * D3Service builder chains, which the client uses to draw graphs.
 */
using ElviRa.DocumentStorage;
using ElviRa.Integrations.DeliveryInsights;
using ElviRa.Retrieval;
using ElviRa.Utility;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Config;
using ElviRa.Web.DomainServices;
using ElviRa.Web.DomainServices.Visualization;
using ElviRa.Web.EventTracing;
using ElviRa.Web.Framework;
using ElviRa.Web.Models;
using ElviRa.Web.Models.Details;
using ElviRa.Web.Models.Visualization.Relationships;
using ElviRa.Web.Persistence;
using ElviRa.Web.Settings;
using ElviRa.Web.Util;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.Controllers
{
    public class EpicController : AssetWithDeferredController<EpicModelBuilder, EpicSummaryDeferredModel>
    {
        private readonly IContextManager _ctx;
        private readonly IAssetSaver _assetSaver;
        private readonly IMappingBuilder _query;
        private readonly ILocalizer _loc;
        private readonly IVisualizationService _visualizationService;
        private readonly D3Service _d3Service;
        private readonly IConfigRepository _configs;
        private readonly IContextManager _contextManager;
        private readonly IUserSettingsService _userSettings;
        private readonly IGoalStyleSettingManager _goalStyleInfo;
        private readonly ITimeProvider _time;
        private readonly WsjfEventSource _wsjfEvents;
        private readonly ISidePanelSettings _sidePanelSettings;
        private readonly IDeliveryInsightsConfigStorage _configStorage;

        public EpicController(IAssetRecoveryService assetRecoveryService, EpicModelBuilder modelBuilder, IDatabase database, IContextManager ctx, IAssetSaver assetSaver,
                              IMappingBuilder query, ILocalizer loc, IVisualizationService visualizationService,
                              D3Service d3Service, IConfigRepository configs, IContextManager contextManager,
                              IUserSettingsService userSettings, WsjfEventSource wsjfEvents,
                              IGoalStyleSettingManager goalStyleInfo, ISidePanelSettings sidePanelSettings,
                              IDeliveryInsightsConfigStorage configStorage, ITimeProvider time)
            : base(assetRecoveryService, modelBuilder, database)
        {
            _assetSaver = assetSaver;
            _query = query;
            _loc = loc;
            _visualizationService = visualizationService;
            _d3Service = d3Service;
            _configs = configs;
            _contextManager = contextManager;
            _ctx = ctx;
            _userSettings = userSettings;
            _goalStyleInfo = goalStyleInfo;
            _time = time;
            _wsjfEvents = wsjfEvents;
            _sidePanelSettings = sidePanelSettings;
            _configStorage = configStorage;
        }

        /// <summary>
        /// The delivery progress panel is enabled only when three things are all true: the
        /// "ContinuumFeatures" feature is visible, the global delivery insights config is valid,
        /// and the side panel setting allows it for the summary model's runtime type.
        /// </summary>
        public override ActionResult RenderSummary(string oidToken)
        {
            var viewModel = _modelBuilder.Summary(oidToken);
            var viewModelType = viewModel.GetType();
            var deliveryInsightsConfig = _configStorage.GetGlobalConfig();
            var isConfigValid = deliveryInsightsConfig.IsValid;
            var sidePanelEnabled = _sidePanelSettings.ShouldShowEpicDeliveryProgress(viewModelType);
            var isFeatureEnabled = VisibilityExtensions.IsFeatureVisible("ContinuumFeatures") && isConfigValid && sidePanelEnabled;

            ViewData["isEpicDeliveryProgressEnabled"] = isFeatureEnabled;

            if (isFeatureEnabled)
            {
                // Builds the embed URL from the configured instance URL and a fixed layout path.
                // The array is laid out as name, value pairs: the epic token, the configured
                // instance token and the user's theme.
                var continuumInstanceBaseUrl = deliveryInsightsConfig.ContinuumInstanceUrl.AddPathAndQuery(
                    "canvas/elvira/feature_progress/progress.layout",
                    new string[]
                        {
                            "id", oidToken,
                            "token", deliveryInsightsConfig.ContinuumInstanceToken,
                            "theme", _userSettings.Theme
                        });

                ViewData["epicDeliveryProgressURL"] = continuumInstanceBaseUrl.ToString();
                // Both progress entries are set only when the feature is enabled, so the view must
                // handle them being absent.
                ViewData["epicDeliveryProgressRelations"] = _modelBuilder.EpicDeliveryProgressRelations(oidToken);
            }
            
            return base.RenderSummary(oidToken);
        }

        [EstablishAssetContext("oidToken")]
        [HttpGet]
        public ActionResult Dashboard(string oidToken)
        {
            ViewData["assetSummary"] = _modelBuilder.Dashboard(oidToken);

            CreateCommonViewData(oidToken, Url.Action("dashboard", new { oidToken }));

            var epicDates = _query.For<EpicDates>().Retrieve(oidToken);
            // The end date is the planned end, else the scope end, else the current local time.
            // One day is added and the result is cut to midnight, so the whole last day falls
            // inside the range. For example, day 10 at 15:00 becomes day 11 at 00:00.
            var endDate = (epicDates.PlannedEnd ?? epicDates.ScopeEnd ?? _time.LocalNow).AddDays(1).Date;
            // ScopeBegin is not nullable, so a start date always exists even when PlannedStart is
            // empty.
            var startDate = epicDates.PlannedStart ?? epicDates.ScopeBegin;
            // The span in days picks the chart interval. A start of day 1 00:00 and an end of day
            // 9 00:00 gives 8, which uses Week. A span of exactly 7 still uses Day.
            var range = endDate.Subtract(startDate).TotalDays;

            var filters = new Dictionary<string, string>
                {
                    { "epic", oidToken },
                    { "startDate", startDate.ToIsoString() },
                    { "endDate", endDate.ToIsoString() },
                    { "aggregationType", _userSettings.ByCount ? "Count" : "Estimate" },
                    { "interval", range > 7 ? "Week" : "Day" }
                };

            // The filters are handed to the view as one JSON string for the client-side chart.
            ViewData["chartFilters"] = JsonConvert.SerializeObject(filters);

            return ViewWithAppropriateLayout("dashboard");
        }
        
        [EstablishAssetListContext("AssetListContext")]
        public ActionResult MoveToEpicDialog()
        {
            var assetModel = _modelBuilder.MoveToEpic(_ctx.AssetListContext.Token);

            return View("moveToMeWithAssetLookup", assetModel);
        }

        [EstablishAssetListContext("assetListContext")]
        public ActionResult RankByWsjfDialog(string gadgetPath)
        {
            // Records the dialog event with the gadget path before the ranking preview is built.
            _wsjfEvents.RecordWsjfEvent("wsjf_dialog_displayed", gadgetPath);
            ViewData["rankType"] = "Top.Wsjf";
            var assetModel = _modelBuilder.RankByWsjf(_ctx.AssetListContext.Token);

            return View("previewRank", assetModel);
        }

        /// <summary>
        /// Only these asset types are reparented by MoveToMe. Any other selected asset types are
        /// left untouched.
        /// </summary>
        private static readonly string[] TypesToMove = new[] { "Story", "Defect", "TestSet", "Epic" };

        [HttpPost]
        [EstablishAssetListContext("AssetListContext")]
        [EstablishAssetContext("TargetAssetContext")]
        public ActionResult MoveToMe(string targetAssetContext)
        {
            // The target comes from the AssetContext that the attribute builds from the
            // TargetAssetContext parameter. The string parameter itself is not read here.
            var oidOfTarget = _ctx.AssetContext;
            var oidsToMove = _ctx.AssetListContext;

            // All moves go into one batch that shares a single localized change comment.
            var batch = _assetSaver.SaveBatch(ElviRa.Services.SaveReason.SaveAsset, _loc.Resolve("ChangeComment'MoveTo'Epic"));
            // Only the selected assets that are one of TypesToMove and not read-only are loaded.
            // Each one gets the target epic as its Super, and the others are skipped with no
            // error.
            _query.For<WorkitemMoveToEpic>()
                  .Where(s => s.Oid, oidsToMove)
                  .Where(s => s.AssetType, TypesToMove)
                  .Where(s => s.IsReadOnly, false)
                  .Retrieve()
                  .Do(dto => dto.Super = oidOfTarget)
                  .BatchSave(batch);
            // Nothing is saved until the batch is executed.
            batch.Execute();
            
            return new EmptyResult();
        }

        [EstablishAssetContext("oidToken")]
        [HttpGet]
        public ActionResult VisualizeDrilldown(string oidToken)
        {
            // When visualization is disabled for the epic, the request is sent back to its summary
            // page.
            if (!_visualizationService.IsVisualizationEnabled(oidToken))
            {
                return RedirectToAction("Summary", new { oidToken });
            }

            // Remembers this page as the member's default visualization for this asset type, so
            // that Visualize opens it next time.
            _configs.StorePersonal((int)_contextManager.MemberContext.Key,
                            "default-visualization",
                            _contextManager.AssetContext.AssetType.Token,
                            "VisualizeDrilldown");

            ViewData["assetSummary"] = _modelBuilder.Summary(oidToken);

            CreateCommonViewData(oidToken, Url.Action("visualizedrilldown", new { oidToken }));

            return ViewWithAppropriateLayout("visualize");
        }

        [EstablishAssetContext("oidToken")]
        [HttpGet]
        public ActionResult VisualizeTopology(string oidToken)
        {
            if (!_visualizationService.IsVisualizationEnabled(oidToken))
            {
                return RedirectToAction("Summary", new { oidToken });
            }

            _configs.StorePersonal((int)_contextManager.MemberContext.Key,
                "default-visualization",
                _contextManager.AssetContext.AssetType.Token,
                "VisualizeTopology");

            ViewData["assetSummary"] = _modelBuilder.Summary(oidToken);

            CreateCommonViewData(oidToken, Url.Action("visualizetopology", new { oidToken }));

            return ViewWithAppropriateLayout("asset-relationships");
        }

        [EstablishAssetContext("oidToken")]
        [HttpGet]
        public ActionResult Visualize(string oidToken)
        {

            if (!_visualizationService.IsVisualizationEnabled(oidToken)) {
                return RedirectToAction("Summary", new {oidToken});
            }

            // Opens the page stored by VisualizeDrilldown or VisualizeTopology. If none has been
            // stored yet, it opens VisualizeDrilldown.
            var defaultPage =
                _configs.RetrieveString("default-visualization",
                    _contextManager.AssetContext.AssetType.Token, (int) _contextManager.MemberContext.Key) ??
                "VisualizeDrilldown";

            return RedirectToAction(defaultPage, new {oidToken});
        }

        [EstablishAssetContext("oidToken")]
        [HttpGet]
        public JsonResult Relationships(string oidToken, bool showClosed=false)
        {
            // Wraps a number as a { Degree } object so that each hub below gets its own Degree
            // setting.
            Func<int, object> getZoom = degree => new { Degree = degree };
            // The member's saved topology configuration for this asset type, or an empty string
            // when none exists. It is attached to the result after the network is built.
            var config = _configs.RetrieveString("topology", _contextManager.AssetContext.AssetType.Token, (int) _contextManager.MemberContext.Key)?? string.Empty;
            var networks = _d3Service.CreateNode(oidToken)
                .ShowClosed(showClosed)
                .LinkParentEpic(getZoom(144))
                .LinkChildEpicsHub(getZoom(324))
                .LinkDependenciesHub("Epic", getZoom(180))
                .LinkDependantsHub("Epic", getZoom(0))
                .LinkIdeasHub(getZoom(108))
                .LinkTestsHub(getZoom(305));

            // With the modern goal style goals relate to epics, so the goals hub is linked, with
            // no zoom settings.
            if (_goalStyleInfo.GoalStyleSetting == GoalStyle.Modern)
            {
                networks.LinkGoalsHub(null);
            }

            // The simple hubs and the requests hub are added after the optional goals hub. The
            // finished relation list is then passed through CustomizeForEpic before the network is
            // returned.
            var topologyVisualization = networks
                .AddSimpleHub(RelationType.Story, "Subs:Story", getZoom(252))
                .AddSimpleHub(RelationType.Defect, "Subs:Defect", getZoom(285))
                .AddSimpleHub(RelationType.TestSet, "Subs:TestSet", getZoom(216))
                .AddSimpleHub(RelationType.BlockingIssues, "BlockingIssues", getZoom(72))
                .LinkRequestsHub(getZoom(36))
                .RetrieveNetworkWithAdjustment(CustomizeForEpic);
            topologyVisualization.Configuration = config;

            return Json(topologyVisualization, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Edits the relation list of the topology view. The Dependants entry is dropped, even
        /// though the variable is named subs. When a Dependencies entry exists, its label is
        /// localized as a checkbox and a ShowClosed toggle is added after it. SingleOrDefault
        /// throws if a relation type appears more than once.
        /// </summary>
        private void CustomizeForEpic(List<VisualizationCustomizer> relationList)
        {
            var subs = relationList.SingleOrDefault(item => RelationType.Dependants.ToString() == item.RelationType);
            if (subs != null)
                relationList.Remove(subs);

            var dependencies = relationList.SingleOrDefault(item => item.RelationType == RelationType.Dependencies.ToString());
            if (dependencies != null)
            {
                dependencies.Localized = _loc.Resolve("Visualization'" + dependencies.RelationType + "'Checkbox");
                relationList.Add(new VisualizationCustomizer
                    {
                        Localized = _loc.Resolve("Visualization'ShowClosed"),
                        RelationType = "ShowClosed"
                    });
            }
        }

        [EstablishAssetContext("oidToken")]
        [HttpGet]
        public JsonResult Dependants(string oidToken)
        {
            // The node is created with the Dependants relation type. Epic dependants and blocking
            // issues are linked to it.
            var network = _d3Service.CreateNode(oidToken, RelationType.Dependants)
                .LinkDependants("Epic")
                .LinkBlockingIssues()
                .Retrieve();

            return Json(network, JsonRequestBehavior.AllowGet);
        }

        [EstablishAssetContext("oidToken")]
        [HttpGet]
        public JsonResult Dependencies(string oidToken)
        {
            // This mirrors Dependants but walks Epic dependencies instead.
            var root = _d3Service.CreateNode(oidToken, RelationType.Dependencies)
                .LinkDependencies("Epic")
                .LinkBlockingIssues()
                .Retrieve();

            return Json(root, JsonRequestBehavior.AllowGet);
        }

        [EstablishAssetContext("oidToken")]
        [HttpGet]
        public JsonResult Subs(string oidToken, bool showClosed=false)
        {
            // Shows child epics only. The showClosed flag decides whether closed ones are
            // included.
            var network = _d3Service.CreateNode(oidToken)
                .ShowClosed(showClosed)
                .LinkChildEpics()
                .Retrieve();

            return Json(network, JsonRequestBehavior.AllowGet);
        }
        
        [HttpGet]
        public JsonResult Drilldown(string oidToken)
        {
            // Unlike the other JSON actions, this one has no asset context attribute. The
            // breakdown model is retrieved directly by token.
            var drilldown = _query.For<Models.Visualization.DrillDown.BreakdownModel>().Retrieve(oidToken);
            return Json(drilldown, JsonRequestBehavior.AllowGet);
        }

        [EstablishAssetContext("oidToken")]
        [HttpGet]
        public JsonResult Super(string oidToken)
        {
            // Links the parent epic with no Degree setting.
            var network = _d3Service.CreateNode(oidToken)
                .LinkParentEpic(null)
                .Retrieve();

            return Json(network, JsonRequestBehavior.AllowGet);
        }

        [EstablishAssetContext("oidToken")]
        [HttpGet]
        public ActionResult Okrs(string oidToken)
        {
            // Epics allow both objectives and key results to be associated before the shared OKR
            // view is rendered.
            ViewData["canAssociateObjectives"] = true;
            ViewData["canAssociateKeyResults"] = true;

            return RenderOKR(oidToken);
        }

        /// <summary>
        /// Reads only the Epic date fields that the dashboard needs to work out its chart range.
        /// The scope dates come through the epic's Scope relation.
        /// </summary>
        [AssetType("Epic")]
        private class EpicDates : DTO
        {
            [AttributeDefinition("PlannedStart")]
            public DateTime? PlannedStart { get; set; }

            [AttributeDefinition("PlannedEnd")]
            public DateTime? PlannedEnd { get; set; }

            [AttributeDefinition("Scope.BeginDate")]
            public DateTime ScopeBegin { get; set; }

            [AttributeDefinition("Scope.EndDate")]
            public DateTime? ScopeEnd { get; set; }
        }
    }
}
