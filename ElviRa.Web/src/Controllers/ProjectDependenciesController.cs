/*
 * Renders the dependency-visualization pages and serves their graph data as JSON. The page actions
 * fill ViewData with a project or epic name, the filter flags from the project filter service, and
 * the member's saved config string. They also add program and schedule names when those filters
 * are set, then pick a view. The JSON actions return dependency nodes from the data service,
 * wrapped as {d: ...}. SaveConfig writes the member's config under the same "projectdependencies"
 * key that every page action reads back, so the settings saved there reappear on the next page
 * load.
 */
using System.Collections.Generic;
using System.Web.Mvc;
using System.Web.Script.Serialization;
using Newtonsoft.Json.Linq;
using ElviRa.DocumentStorage;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Config;
using ElviRa.Web.DomainServices;
using ElviRa.Web.DomainServices.ProjectDependencies;
using ElviRa.Web.Framework;
using ElviRa.Web.Models.Visualization.Dependencies;

namespace ElviRa.Web.Controllers
{
    public class ProjectDependenciesController : IceNineController
    {
        private readonly IContextManager _contextManager;
        private readonly IProjectFilterService _projectFilterService;
        private readonly IConfigRepository _configs;
        private readonly IProjectDependenciesQueryService _dependenciesQueryService;
        private readonly IProjectDependenciesDataService _dependenciesDataService;

        public ProjectDependenciesController(
            IContextManager contextManager, 
            IProjectFilterService projectFilterService,
            IConfigRepository configs,
            IProjectDependenciesQueryService dependenciesQueryService,
            IProjectDependenciesDataService dependenciesDataService
            )
                                            
        {
            _contextManager = contextManager;
            _projectFilterService = projectFilterService;
            _configs = configs;
            _dependenciesQueryService = dependenciesQueryService;
            _dependenciesDataService = dependenciesDataService;
        }

        [EstablishAssetContext("oidToken")]
        public ActionResult Page(string oidToken)
        {
            ViewData["project"] = _dependenciesQueryService.GetProjectName(oidToken);
            // The "?? \"\"" means the view gets an empty string, never null, when the member has
            // no saved config.
            ViewData["config"] = _configs.RetrieveString("projectdependencies", "", (int)_contextManager.MemberContext.Key) ?? "";
            ViewData["single"] = _projectFilterService.SingleLevelProjectMode;
            ViewData["closed"] = _projectFilterService.ShowClosedProjects;
            ViewData["teams"] = _dependenciesQueryService.GetTeams();

            // The "program" key is added only when a program filter is set, so the view must cope
            // with the key being absent. The same holds for "schedule" below.
            if (!_projectFilterService.ProgramFilterOid.IsNull)
            {
                ViewData["program"] = _dependenciesQueryService.GetProgramName(_projectFilterService.ProgramFilter);
            }

            if (!_projectFilterService.ScheduleFilterOid.IsNull)
            {
                ViewData["schedule"] = _dependenciesQueryService.GetScheduleName(_projectFilterService.ScheduleFilter);
            }

            return View("page");
        }

        [EstablishAssetContext("oidToken")]
        public ActionResult EpicChildrenPage(string oidToken)
        {
            ViewData["epic"] = _dependenciesQueryService.GetEpicName(oidToken);
            ViewData["config"] = _configs.RetrieveString("projectdependencies", "", (int)_contextManager.MemberContext.Key) ?? "";
            // The raw token is handed to the view alongside the epic's name.
            ViewData["epicOid"] = oidToken;
            ViewData["single"] = _projectFilterService.SingleLevelProjectMode;
            ViewData["closed"] = _projectFilterService.ShowClosedProjects;
            if (!_projectFilterService.ProgramFilterOid.IsNull)
            {
                ViewData["program"] = _dependenciesQueryService.GetProgramName(_projectFilterService.ProgramFilter);
            }
            if (!_projectFilterService.ScheduleFilterOid.IsNull)
            {
                ViewData["schedule"] = _dependenciesQueryService.GetScheduleName(_projectFilterService.ScheduleFilter);
            }

            return View("epicchildrenpage");
        }

        [EstablishAssetContext("oidToken")]
        public ActionResult EpicPage(string oidToken, string roomContext)
        {
            ViewData["project"] = _dependenciesQueryService.GetProjectName(oidToken);
            ViewData["single"] = _projectFilterService.SingleLevelProjectMode;
            ViewData["closed"] = _projectFilterService.ShowClosedProjects;
            ViewData["config"] = _configs.RetrieveString("projectdependencies", "", (int)_contextManager.MemberContext.Key) ?? "";
            ViewData["epicCategories"] = _dependenciesQueryService.GetEpicCategories();
            if (!_projectFilterService.ProgramFilterOid.IsNull)
            {
                ViewData["program"] = _dependenciesQueryService.GetProgramName(_projectFilterService.ProgramFilter);
            }
            if (!_projectFilterService.ScheduleFilterOid.IsNull)
            {
                ViewData["schedule"] = _dependenciesQueryService.GetScheduleName(_projectFilterService.ScheduleFilter);
            }
            // roomContext is passed through unchanged and may be null.
            ViewData["roomContext"] = roomContext;

            return View("epicpage");
        }

        [EstablishRoomContext]
        public ActionResult Visualize(string roomContext = null)
        {
            // The project comes from the context established by the filter, not from a request
            // parameter.
            ViewData["projectOidToken"] = _contextManager.PrimaryScopeContextToken;
            ViewData["project"] = _dependenciesQueryService.GetProjectName(_contextManager.PrimaryScopeContextToken);
            ViewData["single"] = _projectFilterService.SingleLevelProjectMode;
            ViewData["closed"] = _projectFilterService.ShowClosedProjects;

            // inject team and room context into config json object
            string config = _configs.RetrieveString("projectdependencies", "", (int)_contextManager.MemberContext.Key) ?? "";
            // Config is rewritten only when both a room context and a current team exist;
            // otherwise the stored string passes through untouched.
            if (roomContext != null && _contextManager.Team != null)
            {
                // An empty config starts a fresh object, while non-empty text must be valid JSON
                // or Parse throws. For example, {"height":400} with room "r1" becomes
                // {"height":400,"team":"<team>","RoomContext":"r1"}, written out by
                // JObject.ToString in indented form.
                JObject json = string.IsNullOrEmpty(config) ? new JObject() : JObject.Parse(config);
                // The indexer overwrites any "team" key already in the stored config. That is the
                // same key ProjectDependenciesConfig.team serializes to.
                json["team"] = _contextManager.Team.ToString();
                json["RoomContext"] = roomContext;
                config = json.ToString();
            }

            ViewData["config"] = config;
            ViewData["teams"] = _dependenciesQueryService.GetTeams();

            if (!_projectFilterService.ProgramFilterOid.IsNull)
            {
                ViewData["program"] = _dependenciesQueryService.GetProgramName(_projectFilterService.ProgramFilter);
            }

            if (!_projectFilterService.ScheduleFilterOid.IsNull)
            {
                ViewData["schedule"] = _dependenciesQueryService.GetScheduleName(_projectFilterService.ScheduleFilter);
            }

            return View("project-story-dependencies");
        }

        [HttpGet]
        [EstablishRoomContext]
        public ActionResult VisualizeEpics(string roomContext)
        {
            ViewData["projectOidToken"] = _contextManager.PrimaryScopeContextToken;
            ViewData["project"] = _dependenciesQueryService.GetProjectName(_contextManager.PrimaryScopeContextToken);
            ViewData["single"] = _projectFilterService.SingleLevelProjectMode;
            ViewData["closed"] = _projectFilterService.ShowClosedProjects;
            ViewData["config"] = _configs.RetrieveString("projectdependencies", "", (int)_contextManager.MemberContext.Key) ?? "";
            ViewData["epicCategories"] = _dependenciesQueryService.GetEpicCategories();
            if (!_projectFilterService.ProgramFilterOid.IsNull)
            {
                ViewData["program"] = _dependenciesQueryService.GetProgramName(_projectFilterService.ProgramFilter);
            }
            if (!_projectFilterService.ScheduleFilterOid.IsNull)
            {
                ViewData["schedule"] = _dependenciesQueryService.GetScheduleName(_projectFilterService.ScheduleFilter);
            }

            ViewData["roomContext"] = roomContext;

            return View("project-epic-dependencies");
        }

        [EstablishAssetContext("oidToken")]
        [EstablishRoomContext]
        [HttpGet]
        public JsonResult EpicDependencies(string category, string dependencyType = "Epics") 
        {
            // dependencyType defaults to "Epics" when the query string omits it.
            IEnumerable<DependencyGraphNode> dependencies = _dependenciesDataService.GetEpicDependenciesForCategory(category, dependencyType);

            // JsonRequestBehavior.AllowGet is required because MVC's Json refuses to answer GET
            // requests without it.
            return Json(new { d = dependencies }, JsonRequestBehavior.AllowGet);
        }

        [EstablishAssetContext("oidToken")]
        [EstablishRoomContext]
        [HttpGet]
        public JsonResult Dependencies(string upstreamScope, string team)
        {
            // upstreamScope maps to three states. "inscope" (any case) gives true, "outscope"
            // gives false, and any other value leaves null, which is passed to the data service as
            // is.
            bool? includeUpstreamScope = null;

            if (upstreamScope.EqualsIgnoringCase("inscope"))
            {
                includeUpstreamScope = true;
            }
            else if (upstreamScope.EqualsIgnoringCase("outscope"))
            {
                includeUpstreamScope = false;
            }
        
            // The team string is forwarded as received, with no check against known teams.
            return Json(new { d = _dependenciesDataService.GetDependenciesForScope(includeUpstreamScope, team)}, JsonRequestBehavior.AllowGet);
        }

        [EstablishAssetContext("oidToken")]
        [HttpGet]
        public JsonResult EpicChildrenDependencies(string epic)
        {
            // The epic parameter goes straight to the data service and is not resolved here.
            return Json(new {d = _dependenciesDataService.GetDependenciesForEpic(epic)}, JsonRequestBehavior.AllowGet);
        }

        public void SaveConfig(ProjectDependenciesConfig config)
        {
            // JavaScriptSerializer writes property names exactly as declared, so the stored JSON
            // keys are the lower-case names of ProjectDependenciesConfig.
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            // The config is stored personally under the current member's key, with category
            // "projectdependencies" and an empty name, matching the RetrieveString calls above.
            _configs.StorePersonal((int)_contextManager.MemberContext.Key, "projectdependencies", "", serializer.Serialize(config));
        }
    }

    /// <summary>
    /// The property names double as JSON keys in the stored config, so renaming one changes the
    /// keys that later page loads hand to the views.
    /// </summary>
    public class ProjectDependenciesConfig
    {
        public bool skipIntroEpic { get; set; }
        public bool skipIntroBacklog { get; set; }
        public string category { get; set; }
        public bool showNumber { get; set; }
        public bool showName { get; set; }
        public bool truncateText { get; set; }
        /// <summary>
        /// height and width are plain ints, and no range is enforced here.
        /// </summary>
        public int height { get; set; }
        public int width { get; set; }
        public string upstreamScope { get; set; }
        public string team { get; set; }
    }
}
