/*
 * Handles strategic theme pages: a sunburst visualization page, saving each member's sunburst
 * settings, the sunburst data as JSON, and an OKR view. VisualizeSunburst redirects to Summary
 * when visualization is disabled. Otherwise it records the sunburst as the member's default
 * visualization for the asset type and hands the member's stored config string to the view.
 * Sunburst loads the theme's name, number, level and epic IDs in one query, then one hierarchy
 * model per epic, and returns both with the member's by-count setting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using System.Web.Script.Serialization;
using ElviRa.DocumentStorage;
using ElviRa.Retrieval;
using ElviRa.Web.Config;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Framework;
using ElviRa.Web.Models.Visualization.StrategicThemeSunburst;
using ElviRa.Web.Persistence;
using ElviRa.Web.Util;

namespace ElviRa.Web.Controllers
{
    public class StrategicThemeController : AssetController<StrategicThemeModelBuilder>
    {
        private readonly IVisualizationService _visualizationService;
        private readonly IConfigRepository _configs;
        private readonly IContextManager _contextManager;
        private readonly IMappingBuilder _query;
        private readonly IServices _services;
        private readonly IUserSettingsService _userSettings;

        public StrategicThemeController(IAssetRecoveryService assetRecoveryService, StrategicThemeModelBuilder modelBuilder, IVisualizationService visualizationService, IConfigRepository configs, IContextManager contextManager, IMappingBuilder query, IDatabase database, IServices services, IUserSettingsService userSettings) : base(assetRecoveryService, modelBuilder, database)
        {
            _visualizationService = visualizationService;
            _configs = configs;
            _contextManager = contextManager;
            _query = query;
            _services = services;
            _userSettings = userSettings;
        }

        [EstablishAssetContext("oidToken"), HttpGet]
        public ActionResult VisualizeSunburst(string oidToken)
        {
            if (!_visualizationService.IsVisualizationEnabled(oidToken))
            {
                return RedirectToAction("Summary", new { oidToken });
            }
            // Runs before rendering, so opening this page makes it the member's default
            // visualization for this asset type token.
            _configs.StorePersonal((int)_contextManager.MemberContext.Key, "default-visualization", _contextManager.AssetContext.AssetType.Token, "VisualizeSunburst");

            ViewData["assetSummary"] = _modelBuilder.Summary(oidToken);
            // A missing config becomes an empty string, so the view always gets a string.
            ViewData["config"] = _configs.RetrieveString("strategicthemesunburst", "", (int)_contextManager.MemberContext.Key) ?? String.Empty;

            CreateCommonViewData(oidToken, Url.Action("VisualizeSunburst", new { oidToken }));

            return ViewWithAppropriateLayout("visualize");
        }

        public void SaveConfig(StrategicThemeSunburstConfig config)
        {
            var serializer = new JavaScriptSerializer();
            // The config is stored as JSON text under the member's key with an empty second key;
            // VisualizeSunburst later passes this string to the view.
            _configs.StorePersonal((int)_contextManager.MemberContext.Key, "strategicthemesunburst", String.Empty, serializer.Serialize(config));
        }

        [HttpGet]
        public JsonResult Sunburst(string oidToken, bool ignoreClosed = false)
        {
            var strategicTheme = Helper.ToAssetType("StrategicTheme");

            var query = new Query2(Helper.ToOid(oidToken));

            // Bound here so the epic attribute definition below can refer to the theme as
            // $strategicThemeOid in its filter.
            query.FilterContext.Add("$strategicThemeOid", oidToken);

            var stNameAttr = strategicTheme.GetAttributeDefinition("Name");
            var stNumberAttr = strategicTheme.GetAttributeDefinition("Number");
            var levelAttr = strategicTheme.GetAttributeDefinition("Level.Name");
            var epicOidsAttr = strategicTheme.GetAttributeDefinition("Epics[SuperAndUp:Epic.StrategicThemes!=$strategicThemeOid;EffectiveAssetState!=$AssetState].ID");

            // $AssetState is bound only when closed epics are to be ignored; the epic attribute's
            // EffectiveAssetState!=$AssetState filter uses it.
            if (ignoreClosed)
            {
                query.FilterContext.Add("$AssetState", AssetState.Closed);
            }

            query.Selection.Add(stNameAttr);
            query.Selection.Add(stNumberAttr);
            query.Selection.Add(levelAttr);
            query.Selection.Add(epicOidsAttr);

            var stNode = _services.Retrieve(query).Assets;

            // First() throws InvalidOperationException if the query returns no theme. Each epic ID
            // is turned into its string form for the per-epic queries.
            var epicOids = stNode.First().GetAttributeValues(epicOidsAttr).Cast<object>().Select(epicOid => epicOid.ToString());

            IEnumerable<HierarchyEpicModel> hierarchyEpicModels;
            // Both branches bind $AssetState to Closed for each epic query and differ only in the
            // model type. HierarchyActiveEpicModel results are kept in the HierarchyEpicModel
            // sequence.
            if (!ignoreClosed)
            {
                // Select is lazy, so one query per epic runs only when the JSON result is
                // serialized.
                hierarchyEpicModels =
                    epicOids.Select(
                        oid =>
                            _query.For<HierarchyEpicModel>().WithFilterContext("$AssetState", AssetState.Closed).Retrieve(oid));
            }
            else
            {
                var epicList = epicOids.Select(
                        oid =>
                            _query.For<HierarchyActiveEpicModel>().WithFilterContext("$AssetState", AssetState.Closed).Retrieve(oid));

                hierarchyEpicModels = epicList;
            }

            return
                Json(
                    new
                    {
                        Node =
                            new
                            {
                                Name = stNode.First().GetAttributeValue(stNameAttr),
                                Id = stNode.First().GetAttributeValue(stNumberAttr),
                                Level = stNode.First().GetAttributeValue(levelAttr)
                            },
                        Settings = new { ByCount = _userSettings.ByCount },
                        Epics = hierarchyEpicModels
                    }, JsonRequestBehavior.AllowGet);

        }

        public ViewResult Index()
        {
            return View();
        }

        [EstablishAssetContext("oidToken"), HttpGet]
        public ActionResult Okrs(string oidToken)
        {
            // Objectives may be associated on this page but key results may not; both flags are
            // set before RenderOKR builds the result.
            ViewData["canAssociateObjectives"] = true;
            ViewData["canAssociateKeyResults"] = false;
            return RenderOKR(oidToken);
        }
    }

    /// <summary>
    /// Bound from the request by SaveConfig and serialized with JavaScriptSerializer, so the
    /// lowercase property name becomes the JSON key.
    /// </summary>
    public class StrategicThemeSunburstConfig
    {
        public bool ignoreClosed { get; set; }
    }
}
