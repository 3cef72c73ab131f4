/*
 * Drives the project selector: it renders the navigator, returns the project tree and filter
 * options as JSON, and stores the chosen project, program, schedule, closed-project and
 * single-level settings. The active settings live in the context manager and the project filter
 * service. Before any of them changes, SetCurrentFilter snapshots the old settings into the
 * recent-projects list, and IsNotCurentlySetFilter keeps that list from offering the settings
 * already in effect. Program and schedule options are loaded only when their asset type or feature
 * is visible, and they are narrowed by the selected project, or by a Members.IsSelf condition when
 * no project is selected.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using ElviRa.Licensing;
using ElviRa.Licensing.Managers;
using ElviRa.Retrieval;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Config;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Framework;
using ElviRa.Web.Models;
using ElviRa.Web.UIMeta;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.Controllers
{
    public class ProjectSelectController : IceNineController
    {
        private readonly IMappingBuilder _query;
        private readonly IProjectFilterService _projectFilterService;
        private readonly IContextManager _contextManager;
        private readonly NavigationRecentProjects _recentProjects;
        private readonly IUrlResolver _urlResolver;

        public ProjectSelectController(IMappingBuilder query, IProjectFilterService projectFilterService, IContextManager contextManager, NavigationRecentProjects recentProjects, IUrlResolver urlResolver)
        {
            _query = query;
            _projectFilterService = projectFilterService;
            _contextManager = contextManager;
            _recentProjects = recentProjects;
            _urlResolver = urlResolver;
        }

        public ActionResult Navigator()
        {
            // Navigator reads all its state from the context manager and filter service, not from
            // request parameters.
            ViewData["project"] = _contextManager.PrimaryScopeContextToken;
            // Each filter carries a visibility flag plus its current value, so the view can leave
            // out filters that are switched off.
            ViewData["program"] = new FilterValueModel<string> {                
                IsVisible = "ScopeLabel".IsAssetTypeVisible(),
                CurrentValue = _projectFilterService.ProgramFilter
            };
            ViewData["schedule"] = new FilterValueModel<string> {
                IsVisible = "ContextTreeScheduleFilter".IsFeatureVisible(),
                CurrentValue = _projectFilterService.ScheduleFilter
            };
            ViewData["showClosed"] = new FilterValueModel<bool> { CurrentValue = _projectFilterService.ShowClosedProjects };
            ViewData["singleLevel"] = new FilterValueModel<bool> { CurrentValue = _projectFilterService.SingleLevelProjectMode };
            // Recent filters equal to the active settings are dropped, so the list only offers
            // other choices.
            ViewData["recentfilters"] = _recentProjects.ConvertToViewModels().Where(IsNotCurentlySetFilter);

            // The view name is the license configuration value for AssetSelectMode, so the
            // template rendered depends on that setting.
            return View(LicensingSettings.LicenseManager.GetConfigurationValue(ConfigurationKey.AssetSelectMode));
        }

        /// <summary>
        /// Recursively maps each project and its children into anonymous objects for JSON. A null
        /// Oid or Schedule becomes null, and missing Programs become an empty list of tokens.
        /// Select is lazy, so the mapping runs when the result is serialized.
        /// </summary>
        private object CreateProjectObjects(IList<Project> projects)
        {
            return projects.Select(proj => new
            {
                Oid = proj.Oid?.ToString(),
                proj.Name,
                children = CreateProjectObjects(proj.Children),
                proj.Expanded,
                proj.IsClosed,
                Programs = proj.Programs != null ? proj.Programs.Select(prog => prog.Token) : Enumerable.Empty<string>(),
                Schedule = proj.Schedule?.ToString()
            });
        }

        /// <summary>
        /// Returns everything the selector needs in one JSON payload: the initial scope, the
        /// program and schedule filters with their options, the closed and single-level flags, the
        /// project tree and the recent filters.
        /// </summary>
        public JsonResult GetData(string currentScope)
        {
            // A blank scope falls back to the active primary scope, so the tree selection and the
            // option lists both follow the current project.
            if (currentScope.IsBlank())
            {
                currentScope = _contextManager.PrimaryScopeContextToken;
            }

            // Dead projects are excluded, and the name-ordered flat list is passed to Treeify
            // together with the scope and the IsAllProjectsValid flag.
            var scopesQuery = _query.For<TreeProject>().WhereNotDead().OrderBy("Name");
            var scopes = scopesQuery.Retrieve();
            var isAllProjectsValid = _contextManager.IsAllProjectsValid;
            var roots = TreeProject.Treeify(scopes, isAllProjectsValid, currentScope);
            var isClosedIncluded = _projectFilterService.ShowClosedProjects;
            var isSceduleVisible = "ContextTreeScheduleFilter".IsFeatureVisible();
            var isProgramtVisible = "ScopeLabel".IsAssetTypeVisible();

            // Option lists are queried only for visible filters and are null otherwise, and both
            // honour the stored ShowClosedProjects flag. Recent filters are flattened into plain
            // fields, with a null project Oid sent as null.
            var jsonObject = new
            {
                initialValue = currentScope,
                programs = new
                {
                    Visible = isProgramtVisible,
                    Value = _projectFilterService.ProgramFilter,
                    Options = isProgramtVisible ? LoadPrograms(currentScope, isClosedIncluded) : null
                },
                schedules = new
                {
                    Visible = isSceduleVisible,
                    Value = _projectFilterService.ScheduleFilter,
                    Options = isSceduleVisible ? LoadSchedules(currentScope, isClosedIncluded) : null
                },
                showClosed = _projectFilterService.ShowClosedProjects,
                singleLevel = _projectFilterService.SingleLevelProjectMode,
                tree = CreateProjectObjects(roots),
                recentfilters = _recentProjects.ConvertToViewModels().Where(IsNotCurentlySetFilter).Select(proj => new
                {
                    Project = proj.Project.Oid?.ToString(),
                    Name = proj.Project.Name,
                    Path = proj.Path,
                    ClosedAncestor = proj.EachAncestorIsClosed,
                    ShowClosed = proj.ClosedProjects,
                    SingleLevel = proj.SingleLevelProject,
                    Schedule = proj.Schedule,
                    Program = proj.Program,
                    AssestClosed = proj.Project.IsClosed
                })
            };

            // Unlike Find, this keeps the default JsonRequestBehavior, so ASP.NET MVC will not
            // return this result to a GET request.
            return this.Json(jsonObject);
        }

        /// <summary>
        /// Returns the filter part of GetData without the tree or the recent filters. The
        /// visibility checks are evaluated again at each use instead of being stored.
        /// </summary>
        public JsonResult GetFiltersData(string currentScope)
        {
            if (currentScope.IsBlank())
            {
                currentScope = _contextManager.PrimaryScopeContextToken;
            }

            var isClosedIncluded = _projectFilterService.ShowClosedProjects;


            var jsonObject = new
            {
                initialValue = currentScope,
                programs = new
                {
                    Visible = "ScopeLabel".IsAssetTypeVisible(),
                    Value = _projectFilterService.ProgramFilter,
                    Options = "ScopeLabel".IsAssetTypeVisible() ? LoadPrograms(currentScope, isClosedIncluded) : null
                },
                schedules = new
                {
                    Visible = "ContextTreeScheduleFilter".IsFeatureVisible(),
                    Value = _projectFilterService.ScheduleFilter,
                    Options = "ContextTreeScheduleFilter".IsFeatureVisible() ? LoadSchedules(currentScope, isClosedIncluded) : null
                }
            };

            return this.Json(jsonObject);
        }

        /// <summary>
        /// A missing project becomes an empty string, and a missing program or schedule becomes
        /// null, so they can be compared with the stored values. The result is false only when all
        /// five settings equal the active ones; for example, the same project and flags with a
        /// different program keep the filter in the list.
        /// </summary>
        private bool IsNotCurentlySetFilter(NavigationFilterViewModel filter)
        {
            var projectOid = filter.Project == null ? string.Empty : filter.Project.Oid.Token;
            var programOid = filter.Program == null ? null : filter.Program.Oid;
            var scheduleOid = filter.Schedule == null ? null : filter.Schedule.Oid;

            return !(projectOid == _contextManager.PrimaryScopeContextToken &&
                    programOid == _projectFilterService.ProgramFilter &&
                    scheduleOid == _projectFilterService.ScheduleFilter &&
                    filter.ClosedProjects == _projectFilterService.ShowClosedProjects &&
                    filter.SingleLevelProject == _projectFilterService.SingleLevelProjectMode);
        }

        /// <summary>
        /// Fuzzy-matches open projects by name, ordered by name; GET is allowed explicitly for this
        /// JSON result.
        /// </summary>
        public ActionResult Find(string term)
        {
            var query = _query.For<ProjectFindResult>()
              .FuzzyFind("Name", term)
              .WhereNotClosed()
              .OrderBy("Name");

            var findResults = query.Retrieve();

            return Json(findResults, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Builds the same dead-filtered tree as GetData for a partial view, but the selection
        /// comes straight from selected with no fallback to the active scope.
        /// </summary>
        public ActionResult Tree(string selected)
        {
            var scopesQuery = _query.For<TreeProject>().WhereNotDead().OrderBy("Name");
            var scopes = scopesQuery.Retrieve();
            var isAllProjectsValid = _contextManager.IsAllProjectsValid;
            var roots = TreeProject.Treeify(scopes, isAllProjectsValid, selected);

            ViewData["roots"] = roots;

            return PartialView();
        }

        /// <summary>
        /// Loads the projects whose Parent matches the given token. Each one is cast to Project,
        /// and the nodes partial gets level + 1, e.g. a parent at level 2 yields children rendered
        /// at level 3.
        /// </summary>
        public ActionResult Children(string parent, int level)
        {
            var scopes = _query.For<ChildProject>()
                    .Where("Parent", parent)
                    .WhereNotDead()
                    .OrderBy("Name")
                    .Retrieve()
                    .Cast<Project>();

            ViewData["projects"] = scopes;
            ViewData["level"] = level + 1;

            return PartialView("nodes");
        }

        /// <summary>
        /// A null showClosed counts as false. A null program or schedule falls back to the stored
        /// filter value. Each dropdown's ViewData is set only when its filter is visible, so the
        /// view may find those entries absent.
        /// </summary>
        public ActionResult Dropdowns(string project, string program, string schedule, bool? showClosed)
        {
            var showClosedProjects = (showClosed.HasValue && showClosed.Value);

            if ("ScopeLabel".IsAssetTypeVisible())
            {
                ViewData["programs"] = LoadPrograms(project, showClosedProjects);
                ViewData["currentProgram"] = program ?? _projectFilterService.ProgramFilter;
            }

            if ("ContextTreeScheduleFilter".IsFeatureVisible())
            {
                ViewData["schedules"] = LoadSchedules(project, showClosedProjects);
                ViewData["currentSchedule"] = schedule ?? _projectFilterService.ScheduleFilter;
            }

            return View();
        }

        /// <summary>
        /// The old settings are recorded before the new project is set, so the recent list holds
        /// the state being left. The redirect goes to destination only when it is non-empty and
        /// passes IsSafePath, and to the default page otherwise.
        /// </summary>
        public RedirectResult ChangeTo(string project, string destination)
        {
            SetCurrentFilter();
            _contextManager.PrimaryScopeContextToken = project;

            if (!string.IsNullOrEmpty(destination) && IsSafePath(destination))
            {
                return Redirect(destination);
            }

            return Redirect(_urlResolver.DefaultPage());
        }

        /// <summary>
        /// Loads open programs ordered by name. With no project, it keeps programs having some
        /// scope that matches Members.IsSelf='true'. Otherwise it matches the project token through
        /// Scopes.ParentMeAndUp. Unless showClosed is set, the related scopes must also not be
        /// Closed.
        /// </summary>
        private IList<Program> LoadPrograms(string project, bool showClosed)
        {
            var query = _query.For<Program>().WhereNotClosed().OrderBy("Name");

            if (IsAllProjects(project))
            {
                query.WhereExists(showClosed ? "Scopes[Members.IsSelf='true']" : "Scopes[AssetState!='Closed';Members.IsSelf='true']");
            }
            else
            {
                query.Where(showClosed ? "Scopes.ParentMeAndUp" : "Scopes[AssetState!='Closed'].ParentMeAndUp", project);
            }

            return query.Retrieve();
        }

        /// <summary>
        /// Mirrors LoadPrograms for schedules, going through the ScheduledScopes relation instead
        /// of Scopes.
        /// </summary>
        private IList<Schedule> LoadSchedules(string project, bool showClosed)
        {
            var query = _query.For<Schedule>().WhereNotClosed().OrderBy("Name");

            if (IsAllProjects(project))
            {
                query.WhereExists(showClosed ? "ScheduledScopes[Members.IsSelf='true']" : "ScheduledScopes[AssetState!='Closed';Members.IsSelf='true']");
            }
            else
            {
                query.Where(showClosed ? "ScheduledScopes.ParentMeAndUp" : "ScheduledScopes[AssetState!='Closed'].ParentMeAndUp", project);
            }

            return query.Retrieve();
        }

        /// <summary>
        /// A token without a value, as HasValue judges it, or the token of Oid.Null means all
        /// projects.
        /// </summary>
        private static bool IsAllProjects(string project)
        {
            return !project.HasValue() || project == Oid.Null.Token;
        }

        /// <summary>
        /// Snapshots the old settings, then applies the new ones. A null singleLevel or showClosed
        /// keeps the stored flag, but program and schedule are always overwritten, so null clears
        /// them. A true singleLevel clears the schedule: Save(p, true, s, g, null) stores schedule
        /// null and program g.
        /// </summary>
        public void Save(string project, bool? singleLevel, string schedule, string program, bool? showClosed)
        {
            SetCurrentFilter();

            _contextManager.PrimaryScopeContextToken = project;
            if (singleLevel.HasValue)
            {
                _projectFilterService.SingleLevelProjectMode = singleLevel.Value;
            }
            _projectFilterService.ScheduleFilter = singleLevel.HasValue && (bool)singleLevel ? null : schedule;
            _projectFilterService.ProgramFilter = program;
            if (showClosed.HasValue)
            {
                _projectFilterService.ShowClosedProjects = showClosed.Value;
            }
        }

        /// <summary>
        /// Passing nulls keeps the single-level and closed-project flags, but it also clears the
        /// program and schedule filters, because Save assigns those every time.
        /// </summary>
        public void SaveProject(string project)
        {
            Save(project, null, null, null, null);
        }

        /// <summary>
        /// Stores the active settings as a navigation filter in the recent list. Every action here
        /// that changes a setting calls this first, so the list records the state from before the
        /// change.
        /// </summary>
        private void SetCurrentFilter()
        {
            var currentFilter = _recentProjects.CreateNavigationFilter(_contextManager.PrimaryScopeContextToken, _projectFilterService.SingleLevelProjectMode, _projectFilterService.ScheduleFilter, _projectFilterService.ProgramFilter, _projectFilterService.ShowClosedProjects);
            _recentProjects.Add(currentFilter);
        }

        /// <summary>
        /// Each of these POST actions snapshots the current filter, hands one reset to the filter
        /// service and returns an empty body.
        /// </summary>
        [HttpPost]
        public ActionResult OnlyShowOpenProjects()
        {
            SetCurrentFilter();
            _projectFilterService.OnlyShowOpenProjects();
            return new EmptyResult();
        }

        [HttpPost]
        public ActionResult ShowItemsFromChildProjects()
        {
            SetCurrentFilter();
            _projectFilterService.ShowItemsFromChildProjects();
            return new EmptyResult();
        }

        [HttpPost]
        public ActionResult DoNotFilterItemsOnProgram()
        {
            SetCurrentFilter();
            _projectFilterService.DoNotFilterItemsOnProgram();
            return new EmptyResult();
        }

        [HttpPost]
        public ActionResult DoNotFilterItemsOnSchedule()
        {
            SetCurrentFilter();
            _projectFilterService.DoNotFilterItemsOnSchedule();
            return new EmptyResult();
        }
    }
}
