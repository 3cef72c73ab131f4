/*
 * Serves the program and value stream board pages, their panels and the JSON data behind them.
 * Programboard and ValueStreamBoard put their own entries into ViewData and then call the private
 * DependencyBoard method. That method adds the shared settings, session context, localized strings
 * and report API URLs, and renders the view named after the board. The panel and Get actions hand
 * off to the dependency board service. GetProgramBoardTeamData answers client calls made through a
 * URL that DependencyBoard publishes. IsProgramBoardFirstTimeView and UpdateConfiguration read and
 * write stored configuration through the config repository.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using ElviRa.DocumentStorage;
using ElviRa.Licensing;
using ElviRa.Model;
using ElviRa.ServiceLocator;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Config;
using ElviRa.Web.DomainServices;
using ElviRa.Web.DomainServices.Reports;
using ElviRa.Web.DomainServices.DependencyBoard;
using ElviRa.Web.Framework;
using ElviRa.Web.Gadgets.StoryBoard;
using ElviRa.Web.Helpers;
using ElviRa.Web.Models;
using ElviRa.Web.Util;
using IUrlHelper = ElviRa.Web.Helpers.IUrlHelper;

namespace ElviRa.Web.Controllers
{
    /// <summary>
    /// Controller for both dependency-style boards, their iteration planning panel and the board
    /// configuration posted by the client.
    /// </summary>
    public class DependencyBoardController : IceNineController
    {
        private readonly IContextManager _contextManager;
        private readonly IUserSettingsService _userSettings;
        private readonly IHelpPathService _helpPathService;
        private readonly IScriptSite _scriptSite;
        private readonly IStoryBoardService _storyBoardService;
        private readonly ILocalizer _localizer;
        private readonly IFindReportQueries _queries;
        private readonly IUrlHelper _urlHelper;
        private readonly IUrlResolver _urlResolver;
        private readonly IConfigRepository _configRepository;
        private readonly IReportService _reportService;
        private readonly IDependencyBoardService _dependencyBoardService;

        /// <summary>
        /// Realm for per-member config entries. The same "FirstTimeView" flag is stored under it
        /// for both boards, because both board actions go through DependencyBoard.
        /// </summary>
        private const string ConfigTypeRealm = "ProgramBoard";

        /// <summary>
        /// Every collaborator is injected and stored as given; nothing is resolved lazily here.
        /// </summary>
        public DependencyBoardController(
        IContextManager contextManager, 
        IUserSettingsService userSettings,
        IHelpPathService helpPathService,
        IScriptSite scriptSite,
        ILocalizer localizer,
        IStoryBoardService storyBoardService,
        IFindReportQueries queries,
        IUrlHelper urlHelper,
        IUrlResolver urlResolver,
        IConfigRepository configRepository,
        IReportService reportService,
        IDependencyBoardService dependencyBoardService)
        {
            _contextManager = contextManager;
            _userSettings = userSettings;
            _helpPathService = helpPathService;
            _scriptSite = scriptSite;
            _storyBoardService = storyBoardService;
            _localizer = localizer;
            _queries = queries;
            _urlHelper = urlHelper;
            _urlResolver = urlResolver;
            _configRepository = configRepository;
            _reportService = reportService;
            _dependencyBoardService = dependencyBoardService;
        }

        /// <summary>
        /// Shared builder for both board pages. The board value is placed in sessionContext and is
        /// also used as the view name. rowAssetType tells the client which asset type forms the
        /// rows: callers pass "Team" or "Scope".
        /// </summary>
        private ViewResult DependencyBoard(string board, string rowAssetType, bool isPopOut = false)
        {
            // Fetched once, then used for all the begin date, end date and duration values below.
            var scopeParams = _reportService.GetScopeParams();            
            ViewData["systemSettings"] = new Dictionary<string, object>
            {
                { "edition", LicensingSettings.Edition.ToString() },
                { "effortTracking", Global.EffortTracking },
                { "storyboardPivotRelationType", _storyBoardService.PivotRelation.RelatedAssetType.ToString() },
            };
            // "programSelected" and "program" both carry the ScopeLabelContext token, and
            // isSingleLevel is the negation of ScopeRollup. numberOfSchedules counts the schedules
            // in the scope context only when the user has not selected one; otherwise it is 1.
            ViewData["sessionContext"] = new Dictionary<string, object>
            {
                { "primaryScopeContext", _contextManager.PrimaryScopeContext.Token },
                { "primaryScopeBeginDate", scopeParams.primaryScopeBeginDate },
                { "primaryScopeEndDate", scopeParams.primaryScopeEndDate },
                { "duration", scopeParams.primaryScopeDuration },

                { "programSelected", _contextManager.ScopeLabelContext.Token },
                { "scopeContextBeginDate", scopeParams.scopeContextBeginDate },
                { "scopeContextEndDate", scopeParams.scopeContextEndDate },
                { "scopeContextDuration", scopeParams.scopeContextDuration },

                { "showClosedProjects", _contextManager.ShowClosedProjects },
                { "userSchedule", _contextManager.UserSelectedSchedule.Token },
                { "projectSchedule", _contextManager.ScheduleContext.Token },                
                { "isSingleLevel", !_contextManager.ScopeRollup },

                { "program", _contextManager.ScopeLabelContext.Token },
                { "showWeekends", _userSettings.ShowWeekends  },
                { "byCount", _userSettings.ByCount },
                { "rowAssetType", rowAssetType },
                { "board", board },
                { "numberOfSchedules", (_contextManager.UserSelectedSchedule.IsNull) ? _reportService
                                                            .GetSchedulesInContext(_contextManager.ScopeContext).Count : 1 }
            };
            // This call has a side effect: the first time it is true it stores false. A member
            // therefore sees true on exactly one board load, on whichever board is opened first.
            ViewData["isFirstTime"] = IsProgramBoardFirstTimeView();
            ViewData["isPopOut"] = isPopOut;

            // Every key is resolved through the localizer and sent to the client as the "reports"
            // localization set. Add a key here for any string the board script needs. A duplicate
            // key would make ToDictionary throw an ArgumentException.
            var translations = new List<string>
            {
                "Title'Burndown - Tracking",
                "EstimateTrend'Title",
                "V1Report'Defect'Trend",
                "Link'Sprint Burndown",
                "TestTrendGraph'Title",
                "Name'Reports'Velocity'Total",
                "Name'Reports'Trend'Defect Priority",
                "ProjectBurndown'Title",
                "Plural'Day",
                "Plural'Week",
                "Plural'Month",
                "Label'Workitem Count",
                "Label'Estimate Sum",
                "Label'StartDate",
                "Label'Duration",
                "Label'Period",
                "Plural'Story",
                "Plural'Defect",
                "Plural'TestSet",
                "V1Reports'All",
                "Checkbox'Show All Projects",
                "Checkbox'Show Closed Workitems",
                "Checkbox'IgnoreSchedule",
                "Checkbox'UseSchedule",
                "Label'Aggregation Type",
                "Workitem",
                "Scope",
                "Team",
                "Theme",
                "Timebox",
                "ColumnTitle'Date",
                "Label'Total Estimate",
                "Legend'Open Estimate",
                "Legend'ToDo",
                "Plural'Timebox",
                "V1Reports'TestCount",
                "Label'Defect Count",
                "Duration",
                "Menu'Reports'Trend'Cumulative Flow",
                "V1Report'Previous'Days",
                "Title'Start Timebox",
                "Title'End Timebox",
                "Epic",
                "Owner",
                "StrategicTheme",
                "CycleTimeGraph'Title",
                "CycleTimeGraph'Measure",
                "CycleTimeGraph'Series'0",
                "V1Reports'Interval",
                "Label'Cycle'Start",
                "Label'Cycle'End",
                "Label'X Axis",
                "Label'Priority",
                "AssetType'AssetType",
                "CycleTimeGraph'ZTag'0",
                "CycleTime",
                "ClassOfService",
                "Story Estimate",
                "Member",
                "Name'Reports'Trend'Cumulative Flow",
                "Label'NoScheduleSelected",
                "Label'ScopeDeleted",
                "Schedule",
                "Link'Add Epic",
                "Menu'Planning'Release Board",
                "Menu'Planning'Value Stream Board",
                "Tooltip'image'unplanned",
                "Report'Error'ProgramBoardBadData",
                "Report'Error'ProgramBoardNoData",
                "Checkbox'Show Closed Iterations",
                "Plural'Milestone",
                "Swag",
                "Report'Error'MustBeNumeric",
                "Report'Error'PeriodShouldBeInRange"
            };

            // Produces a list of {query, url} pairs: the report query URLs plus two extra entries
            // for the configuration route and this controller's GetProgramBoardTeamData action.
            // The anonymous types on both sides must keep the same property names and order, or
            // Concat will not compile.
            ViewData["reportApiUrls"] = _queries.GetQueryUrlList()
                .Select(pair => new { query = pair.Key, url = pair.Value })
                .Concat(new[]{
                   new { query = "Configuration", url = _urlHelper.HttpRouteUrl("ReportConfiguration", null) },
                   new { query = "GetProgramBoardTeamData", url = _urlHelper.Action("GetProgramBoardTeamData", "DependencyBoard") }
                })
            .ToList();
            // Each translation key maps to its resolved text, so the client looks strings up by
            // the same keys listed above.
            ViewData["localizations"] = new LocalizationModel()
            {
                name = "reports",
                localizations = translations.ToDictionary(key => key, key => _localizer.Resolve(key))
            };
            // The epic modal config is URI-escaped because it travels as a query string value
            // inside the link.
            ViewData["addEpicHref"] = "modalwithoutcontext:/Widgets/Details/AddWorkitemWithoutContextAndTitle?Mode=AddOne&NewType=Epic&config=" 
                                      + Uri.EscapeDataString(ElviRa.Web.Models.ActionMenus.EpicAddChildEpicAction.ModalConfig());
            // The help key is derived from the current request, so the help link follows the page
            // being served.
            ViewData["helpLink"] = _helpPathService.HelpUrl(_reportService.ContextualHelpKey(Request));
            // Carriage returns and line feeds in the serialized JSON are replaced with spaces, so
            // the value reaches the view as a single line of text.
            ViewData["SVGDefaults"] = _reportService.GetSVGDefaults().ToJsonString().Replace('\r', ' ').Replace('\n', ' ');
            _scriptSite.Uses("V1.AssetLookup");

            // The view name equals the board argument, so the views are "Programboard" and
            // "ValueStreamBoard".
            return View(board);
        }

        /// <summary>
        /// Team-row board. The exclusive localization and pop-out link are set before delegating,
        /// so they sit in ViewData alongside the shared entries.
        /// </summary>
        public ViewResult Programboard(bool isPopOut = false)
        {
            ViewData["exclusiveLocalizations"] = new { key = "Menu'Planning'Release Board" };
            ViewData["PopoutLink"] = _urlResolver.PagePath("ProgramBoardPopOutPage");
            return DependencyBoard("Programboard", "Team", isPopOut);
        }

        /// <summary>
        /// Scope-row board; otherwise the same as Programboard, except for its own localization key
        /// and pop-out page.
        /// </summary>
        public ViewResult ValueStreamBoard(bool isPopOut = false)
        {
            ViewData["exclusiveLocalizations"] = new { key = "Menu'Planning'Value Stream Board" };
            ViewData["PopoutLink"] = _urlResolver.PagePath("ValueStreamBoardPopOutPage");
            return DependencyBoard("ValueStreamBoard", "Scope", isPopOut);
        }

        /// <summary>
        /// Renders the dependency board panel with the service's data in ViewData["model"]. It
        /// makes the same service call as GetDependencyBoardData, which returns that data as JSON
        /// instead.
        /// </summary>
        [EstablishRoomContext]
        public ViewResult DependencyBoardPanel(bool isPanel = false, bool isPopout = false)
        {
            var model = _dependencyBoardService.GetDependencyBoardData(isPanel, isPopout);
            ViewData["model"] = model;
            ViewData["isPopout"] = isPopout;
            return View();
        }
        
        /// <summary>
        /// View counterpart of GetIterationPlanningBoardData, with the model passed through
        /// ViewData.
        /// </summary>
        [EstablishRoomContext]
        public ViewResult IterationPlanningBoardPanel()
        {
            var model = _dependencyBoardService.GetIterationPlanningBoardData();
            ViewData["model"] = model;
            return View();
        }

        /// <summary>
        /// JSON form of the panel data, serialized in MVC style by JsonNetResult.
        /// </summary>
        [EstablishRoomContext]
        public JsonNetResult GetDependencyBoardData(bool isPanel = false, bool isPopout = false)
        {
            return new JsonNetResult(
                _dependencyBoardService.GetDependencyBoardData(isPanel, isPopout),
                JsonSerializerStyle.MvcStyle);
        }

        [EstablishRoomContext]
        public JsonNetResult GetIterationPlanningBoardData()
        {
            return new JsonNetResult(
                _dependencyBoardService.GetIterationPlanningBoardData(),
                JsonSerializerStyle.MvcStyle);
        }

        /// <summary>
        /// inputTeams is a comma-separated list, so "a,b" yields two entries, each converted with
        /// Helper.ToOid. An empty string still yields one empty entry, and a null value throws on
        /// Split. The result is a raw JSON string from Newtonsoft defaults rather than a
        /// JsonNetResult.
        /// </summary>
        public string GetProgramBoardTeamData(string inputTeams)
        {
            var teamsList = inputTeams.Split(',');

            var teamOids = new OidCollection(teamsList.Select(x => Helper.ToOid(x)).ToList());

            // Team data is limited to the current scope context, not a scope passed by the client.
            var scopeContext = _contextManager.ScopeContext;

            var programBoardTeamData = _reportService.GetProgramBoardTeamData(teamOids, scopeContext);
            return Newtonsoft.Json.JsonConvert.SerializeObject(programBoardTeamData);
        }

        /// <summary>
        /// Reads the member's nullable flag and treats a missing value as true. When the flag is
        /// true it stores false before returning, so it is true on the first load and false on the
        /// next (missing → true, then stored false → false).
        /// </summary>
        private bool IsProgramBoardFirstTimeView()
        {
            var firstTime = _configRepository.RetrievePersonal<bool?>((int)_contextManager.MemberContext.Key, ConfigTypeRealm, "FirstTimeView") ?? true;

            if (firstTime)
            {
                _configRepository.StorePersonal((int)_contextManager.MemberContext.Key, ConfigTypeRealm, "FirstTimeView", false);
            }

            return firstTime;
        }

        /// <summary>
        /// Stores the posted config globally, keyed by "IterationPlanningBoard" and the room token
        /// rather than by member. A blank Json field stores null. The response is always result
        /// "true".
        /// </summary>
        [HttpPost, EstablishRoomContext, EstablishFilterMetaContext("PanelId")]
        public ActionResult UpdateConfiguration(IterationPlanningBoardConfigPayload modal)
        {
            _configRepository.StoreGlobal<IterationPlanningBoardConfig>("IterationPlanningBoard", _contextManager.RoomContext.Token, modal.IterationPlanningBoardConfig);
                        
            return Json(new
            {
                result = "true",
            }, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Model-bound body whose Json property carries the config as a JSON string. The typed
        /// property deserializes it again on every read, using JavaScriptSerializer.
        /// </summary>
        public class IterationPlanningBoardConfigPayload
        {
            public string Json { get; set; }

            public IterationPlanningBoardConfig IterationPlanningBoardConfig
            {
                get
                {
                    // Blank or whitespace-only input gives null instead of a deserialization
                    // error.
                    if (string.IsNullOrWhiteSpace(Json)) 
                        return null;

                    var serializer = new System.Web.Script.Serialization.JavaScriptSerializer();
                    return serializer.Deserialize<IterationPlanningBoardConfig>(Json);
                }
            }
        };
    }
}
