/*
 * Serves the report and dashboard pages as MVC views. Page reads its five inputs from the request,
 * and GetEmbeddedReport builds fixed embedded settings; both hand off to GetReport, which parses
 * the JSON settings and filter values and picks one of four views. Dashboard parses the same kind
 * of inputs and adds the stored chart layout for the named dashboard. Both paths call
 * AddCommonViewData first, which fills the view data both page kinds need, including localized
 * texts resolved from LocalizationKeys through dmn.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using Newtonsoft.Json;
using ElviRa.Licensing;
using ElviRa.Web.Config;
using ElviRa.Web.DomainServices;
using ElviRa.Web.DomainServices.Reports;
using ElviRa.Web.Framework;
using ElviRa.Web.Gadgets.StoryBoard;
using ElviRa.Web.Helpers;
using ElviRa.Web.Models;
using ElviRa.Web.Models.UI;
using ElviRa.Web.Util;

namespace ElviRa.Web.Controllers
{
    public partial class ReportController : IceNineController
    {
        /// <summary>
        /// Source of the scope, schedule, label and closed-project choices that AddCommonViewData
        /// copies into sessionContext.
        /// </summary>
        private readonly IContextManager _contextManager;
        /// <summary>
        /// Read only for the ShowWeekends and ByCount flags in sessionContext.
        /// </summary>
        private readonly IUserSettingsService _userSettings;
        private readonly IHelpPathService _helpPathService;
        /// <summary>
        /// Registers client scripts; only the interactive report and dashboard paths call it.
        /// </summary>
        private readonly IScriptSite _scriptSite;
        /// <summary>
        /// Only the related asset type of its pivot relation is read, as a string in
        /// systemSettings.
        /// </summary>
        private readonly IStoryBoardService _storyBoardService;
        /// <summary>
        /// Used by dmn to resolve each localization key.
        /// </summary>
        private readonly ILocalizer _localizer;
        /// <summary>
        /// The same store that ReportFilterController writes to. Filters stored there without a
        /// mode land in the empty mode that Dashboard reads.
        /// </summary>
        private readonly IReportFilterStore _filterStore;
        /// <summary>
        /// Supplies the name and URL pairs that become reportApiUrls.
        /// </summary>
        private readonly IFindReportQueries _queries;
        /// <summary>
        /// Builds only the URL of the ReportConfiguration route, appended after the query URLs.
        /// </summary>
        private readonly IUrlHelper _urlHelper;
        /// <summary>
        /// Provides the scope dates and durations for sessionContext and the contextual help key
        /// for the current request.
        /// </summary>
        private readonly IReportService _reportService;
        private readonly ITeamRoomService _teamRoomService;

        /// <summary>
        /// Only stores its dependencies; nothing is fetched until an action runs.
        /// </summary>
        public ReportController(IContextManager contextManager, IUserSettingsService userSettings, IHelpPathService helpPathService, 
            IScriptSite scriptSite, ILocalizer localizer, IReportFilterStore filterStore, IStoryBoardService storyBoardService, IFindReportQueries queries, 
            IUrlHelper urlHelper, IReportService reportService, ITeamRoomService teamRoomService)
        {
            _contextManager = contextManager;
            _userSettings = userSettings;
            _helpPathService = helpPathService;
            _scriptSite = scriptSite;
            _storyBoardService = storyBoardService;
            _localizer = localizer;
            _filterStore = filterStore;
            _queries = queries;
            _urlHelper = urlHelper;
            _teamRoomService = teamRoomService;
            _reportService = reportService;
        }

        [EstablishRoomContext]
        public ViewResult Page()
        {
            // The Request indexer returns null for a name that is absent, and GetReport turns a
            // null id, settings or filter values into its defaults.
            var report = Request["report"];
            var type = Request["type"];
            var id = Request["id"];
            var filterValues = Request["filterValues"];
            var settings = Request["settings"];

            // Page adds nothing of its own; every rule about defaults and view choice lives in
            // GetReport.
            return GetReport(report, type, id, filterValues, settings);
        }

        [EstablishRoomContext]
        public ViewResult GetEmbeddedReport(string report, string type, string filters, bool applyInlineDefaults)
        {
            // Embedded reports always run in "embedded" mode. Each caller filter is wrapped as
            // {"value": v}, the same shape as the mode entry.
            var modeSettings = new Dictionary<string, object>
            {
                {"mode", new Dictionary<string, object> {{"value", "embedded"}}}
            }; 
            
            // For example, filters {"status":"Open"} give
            // {"mode":{"value":"embedded"},"status":{"value":"Open"}}. With null filters only the
            // mode entry is sent.
            if (filters != null)
            {
                // Every filter value must be a string. A filter key named "mode" would throw on
                // Add because that key already exists.
                var filterObj = JsonConvert.DeserializeObject<Dictionary<string, string>>(filters);
                // Keys are added in the order the JSON gives them, after the mode entry.
                foreach (var pair in filterObj)
                {
                    // Deserializing to string values means a non-string filter value, such as a
                    // number or object, makes DeserializeObject throw before anything is added.
                    modeSettings.Add(pair.Key, new Dictionary<string, object> {{"value", pair.Value}});
                }
            }

            // "embedded" set to true makes GetReport choose a raw view. autoRun here travels
            // inside reportSettings, while the autoRun flag in sessionContext stays false on this
            // path.
            var settings = new Dictionary<string, object>
            {
                {"autoRun", true},
                {"embedded", true},
                {"applyInlineDefaults", applyInlineDefaults}
            };

            // The report name is passed again as the id, so an embedded report's reportId is its
            // name. Both dictionaries are serialized so that GetReport parses them the same way as
            // request input.
            return GetReport(
                report, 
                type, 
                report, 
                JsonConvert.SerializeObject(modeSettings), 
                JsonConvert.SerializeObject(settings)
            );
        }

        /// <summary>
        /// GetReport is both an action and the shared path for Page and GetEmbeddedReport; when
        /// they call it directly, only the caller's own attributes have run.
        /// </summary>
        [EstablishRoomContext]
        public ViewResult GetReport(string report, string type, string id, string filterValues, string settings)
        {
            // A missing id falls back to the report name, so the view always gets a reportId.
            if (id == null) id = report;

            // Null settings or filter values become empty dictionaries, so the code below never
            // tests for null.
            var settingsObject = settings != null
                ? JsonConvert.DeserializeObject<Dictionary<string, object>>(settings)
                : new Dictionary<string, object>();

            // Nested JSON objects, such as the {"value": v} entries, come back as Json.NET tokens
            // rather than dictionaries, and the view receives them in that form. Malformed JSON
            // makes DeserializeObject throw.
            var filterValuesObject = filterValues != null 
                ? JsonConvert.DeserializeObject<Dictionary<string, object>>(filterValues)
                : new Dictionary<string, object>();

            // Passes false, so report pages never ask to auto-run through sessionContext; embedded
            // reports carry autoRun in reportSettings instead.
            AddCommonViewData(settingsObject, filterValuesObject, false);

            // An empty dictionary, so the views get an object rather than null here.
            ViewData["inline"] = new Dictionary<string, object> {};
            ViewData["report"] = report;
            ViewData["reportId"] = id;
            // The help key depends on the current request, so the link can differ for each report.
            ViewData["helpLink"] = _helpPathService.HelpUrl(_reportService.ContextualHelpKey(Request));
            // Print buttons are turned on for every report, embedded or not.
            ViewData["printing"] = new PrintingModel { ShowPrintButtons = true };

            // The cast throws if "embedded" is present but not a bool. The embedded path skips the
            // asset lookup script because embedded reports are not interactive.
            if (settingsObject.ContainsKey("embedded") && (bool)settingsObject["embedded"]) // non-interactive report view
                return View(type == "Old" ? "ReportRaw" : "ReportRaw_Redux"); // embedded report

            // Reached only for interactive reports, because the embedded case has already
            // returned.
            _scriptSite.Uses("JALVERIA.AssetLookup");

            // A type of exactly "Old" picks the older view; any other value, including null, picks
            // the Redux view.
            return View(type == "Old" ? "Report" : "Report_Redux");
        }

        /// <summary>
        /// Optional parameters bind from the request when present; absent ones keep these defaults,
        /// so autoRun is off unless the caller asks for it.
        /// </summary>
        [EstablishRoomContext]
        public ViewResult Dashboard(
            string dashName,
            string type = "",
            IEnumerable<string> grids = null,
            string gridStyle = null,
            bool autoRun = false,
            string filterValues = null,
            string settings = null
        )
        {
            // Same parsing as GetReport: null becomes an empty dictionary, and malformed JSON
            // throws.
            var settingsObject = settings != null
                ? JsonConvert.DeserializeObject<Dictionary<string, object>>(settings)
                : new Dictionary<string, object>();

            // Unlike GetReport, filter values here come only from the caller and are not merged
            // with the stored dashboard values read below.
            var filterValuesObject = filterValues != null 
                ? JsonConvert.DeserializeObject<Dictionary<string, object>>(filterValues)
                : new Dictionary<string, object>();

            // The caller's autoRun is passed through, so a dashboard can start running as soon as
            // it loads.
            AddCommonViewData(settingsObject, filterValuesObject, autoRun);

            // Saved chart layout for this dashboard, read in the default empty mode.
            var roomSettings = _filterStore.Retrieve(dashName, new List<string> {"charts", "currentDashboardChartID"}, "");

            // The dashboard name is also the key under which its chart layout is stored in the
            // filter store.
            ViewData["dashboard"] = dashName;
            // Copied to an array, so the view always gets an array, empty when no grids are given.
            ViewData["grids"] = grids != null ? grids.ToArray() : new string[]{};
            // Null becomes an empty string, so the view never tests for null.
            ViewData["gridStyle"] = gridStyle ?? string.Empty;
            // An empty stored value becomes an empty JSON array, so the client can always parse
            // it.
            ViewData["charts"] = roomSettings["charts"] == "" ? "[]" : roomSettings["charts"];
            // Anything that isn't a number, including empty, selects chart 0.
            ViewData["currentDashboardChartID"] = int.TryParse(roomSettings["currentDashboardChartID"], out var roomChartId) ? roomChartId : 0;

            // Dashboards are interactive, so they load the same lookup script as interactive
            // report pages.
            _scriptSite.Uses("JALVERIA.AssetLookup");

            // Dashboards have a single view, whatever the inputs.
            return View("Dashboard_Redux");
        }

        /// <summary>
        /// View data that the report and dashboard pages share: system settings, the session
        /// context (scope dates, user choices and the caller's settings and filter values), the
        /// report query URLs and the localized report texts.
        /// </summary>
        private void AddCommonViewData(Dictionary<string, object> settings, Dictionary<string, object> filterValues, bool autoRun)
        {
            // Fetched once and read field by field below, so all scope values come from a single
            // call.
            var scopeParams = _reportService.GetScopeParams();
            // Edition and pivot type are sent as strings so the client can compare them without
            // knowing the server types.
            ViewData["systemSettings"] = new Dictionary<string, object>
            {
                { "edition", LicensingSettings.Edition.ToString() },
                { "effortTracking", Global.EffortTracking },
                { "storyboardPivotRelationType", _storyBoardService.PivotRelation.RelatedAssetType.ToString() },
            };
            // isSingleLevel is the inverse of ScopeRollup: with rollup on it is false.
            // reportSettings and filterValues hold the parsed caller dictionaries unchanged, and
            // autoRun is the flag passed in.
            ViewData["sessionContext"] = new Dictionary<string, object>
            {
                { "primaryScopeContext", _contextManager.PrimaryScopeContext.Token },
                { "primaryScopeBeginDate", scopeParams.primaryScopeBeginDate },
                { "primaryScopeEndDate", scopeParams.primaryScopeEndDate },
                { "duration", scopeParams.primaryScopeDuration },
                { "scopeContextBeginDate", scopeParams.scopeContextBeginDate },
                { "scopeContextEndDate", scopeParams.scopeContextEndDate },
                { "scopeContextDuration", scopeParams.scopeContextDuration },
                { "scopeHasChildren", scopeParams.scopeHasChildren },
                { "showClosedProjects", _contextManager.ShowClosedProjects },
                { "userSchedule", _contextManager.UserSelectedSchedule.Token },
                { "projectSchedule", _contextManager.ScheduleContext.Token },
                { "isSingleLevel", !_contextManager.ScopeRollup },
                { "program", _contextManager.ScopeLabelContext.Token },
                { "showWeekends", _userSettings.ShowWeekends },
                { "byCount", _userSettings.ByCount },
                { "reportSettings", settings },
                { "filterValues", filterValues },
                { "autoRun", autoRun }
            };
            // Same {name, url} shape as the entries the report views append.
            ViewData["reportApiUrls"] = _queries.GetQueryUrlList()
                .Select(pair => new { name = pair.Key, url = pair.Value })
                .Concat(new[] { new { name = "Configuration", url = _urlHelper.HttpRouteUrl("ReportConfiguration", null) } })
                .ToList();
            // Distinct is needed because ToDictionary throws on a duplicate key. Every key is
            // resolved through dmn each time this runs, so the texts are never cached in this
            // class.
            ViewData["localizations"] = new LocalizationModel
            {
                name = "reports",
                localizations = LocalizationKeys.Distinct().ToDictionary(key => key, dmn)
            };
        }

        /// <summary>
        /// Keys of the localized strings that the report pages use. Each segment is separated by an
        /// apostrophe, and a key must match its resource entry exactly.
        /// </summary>
        private static readonly List<string> LocalizationKeys = new List<string>
        {
            "ActivityTrendGraph\'Measure",
            "ActivityTrendGraph\'Title",
            "All\'Member",
            "All\'Timebox",
            "AssetType\'AssetType",
            "AssetType\'EpicCategory",
            "AssetType\'StoryCategory",
            "Capacity",
            "CapacityPlanningTeamLoadTrendGraph\'Title",
            "Checkbox\'Allocate",
            "Checkbox\'Show Active",
            "Checkbox\'Show All Projects",
            "Checkbox\'Show Closed Workitems",
            "Checkbox\'Show Closed Projects",
            "Checkbox\'Show Only Closed Defects",
            "Checkbox\'Show Inactive Teams",
            "ClassOfService",
            "ColumnHeading\'OpenStoryCount",
            "ColumnTitle\'Date",
            "Count",
            "Crosstab\'Filter\'Estimate",
            "Crosstab\'Filter\'Swag",
            "CycleTime",
            "CycleTimeGraph\'Measure",
            "CycleTimeGraph\'Series\'0",
            "CycleTimeGraph\'Title",
            "CycleTimeGraph\'ZTag\'0",
            "Defect",
            "Difference",
            "Duration",
            "Effort",
            "Epic",
            "Error\'Dashboard\'General",
            "Error\'Member\'Load\'NoData",
            "Error\'Reports\'Team\'EstimateCapacity\'NoEpics",
            "Error\'Reports\'Team\'EstimateCapacity\'NoScopeEndDate",
            "Estimate",
            "EstimateTrend\'Measure",
            "EstimateTrend\'Series\'0",
            "EstimateTrend\'Series\'1",
            "EstimateTrend\'Series\'2",
            "EstimateTrend\'Series\'3",
            "EstimateTrend\'Title",
            "Label\'Additional Estimate",
            "Label\'Additions",
            "Label\'Aggregation Type",
            "Label\'Changed Estimate",
            "Label\'Changes",
            "Label\'Cycle\'End",
            "Label\'Cycle\'Start",
            "Label\'Defect Count",
            "Label\'Deleted Estimate",
            "Label\'Deletions",
            "Label\'End",
            "Label\'EndDate",
            "Label\'EpicCount",
            "Label\'Estimate Sum",
            "Label\'Estimate",
            "Label\'Grouping",
            "Label\'Net Change",
            "Label\'NoScheduleSelected",
            "Label\'ProgramPredictability\'ScopeMustHaveChildren",
            "Label\'Priority",
            "Label\'ReleaseForecasting\'Average",
            "Label\'ReleaseForecasting\'Complete\'Estimate",
            "Label\'ReleaseForecasting\'Complete\'Count",
            "Label\'ReleaseForecasting\'Forecast",
            "Label\'ReleaseForecasting\'Insufficient\'Data",
            "Label\'ReleaseForecasting\'Optimistic",
            "Label\'ReleaseForecasting\'Pessimistic",
            "Label\'ReleaseForecasting\'Planned",
            "Label\'ReleaseForecasting\'Planned\'End\'Date",
            "Label\'ReleaseForecasting\'Priority",
            "Label\'ReleaseForecasting\'Remaining",
            "Label\'ReleaseForecasting\'Remaining\'Estimate",
            "Label\'ReleaseForecasting\'Remaining\'Count",
            "Label\'ReleaseForecasting\'Remaining\'Manual",
            "Label\'ReleaseForecasting\'Remaining\'Periods",
            "Label\'ReleaseForecasting\'Remaining\'Periods\'Overdue",
            "Label\'ReleaseForecasting\'Slice\'Remaining",
            "Label\'ReleaseForecasting\'StartDateInTheFuture",
            "Label\'ReleaseForecasting\'Theme",
            "Label\'ReleaseForecasting\'Total",
            "Label\'ReleaseForecasting\'Velocity",
            "Label\'ReleaseForecasting\'UnEstimated",
            "Label\'ReleaseForecasting\'WorkitemType",
            "Label\'ScopeDeleted",
            "Label\'Start",
            "Label\'StartDate",
            "Label\'Summary",
            "Label\'Total Estimate",
            "Label\'ValueScale",
            "Label\'Workitem Count",
            "Label\'X Axis",
            "Legend\'Closed Estimate",
            "Legend\'Detail Estimate",
            "Legend\'Done",
            "Legend\'Failed",
            "Legend\'Not Run",
            "Legend\'Passed",
            "Legend\'Open Estimate",
            "Legend\'ToDo",
            "Link\'Sprint Burndown",
            "Member",
            "MemberActualColHeader",
            "MemberLabel",
            "MemberName",
            "Name\'Reports\'Dashboards\'MemberGroup",
            "Name\'Reports\'Dashboards\'Project",
            "Name\'Reports\'Dashboards\'Theme",
            "Name\'Reports\'Dashboards\'Iteration",
            "Name\'Reports\'Dependencies",
            "Name\'Reports\'Dashboards\'Member",
            "Name\'Reports\'EpicDependencies",
            "Name\'Reports\'Member\'Actuals",
            "Name\'Reports\'Scope Change\'Scope",
            "Name\'Reports\'Team\'EstimateCapacity",
            "Name\'Reports\'Trend\'Cumulative Flow",
            "Name\'Reports\'Trend\'Cumulative Flow\'Epic",
            "Name\'Reports\'Trend\'Defect Priority",
            "Name\'Reports\'Trend\'Defect Resolution",
            "Name\'Reports\'Trend\'Defect Status",
            "Name\'Reports\'Trend\'Effort",
            "Name\'Reports\'Trend\'Rollup Cumulative Flow",
            "Name\'Reports\'Trend\'Rollup Cumulative Flow\'Epic",
            "Name\'Reports\'Trend\'Workitem Cumulative Flow",
            "Name\'Reports\'Velocity\'Total",
            "Name\'Reports\'Velocity\'Project",
            "Name\'Reports\'Velocity\'Status",
            "Name\'Reports\'Velocity\'Priority",
            "Name\'Reports\'Velocity\'Category",
            "Name\'Reports\'Velocity\'Risk",
            "None",
            "Number",
            "Owners",
            "Planned",
            "PlanningVelocityTrendGraph\'Series\'0",
            "PlanningVelocityTrendGraph\'Series\'1",
            "PlanningVelocityTrendGraph\'Series\'2",
            "PlanningVelocityTrendGraph\'Series\'3",
            "PlanningVelocityTrendGraph\'Series\'4",
            "PlanningVelocityTrendGraph\'Series\'5",
            "PlanningVelocityTrendGraph\'Series\'6",
            "PlanningVelocityTrendGraph\'Series\'7",
            "Plural\'Day",
            "Plural\'Defect",
            "Plural\'Epic",
            "Plural\'Member",
            "Plural\'Month",
            "Plural\'Story",
            "Plural\'Task",
            "Plural\'Test",
            "Plural\'TestSet",
            "Plural\'Timebox",
            "Plural\'Week",
            "Plural\'Workitem",
            "Priority",
            "ProjectBurndown\'Title",
            "ReleaseBurndownGraph\'Title",
            "Remaining",
            "Report\'Error\'NoData",
            "Resolution",
            "Risk",
            "RollupState",
            "RollupState\'Label",
            "Scope",
            "Status",
            "Story",
            "Story Estimate",
            "StrategicTheme",
            "Swag",
            "Team",
            "TestSet",
            "TestTrendGraph\'Title",
            "Theme",
            "Timebox",
            "Title",
            "Total",
            "Title\'Actuals by Project",
            "Title\'Burndown by Project",
            "Title\'Burndown - Tracking",
            "Title\'Member - Load Total",
            "Title\'Member - Load By Scope Total",
            "Title\'Member Dashboard Project Summary",
            "Title\'No Results To Display",
            "Title\'Reports\'Member\'LoadTrend",
            "Title\'End Timebox",
            "Title\'Project Summary",
            "Title\'Program Summary",
            "Title\'Progress",
            "Title\'Reports\'MemberLabel\'LoadTrend",
            "Title\'Start Timebox",
            "Title\'Team - Burndown",
            "Title\'Team - WorkitemTrend",
            "Title\'Team - TestTrend",
            "Title\'Velocity - Total By Date",
            "Unit\'Done\'Grid",
            "Unit\'Done\'Report",
            "Unit\'Effort\'Report",
            "Unit\'Estimate\'Short",
            "Unit\'Items",
            "Unit\'Size\'Short",
            "Unit\'ToDo\'Long",
            "V1Report\'Defect\'Trend",
            "V1Report\'Previous\'Days",
            "V1Reports\'All",
            "V1Reports\'Dependency\'Direction",
            "V1Reports\'Direction\'Downstream",
            "V1Reports\'Direction\'Upstream",
            "V1Reports\'MemberActualsTrend",
            "V1Reports\'MemberCompletionTrend",
            "V1Reports\'IdealLine",
            "V1Reports\'Interval",
            "V1Reports\'Interval\'Plural",
            "V1Reports\'TestCount",
            "V1Reports\'Upstream\'Team",
            "V1Reports\'Downstream\'Team",
            "V1Reports\'Upstream\'Status",
            "V1Reports\'Downstream\'Status",
            "V1Reports\'Upstream\'Priority",
            "V1Reports\'Downstream\'Priority",
            "V1Report\'Open\'Defects",
            "V1Report\'Total\'Defects",
            "V1Report\'Total\'Estimate",
            "V1Report\'Open\'Issues",
            "V1Report\'Total\'Stories",
            "Velocity",
            "Workitem",
            "Release",
            "Name\'Reports\'ProgramPredictability",
            "Title\'Reports\'ProgramPredictability",
            "Reports\'ProgramPredicability\'OverallAverage",
            "Reports\'ProgramPredicability\'TargetPercentage",
            "V1Reports\'Upstream\'Timebox",
            "V1Reports\'Downstream\'Timebox",
            "V1Reports\'Epic\'Count",
            "Checkbox\'Show Closed Issues",
            "Name\'Reports\'Trend\'Issue",
            "Label\'Issue Count",
            "DetailEstimateTrendGraph\'Title",
            "Label\'Request Count",
            "Title\'Trend - Request Status",
            "Checkbox\'Show Inactive Requests",
            "AssetType\'TestSuite",
            "Title\'Trend - External Test Status",
            "ActiveUsersTrendGraph\'Title",
            "ActiveUsersTrendGraph\'Measure",
            "Label\'NoMemberLabelsExist",
            "StartOfDay",
            "EndOfDay",
            "%ScopeRollupEstimateCompleteColumn",
            "TimeSheet\'Report\'Audit\'Title",
            "Report\'Error\'PeriodShouldBeInRange",
            "Report\'Error\'MustBeNumeric"
        };

        /// <summary>
        /// Resolves a localization key for the current user.
        /// </summary>
        string dmn(string key) => _localizer.Resolve(key);
    }
}
