/*
 * Feeds the perspective picker. It builds a project tree from all projects that are not dead and
 * loads child projects on demand. It also supplies Program and Schedule filter lists, each shown
 * only when its asset type or feature is visible. Edit renders a panel's perspective settings,
 * falling back to the panel type for title and perspective. Program and schedule lookups follow
 * one pattern: open items ordered by name, narrowed either to scopes the current user is a member
 * of or to scopes at or under the chosen project.
 */
using System.Collections.Generic;
using System.Web.Mvc;
using ElviRa.DocumentStorage;
using ElviRa.Retrieval;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Config;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Extensions;
using ElviRa.Web.Framework;
using ElviRa.Web.Models;
using ElviRa.Web.Panels;
using ElviRa.Web.Persistence;
using ElviRa.Web.Util;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.Controllers
{
    public class PerspectiveController : IceNineController
    {
        private readonly IMappingBuilder _query;
        private readonly IContextManager _contextManager;
        private readonly IConfigRepository _config;
        private readonly IPlanningRoomService _planningRoomService;
        private readonly ILocalizer _localizer;

        public PerspectiveController(IMappingBuilder query, IContextManager contextManager, IConfigRepository config, IDatabase database, IPlanningRoomService planningRoomService, ILocalizer localizer)
        {
            _query = query;
            _contextManager = contextManager;
            _config = config;
            _planningRoomService = planningRoomService;
            _localizer = localizer;
        }

        public ViewResult New(string selected)
        {
            ViewData["project"] = selected;
            return View();
        }

        public ActionResult Tree(string selected)
        {
            IMapping<TreeProject> treeProjectMapping = _query.For<TreeProject>()
                                                            .WhereNotDead()
                                                            .OrderBy("Name");
            IList<TreeProject> treeProjects = treeProjectMapping.Retrieve();
            var allProjectsValid = _contextManager.IsAllProjectsValid;
            // The flat, name-ordered list is arranged into root nodes. The all-projects flag and
            // the selected token are passed along so the tree can mark them.
            var roots = TreeProject.Treeify(treeProjects, allProjectsValid, selected);
            ViewData["roots"] = roots;
            return PartialView("perspectiveTree");
        }

        public ActionResult Children(string parent, int level)
        {
            IEnumerable<Project> result = _query.For<ChildProject>().Where("Parent", parent).WhereNotDead().OrderBy("Name").Retrieve();
            ViewData["projects"] = result;
            // Children sit one level below their parent, so a parent at level 2 renders its
            // children at level 3.
            ViewData["level"] = level + 1;
            return PartialView("perspectiveNodes");
        }

        [HttpGet]
        public ActionResult Filters(Perspective perspective, string epictype)
        {
            if (VisibilityExtensions.IsAssetTypeVisible("ScopeLabel"))
            {
                ViewData["programs"] = LoadPrograms(perspective.Project);
                ViewData["currentProgram"] = perspective.Program;
            }

            if (VisibilityExtensions.IsFeatureVisible("ContextTreeScheduleFilter"))
            {
                ViewData["schedules"] = LoadSchedules(perspective.Project);
                ViewData["currentSchedule"] = perspective.Schedule;
            }
            return PartialView();
        }

        [HttpGet]
        public ViewResult Edit(string roomId, string panelId)
        {
            var room = _planningRoomService.GetRoomConfiguration(roomId);

            // A room that no longer exists stops the request with an exception rather than
            // rendering an empty editor.
            if (room == null)
                throw new System.Exception("The room requested is no longer available");

            var panel = _planningRoomService.GetPanel(roomId, System.Guid.Parse(panelId));

            var panelType = _planningRoomService.GetPanelType(roomId, panel.Type);

            ViewData["panel"] = new EditPanelViewModel
            {
                Id = panel.Id.ToString(),
                Title = panel.PanelConfig.Title ?? panelType.GetDisplayTitle(_localizer),
                Perspective =  panel.PanelConfig.Perspective ?? panelType.Perspective,
                Type = panel.Type,
                UseRoomPerspective = panel.PanelConfig.UseRoomPerspective
            };

            return View();
        }

        private IList<Program> LoadPrograms(string project)
        {
            var query = _query.For<Program>().WhereNotClosed().OrderBy("Name");
            if (IsAllProjects(project))
            {
                // With no specific project, only programs that have an open scope whose members
                // include the current user are kept.
                query.WhereExists("Scopes[AssetState!='Closed';Members.IsSelf='true']");
            }
            else
            {
                // Otherwise, only programs with an open scope whose ParentMeAndUp includes the
                // project are kept, which means the project itself or any project below it.
                query.Where("Scopes[AssetState!='Closed'].ParentMeAndUp", project);
            }
            return query.Retrieve();
        }

        private IList<Schedule> LoadSchedules(string project)
        {
            var query = _query.For<Schedule>().WhereNotClosed().OrderBy("Name");
            if (IsAllProjects(project))
            {
                // Same rule as for programs, applied through the schedule's ScheduledScopes.
                query.WhereExists("ScheduledScopes[AssetState!='Closed';Members.IsSelf='true']");
            }
            else
            {
                query.Where("ScheduledScopes[AssetState!='Closed'].ParentMeAndUp", project);
            }
            return query.Retrieve();
        }

        private static bool IsAllProjects(string project)
        {
            // An absent value and the null Oid's token both mean all projects.
            return !project.HasValue() || project == Oid.Null.Token;
        }
    }
}
