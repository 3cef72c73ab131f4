/*
 * Builds the action menus for many kinds of assets and for an "add new" menu in a team room. Most
 * actions follow one pipeline: look up a menu-specific DTO for the asset token through `_query`
 * with `ConsiderDeleted` chained before `Retrieve`, wrap it in the menu model for that screen, and
 * return it as a `RenderableActionResult` around an `ActionMenuRenderer`. Several screens reuse
 * one DTO type with different menu models, and two test-board actions hand off to their task-board
 * siblings. `Member` changes the DTO before building its menu. `AddNewInTeamRoom` builds its four
 * items by hand from the room context, using `GetModalConfig` for the JSON dialog settings, and
 * renders a view.
 */
using System.Linq;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.Controllers
{
    public class ActionMenuController : ElviRa.Web.Framework.IceNineController
    {
        /// <summary>
        /// Retrieval entry point for the asset-backed menu actions; each call picks a DTO type with
        /// `For&lt;T&gt;()` and then resolves one asset token with `Retrieve`.
        /// </summary>
        private readonly ElviRa.Retrieval.IMappingBuilder _query;
        /// <summary>
        /// Builds the gadget and MVC action URLs placed on the add-new menu items in
        /// `AddNewInTeamRoom`.
        /// </summary>
        private readonly ElviRa.Web.Models.IUrlResolver _url;
        /// <summary>
        /// Used by `Member` to look up the Conversation asset type, which is then checked for
        /// visibility.
        /// </summary>
        private readonly ElviRa.Meta.IMetaModel _metaModel;
        /// <summary>
        /// `AddNewInTeamRoom` registers a script name here before rendering its view.
        /// </summary>
        private readonly IScriptSite _scriptSite;
        /// <summary>
        /// Supplies `RoomContext`, whose oid and token become the context of the add-new menu
        /// items.
        /// </summary>
        private readonly ElviRa.Web.Config.IContextManager _contextManager;
        private readonly ElviRa.Web.Filters.IFilterMeta _filterMeta;
        /// <summary>
        /// Produces the icon markup for each add-new menu item from an asset type name, an optional
        /// state and a title key.
        /// </summary>
        private readonly ElviRa.Web.DomainServices.IAssetIconService _assetIconService;
        
        /// <summary>
        /// The constructor only stores the injected services, with no checks. A missing service
        /// shows up only when an action first uses it.
        /// </summary>
        public ActionMenuController(ElviRa.Retrieval.IMappingBuilder query, ElviRa.Web.Models.IUrlResolver url, ElviRa.Meta.IMetaModel metaModel, IScriptSite scriptSite, ElviRa.Web.Config.IContextManager contextManager, ElviRa.Web.Filters.IFilterMeta filterMeta, ElviRa.Web.DomainServices.IAssetIconService assetIconService)
        {
            this._query = query;
            this._url = url;
            this._metaModel = metaModel;
            this._scriptSite = scriptSite;
            this._contextManager = contextManager;
            this._filterMeta = filterMeta;
            this._assetIconService = assetIconService;
        }
        
        /// <summary>
        /// Application menu: the DTO is retrieved for the token in `asset` and wrapped in
        /// `ApplicationActionMenu`. The renderer and result wrapping here are the same as in almost
        /// every other menu action below.
        /// </summary>
        public System.Web.Mvc.ActionResult Application(string asset)
        {
            // Every asset lookup in this class chains `ConsiderDeleted()` before `Retrieve`, so a
            // new action should keep the same chain to behave like its siblings.
            var dto = _query.For<ElviRa.Web.Models.ActionMenus.ApplicationActionMenuDto>().ConsiderDeleted().Retrieve(asset);
            var all = new ElviRa.Web.Models.ActionMenus.ApplicationActionMenu(dto);
            var renderer = new ElviRa.Web.Models.ActionMenus.ActionMenuRenderer(all);
            return new ElviRa.Web.Framework.RenderableActionResult(renderer);
        }
        
        /// <summary>
        /// Story menu for list-style use. `DetailStory`, `StoryBoardStory` and `TaskBoardStory`
        /// retrieve the same `StoryActionMenuDto` but wrap it in different menu models.
        /// </summary>
        public System.Web.Mvc.ActionResult Story(string asset)
        {
            var dto = _query.For<ElviRa.Web.Models.ActionMenus.StoryActionMenuDto>().ConsiderDeleted().Retrieve(asset);
            var all = new ElviRa.Web.Models.ActionMenus.StoryActionMenu(dto);
            var renderer = new ElviRa.Web.Models.ActionMenus.ActionMenuRenderer(all);
            return new ElviRa.Web.Framework.RenderableActionResult(renderer);
        }
        
        /// <summary>
        /// Same DTO as `Story`; only the menu model differs, so the two screens can offer different
        /// items for one story.
        /// </summary>
        public System.Web.Mvc.ActionResult DetailStory(string asset)
        {
            var dto = _query.For<ElviRa.Web.Models.ActionMenus.StoryActionMenuDto>().ConsiderDeleted().Retrieve(asset);
            var all = new ElviRa.Web.Models.ActionMenus.DetailStoryActionMenu(dto);
            var renderer = new ElviRa.Web.Models.ActionMenus.ActionMenuRenderer(all);
            return new ElviRa.Web.Framework.RenderableActionResult(renderer);
        }
        
        /// <summary>
        /// Epic detail menu. `Epic`, `EpicDetails` and `EpicBoard` all share `EpicActionMenuDto`
        /// and differ only in the menu class they build.
        /// </summary>
        public System.Web.Mvc.ActionResult EpicDetails(string asset)
        {
            var dto = _query.For<ElviRa.Web.Models.ActionMenus.EpicActionMenuDto>().ConsiderDeleted().Retrieve(asset);
            var all = new ElviRa.Web.Models.ActionMenus.EpicDetailsActionMenu(dto);
            var renderer = new ElviRa.Web.Models.ActionMenus.ActionMenuRenderer(all);
            return new ElviRa.Web.Framework.RenderableActionResult(renderer);
        }
        
        /// <summary>
        /// No asset parameter and no retrieval: `PublishProjectActionMenu` is built with no data,
        /// so its content does not depend on any asset.
        /// </summary>
        public System.Web.Mvc.ActionResult PublishProject()
        {
            var renderer = new ElviRa.Web.Models.ActionMenus.ActionMenuRenderer(new ElviRa.Web.Models.ActionMenus.PublishProjectActionMenu());
            return new ElviRa.Web.Framework.RenderableActionResult(renderer);
        }
        
        /// <summary>
        /// Like `PublishProject`, this builds a data-free menu, here for publishing an epic.
        /// </summary>
        public System.Web.Mvc.ActionResult PublishEpic()
        {
            var renderer = new ElviRa.Web.Models.ActionMenus.ActionMenuRenderer(new ElviRa.Web.Models.ActionMenus.PublishEpicActionMenu());
            return new ElviRa.Web.Framework.RenderableActionResult(renderer);
        }
        
        public System.Web.Mvc.ActionResult Epic(string asset)
        {
            var dto = _query.For<ElviRa.Web.Models.ActionMenus.EpicActionMenuDto>().ConsiderDeleted().Retrieve(asset);
            var all = new ElviRa.Web.Models.ActionMenus.EpicActionMenu(dto);
            var renderer = new ElviRa.Web.Models.ActionMenus.ActionMenuRenderer(all);
            return new ElviRa.Web.Framework.RenderableActionResult(renderer);
        }
        
        /// <summary>
        /// Epic card menu for the board view, built as `EpicCardActionMenu` from the same DTO as
        /// the other epic menus.
        /// </summary>
        public System.Web.Mvc.ActionResult EpicBoard(string asset)
        {
            var dto = _query.For<ElviRa.Web.Models.ActionMenus.EpicActionMenuDto>().ConsiderDeleted().Retrieve(asset);
            var all = new ElviRa.Web.Models.ActionMenus.EpicCardActionMenu(dto);
            var renderer = new ElviRa.Web.Models.ActionMenus.ActionMenuRenderer(all);
            return new ElviRa.Web.Framework.RenderableActionResult(renderer);
        }
        
        /// <summary>
        /// Story board card menus come in three kinds: story, defect and test set. Each uses its
        /// own DTO type and a card-specific menu model.
        /// </summary>
        public System.Web.Mvc.ActionResult StoryBoardStory(string asset)
        {
            var dto = _query.For<ElviRa.Web.Models.ActionMenus.StoryActionMenuDto>().ConsiderDeleted().Retrieve(asset);
            var all = new ElviRa.Web.Models.ActionMenus.StoryBoardStoryCardActionMenu(dto);
            var renderer = new ElviRa.Web.Models.ActionMenus.ActionMenuRenderer(all);
            return new ElviRa.Web.Framework.RenderableActionResult(renderer);
        }
        
        /// <summary>
        /// Defect card on the story board. The `DefectActionMenuDto` it retrieves is also used by
        /// `TaskBoardDefect`, `Defect` and `DetailDefect`.
        /// </summary>
        public System.Web.Mvc.ActionResult StoryBoardDefect(string asset)
        {
            var dto = _query.For<ElviRa.Web.Models.ActionMenus.DefectActionMenuDto>().ConsiderDeleted().Retrieve(asset);
            var all = new ElviRa.Web.Models.ActionMenus.StoryBoardDefectCardActionMenu(dto);
            var renderer = new ElviRa.Web.Models.ActionMenus.ActionMenuRenderer(all);
            return new ElviRa.Web.Framework.RenderableActionResult(renderer);
        }
        
        /// <summary>
        /// Test set card on the story board; `TestBoardTestSet` and `TestSet` retrieve the same
        /// `TestSetActionMenuDto`.
        /// </summary>
        public System.Web.Mvc.ActionResult StoryBoardTestSet(string asset)
        {
            var dto = _query.For<ElviRa.Web.Models.ActionMenus.TestSetActionMenuDto>().ConsiderDeleted().Retrieve(asset);
            var all = new ElviRa.Web.Models.ActionMenus.StoryBoardTestSetCardActionMenu(dto);
            var renderer = new ElviRa.Web.Models.ActionMenus.ActionMenuRenderer(all);
            return new ElviRa.Web.Framework.RenderableActionResult(renderer);
        }
        
        /// <summary>
        /// Delegates to `TaskBoardStory`, so the test board shows exactly the task board's story
        /// card menu. Any change to `TaskBoardStory` changes this action too.
        /// </summary>
        public System.Web.Mvc.ActionResult TestBoardStory(string asset)
        {
            return TaskBoardStory(asset);
        }
        
        /// <summary>
        /// Delegates to `TaskBoardDefect` in the same way, so the two boards share one defect card
        /// menu.
        /// </summary>
        public System.Web.Mvc.ActionResult TestBoardDefect(string asset)
        {
            return TaskBoardDefect(asset);
        }
        
        /// <summary>
        /// Unlike the story and defect cards, the test set card on the test board has its own menu
        /// model, `TestBoardTestSetCardActionMenu`.
        /// </summary>
        public System.Web.Mvc.ActionResult TestBoardTestSet(string asset)
        {
            var dto = _query.For<ElviRa.Web.Models.ActionMenus.TestSetActionMenuDto>().ConsiderDeleted().Retrieve(asset);
            var all = new ElviRa.Web.Models.ActionMenus.TestBoardTestSetCardActionMenu(dto);
            var renderer = new ElviRa.Web.Models.ActionMenus.ActionMenuRenderer(all);
            return new ElviRa.Web.Framework.RenderableActionResult(renderer);
        }
        
        /// <summary>
        /// Test card menu on the test board; `Test` retrieves the same `TestActionMenuDto` and
        /// wraps it in `TestActionMenu`.
        /// </summary>
        public System.Web.Mvc.ActionResult TestBoardTest(string asset)
        {
            var dto = _query.For<ElviRa.Web.Models.ActionMenus.TestActionMenuDto>().ConsiderDeleted().Retrieve(asset);
            var all = new ElviRa.Web.Models.ActionMenus.TestBoardTestCardActionMenu(dto);
            var renderer = new ElviRa.Web.Models.ActionMenus.ActionMenuRenderer(all);
            return new ElviRa.Web.Framework.RenderableActionResult(renderer);
        }
        
        /// <summary>
        /// Task board story card; this is also the implementation behind `TestBoardStory`.
        /// </summary>
        public System.Web.Mvc.ActionResult TaskBoardStory(string asset)
        {
            var dto = _query.For<ElviRa.Web.Models.ActionMenus.StoryActionMenuDto>().ConsiderDeleted().Retrieve(asset);
            var all = new ElviRa.Web.Models.ActionMenus.TaskBoardStoryCardActionMenu(dto);
            var renderer = new ElviRa.Web.Models.ActionMenus.ActionMenuRenderer(all);
            return new ElviRa.Web.Framework.RenderableActionResult(renderer);
        }
        
        /// <summary>
        /// Task board defect card; this is also the implementation behind `TestBoardDefect`.
        /// </summary>
        public System.Web.Mvc.ActionResult TaskBoardDefect(string asset)
        {
            var dto = _query.For<ElviRa.Web.Models.ActionMenus.DefectActionMenuDto>().ConsiderDeleted().Retrieve(asset);
            var all = new ElviRa.Web.Models.ActionMenus.TaskBoardDefectCardActionMenu(dto);
            var renderer = new ElviRa.Web.Models.ActionMenus.ActionMenuRenderer(all);
            return new ElviRa.Web.Framework.RenderableActionResult(renderer);
        }
        
        /// <summary>
        /// Task card on the task board; `Task` retrieves the same `TaskActionMenuDto` for the
        /// non-card menu.
        /// </summary>
        public System.Web.Mvc.ActionResult TaskBoardTask(string asset)
        {
            var dto = _query.For<ElviRa.Web.Models.ActionMenus.TaskActionMenuDto>().ConsiderDeleted().Retrieve(asset);
            var all = new ElviRa.Web.Models.ActionMenus.TaskBoardTaskCardActionMenu(dto);
            var renderer = new ElviRa.Web.Models.ActionMenus.ActionMenuRenderer(all);
            return new ElviRa.Web.Framework.RenderableActionResult(renderer);
        }
        
        /// <summary>
        /// Defect menu outside the boards; `DetailDefect` shares its DTO but uses
        /// `DetailDefectActionMenu`.
        /// </summary>
        public System.Web.Mvc.ActionResult Defect(string asset)
        {
            var dto = _query.For<ElviRa.Web.Models.ActionMenus.DefectActionMenuDto>().ConsiderDeleted().Retrieve(asset);
            var all = new ElviRa.Web.Models.ActionMenus.DefectActionMenu(dto);
            var renderer = new ElviRa.Web.Models.ActionMenus.ActionMenuRenderer(all);
            return new ElviRa.Web.Framework.RenderableActionResult(renderer);
        }
        
        public System.Web.Mvc.ActionResult DetailDefect(string asset)
        {
            var dto = _query.For<ElviRa.Web.Models.ActionMenus.DefectActionMenuDto>().ConsiderDeleted().Retrieve(asset);
            var all = new ElviRa.Web.Models.ActionMenus.DetailDefectActionMenu(dto);
            var renderer = new ElviRa.Web.Models.ActionMenus.ActionMenuRenderer(all);
            return new ElviRa.Web.Framework.RenderableActionResult(renderer);
        }
        
        public System.Web.Mvc.ActionResult TestSet(string asset)
        {
            var dto = _query.For<ElviRa.Web.Models.ActionMenus.TestSetActionMenuDto>().ConsiderDeleted().Retrieve(asset);
            var all = new ElviRa.Web.Models.ActionMenus.TestSetActionMenu(dto);
            var renderer = new ElviRa.Web.Models.ActionMenus.ActionMenuRenderer(all);
            return new ElviRa.Web.Framework.RenderableActionResult(renderer);
        }
        
        /// <summary>
        /// Task menu built as `TaskActionMenu` from the DTO shared with `TaskBoardTask`.
        /// </summary>
        public System.Web.Mvc.ActionResult Task(string asset)
        {
            var dto = _query.For<ElviRa.Web.Models.ActionMenus.TaskActionMenuDto>().ConsiderDeleted().Retrieve(asset);
            var all = new ElviRa.Web.Models.ActionMenus.TaskActionMenu(dto);
            var renderer = new ElviRa.Web.Models.ActionMenus.ActionMenuRenderer(all);
            return new ElviRa.Web.Framework.RenderableActionResult(renderer);
        }
        
        public System.Web.Mvc.ActionResult Test(string asset)
        {
            var dto = _query.For<ElviRa.Web.Models.ActionMenus.TestActionMenuDto>().ConsiderDeleted().Retrieve(asset);
            var all = new ElviRa.Web.Models.ActionMenus.TestActionMenu(dto);
            var renderer = new ElviRa.Web.Models.ActionMenus.ActionMenuRenderer(all);
            return new ElviRa.Web.Framework.RenderableActionResult(renderer);
        }
        
        /// <summary>
        /// Theme menu; `StrategicTheme` below uses a separate DTO and menu model.
        /// </summary>
        public System.Web.Mvc.ActionResult Theme(string asset)
        {
            var dto = _query.For<ElviRa.Web.Models.ActionMenus.ThemeActionMenuDto>().ConsiderDeleted().Retrieve(asset);
            var all = new ElviRa.Web.Models.ActionMenus.ThemeActionMenu(dto);
            var renderer = new ElviRa.Web.Models.ActionMenus.ActionMenuRenderer(all);
            return new ElviRa.Web.Framework.RenderableActionResult(renderer);
        }
        
        /// <summary>
        /// `RequestBoard` and `Request` have identical bodies: both retrieve `RequestActionMenuDto`
        /// and build `RequestActionMenu`. The board currently gets the same menu as the plain
        /// request view.
        /// </summary>
        public System.Web.Mvc.ActionResult RequestBoard(string asset)
        {
            var dto = _query.For<ElviRa.Web.Models.ActionMenus.RequestActionMenuDto>().ConsiderDeleted().Retrieve(asset);
            var all = new ElviRa.Web.Models.ActionMenus.RequestActionMenu(dto);
            var renderer = new ElviRa.Web.Models.ActionMenus.ActionMenuRenderer(all);
            return new ElviRa.Web.Framework.RenderableActionResult(renderer);
        }
        
        public System.Web.Mvc.ActionResult Request(string asset)
        {
            var dto = _query.For<ElviRa.Web.Models.ActionMenus.RequestActionMenuDto>().ConsiderDeleted().Retrieve(asset);
            var all = new ElviRa.Web.Models.ActionMenus.RequestActionMenu(dto);
            var renderer = new ElviRa.Web.Models.ActionMenus.ActionMenuRenderer(all);
            return new ElviRa.Web.Framework.RenderableActionResult(renderer);
        }
        
        /// <summary>
        /// Issue menu, following the same retrieve, wrap and render steps as the other asset menus.
        /// </summary>
        public System.Web.Mvc.ActionResult Issue(string asset)
        {
            var dto = _query.For<ElviRa.Web.Models.ActionMenus.IssueActionMenuDto>().ConsiderDeleted().Retrieve(asset);
            var all = new ElviRa.Web.Models.ActionMenus.IssueActionMenu(dto);
            var renderer = new ElviRa.Web.Models.ActionMenus.ActionMenuRenderer(all);
            return new ElviRa.Web.Framework.RenderableActionResult(renderer);
        }
        
        /// <summary>
        /// Project menu. `ReleaseScheduleBucket` retrieves the same `ProjectActionMenuDto` for its
        /// own menu.
        /// </summary>
        public System.Web.Mvc.ActionResult Project(string asset)
        {
            var dto = _query.For<ElviRa.Web.Models.ActionMenus.ProjectActionMenuDto>().ConsiderDeleted().Retrieve(asset);
            var all = new ElviRa.Web.Models.ActionMenus.ProjectActionMenu(dto);
            var renderer = new ElviRa.Web.Models.ActionMenus.ActionMenuRenderer(all);
            return new ElviRa.Web.Framework.RenderableActionResult(renderer);
        }
        
        /// <summary>
        /// Iteration menu built from `IterationActionMenuDto`.
        /// </summary>
        public System.Web.Mvc.ActionResult Iteration(string asset)
        {
            var dto = _query.For<ElviRa.Web.Models.ActionMenus.IterationActionMenuDto>().ConsiderDeleted().Retrieve(asset);
            var all = new ElviRa.Web.Models.ActionMenus.IterationActionMenu(dto);
            var renderer = new ElviRa.Web.Models.ActionMenus.ActionMenuRenderer(all);
            return new ElviRa.Web.Framework.RenderableActionResult(renderer);
        }
        
        public System.Web.Mvc.ActionResult StrategicTheme(string asset)
        {
            var dto = _query.For<ElviRa.Web.Models.ActionMenus.StrategicThemeActionMenuDto>().ConsiderDeleted().Retrieve(asset);
            var all = new ElviRa.Web.Models.ActionMenus.StrategicThemeActionMenu(dto);
            var renderer = new ElviRa.Web.Models.ActionMenus.ActionMenuRenderer(all);
            return new ElviRa.Web.Framework.RenderableActionResult(renderer);
        }
        
        public System.Web.Mvc.ActionResult Goal(string asset)
        {
            var dto = _query.For<ElviRa.Web.Models.ActionMenus.GoalActionMenuDto>().ConsiderDeleted().Retrieve(asset);
            var all = new ElviRa.Web.Models.ActionMenus.GoalActionMenu(dto);
            var renderer = new ElviRa.Web.Models.ActionMenus.ActionMenuRenderer(all);
            return new ElviRa.Web.Framework.RenderableActionResult(renderer);
        }
        
        /// <summary>
        /// Schedule menu built from `ScheduleActionMenuDto`.
        /// </summary>
        public System.Web.Mvc.ActionResult Schedule(string asset)
        {
            var dto = _query.For<ElviRa.Web.Models.ActionMenus.ScheduleActionMenuDto>().ConsiderDeleted().Retrieve(asset);
            var all = new ElviRa.Web.Models.ActionMenus.ScheduleActionMenu(dto);
            var renderer = new ElviRa.Web.Models.ActionMenus.ActionMenuRenderer(all);
            return new ElviRa.Web.Framework.RenderableActionResult(renderer);
        }
        
        /// <summary>
        /// Member menu. Unlike the other asset menus, the retrieved DTO is changed before the menu
        /// is built, so the follow items depend on whether Conversation is visible.
        /// </summary>
        public System.Web.Mvc.ActionResult Member(string asset)
        {
            var dto = _query.For<ElviRa.Web.Models.ActionMenus.MemberActionMenuDto>().ConsiderDeleted().Retrieve(asset);
            // Visibility is checked for the Conversation asset type from the meta model, not for
            // the member asset itself.
            var conversationsVisible = Global.Visibility.IsVisible(_metaModel.GetAssetType("Conversation"));
            // `&=` can only turn a flag off. If `CanFollow` is true but conversations are hidden,
            // the result is false. If it was already false, it stays false whatever the
            // visibility.
            dto.CanFollow &= conversationsVisible;
            // The same masking for `CanUnfollow`. Both flags are set before the DTO reaches
            // `MemberActionMenu`, so the menu model sees the masked values.
            dto.CanUnfollow &= conversationsVisible;
            var all = new ElviRa.Web.Models.ActionMenus.MemberActionMenu(dto);
            var renderer = new ElviRa.Web.Models.ActionMenus.ActionMenuRenderer(all);
            return new ElviRa.Web.Framework.RenderableActionResult(renderer);
        }
        
        /// <summary>
        /// Regression plan, suite and test each have their own DTO and menu model.
        /// </summary>
        public System.Web.Mvc.ActionResult RegressionPlan(string asset)
        {
            var dto = _query.For<ElviRa.Web.Models.ActionMenus.RegressionPlanActionMenuDto>().ConsiderDeleted().Retrieve(asset);
            var all = new ElviRa.Web.Models.ActionMenus.RegressionPlanActionMenu(dto);
            var renderer = new ElviRa.Web.Models.ActionMenus.ActionMenuRenderer(all);
            return new ElviRa.Web.Framework.RenderableActionResult(renderer);
        }
        
        public System.Web.Mvc.ActionResult RegressionSuite(string asset)
        {
            var dto = _query.For<ElviRa.Web.Models.ActionMenus.RegressionSuiteActionMenuDto>().ConsiderDeleted().Retrieve(asset);
            var all = new ElviRa.Web.Models.ActionMenus.RegressionSuiteActionMenu(dto);
            var renderer = new ElviRa.Web.Models.ActionMenus.ActionMenuRenderer(all);
            return new ElviRa.Web.Framework.RenderableActionResult(renderer);
        }
        
        public System.Web.Mvc.ActionResult RegressionTest(string asset)
        {
            var dto = _query.For<ElviRa.Web.Models.ActionMenus.RegressionTestActionMenuDto>().ConsiderDeleted().Retrieve(asset);
            var all = new ElviRa.Web.Models.ActionMenus.RegressionTestActionMenu(dto);
            var renderer = new ElviRa.Web.Models.ActionMenus.ActionMenuRenderer(all);
            return new ElviRa.Web.Framework.RenderableActionResult(renderer);
        }
        
        /// <summary>
        /// Team menu built from `TeamActionMenuDto`.
        /// </summary>
        public System.Web.Mvc.ActionResult Team(string asset)
        {
            var dto = _query.For<ElviRa.Web.Models.ActionMenus.TeamActionMenuDto>().ConsiderDeleted().Retrieve(asset);
            var all = new ElviRa.Web.Models.ActionMenus.TeamActionMenu(dto);
            var renderer = new ElviRa.Web.Models.ActionMenus.ActionMenuRenderer(all);
            return new ElviRa.Web.Framework.RenderableActionResult(renderer);
        }
        
        public System.Web.Mvc.ActionResult Program(string asset)
        {
            var dto = _query.For<ElviRa.Web.Models.ActionMenus.ProgramActionMenuDto>().ConsiderDeleted().Retrieve(asset);
            var all = new ElviRa.Web.Models.ActionMenus.ProgramActionMenu(dto);
            var renderer = new ElviRa.Web.Models.ActionMenus.ActionMenuRenderer(all);
            return new ElviRa.Web.Framework.RenderableActionResult(renderer);
        }
        
        /// <summary>
        /// Retrospective menu built from `RetrospectiveActionMenuDto`.
        /// </summary>
        public System.Web.Mvc.ActionResult Retrospective(string asset)
        {
            var dto = _query.For<ElviRa.Web.Models.ActionMenus.RetrospectiveActionMenuDto>().ConsiderDeleted().Retrieve(asset);
            var all = new ElviRa.Web.Models.ActionMenus.RetrospectiveActionMenu(dto);
            var renderer = new ElviRa.Web.Models.ActionMenus.ActionMenuRenderer(all);
            return new ElviRa.Web.Framework.RenderableActionResult(renderer);
        }
        
        public System.Web.Mvc.ActionResult Environment(string asset)
        {
            var dto = _query.For<ElviRa.Web.Models.ActionMenus.EnvironmentActionMenuDto>().ConsiderDeleted().Retrieve(asset);
            var all = new ElviRa.Web.Models.ActionMenus.EnvironmentActionMenu(dto);
            var renderer = new ElviRa.Web.Models.ActionMenus.ActionMenuRenderer(all);
            return new ElviRa.Web.Framework.RenderableActionResult(renderer);
        }
        
        /// <summary>
        /// Reuses `ProjectActionMenuDto` rather than a DTO of its own. The token passed here is
        /// therefore resolved as a project-shaped DTO, and the bucket menu works from project data.
        /// </summary>
        public System.Web.Mvc.ActionResult ReleaseScheduleBucket(string asset)
        {
            var dto = _query.For<ElviRa.Web.Models.ActionMenus.ProjectActionMenuDto>().ConsiderDeleted().Retrieve(asset);
            var all = new ElviRa.Web.Models.ActionMenus.ReleaseSchedulingBucketActionMenu(dto);
            var renderer = new ElviRa.Web.Models.ActionMenus.ActionMenuRenderer(all);
            return new ElviRa.Web.Framework.RenderableActionResult(renderer);
        }
        
        /// <summary>
        /// Milestone and release menus each retrieve their own DTO type.
        /// </summary>
        public System.Web.Mvc.ActionResult Milestone(string asset)
        {
            var dto = _query.For<ElviRa.Web.Models.ActionMenus.MilestoneActionMenuDto>().ConsiderDeleted().Retrieve(asset);
            var all = new ElviRa.Web.Models.ActionMenus.MilestoneActionMenu(dto);
            var renderer = new ElviRa.Web.Models.ActionMenus.ActionMenuRenderer(all);
            return new ElviRa.Web.Framework.RenderableActionResult(renderer);
        }
        
        public System.Web.Mvc.ActionResult Release(string asset)
        {
            var dto = _query.For<ElviRa.Web.Models.ActionMenus.ReleaseActionMenuDto>().ConsiderDeleted().Retrieve(asset);
            var all = new ElviRa.Web.Models.ActionMenus.ReleaseActionMenu(dto);
            var renderer = new ElviRa.Web.Models.ActionMenus.ActionMenuRenderer(all);
            return new ElviRa.Web.Framework.RenderableActionResult(renderer);
        }
        
        // Get Modal Configuration 
        // This method provides the information needed by the dialog framework to render the dialog.  
        // This should look something like:
        // {
        //   title: 'Add New Story',
        //   position: ’CenterScreen’,
        //   className: ’vo-new-story’,
        //   buttonDefinitions: [
        //         {text: ’Save’, action: ’V1.Gadgets.Detail.SaveAndRefresh’, className: ’confirm’},
        //         {text: ’Save and New’, action: ’V1.Gadgets.Detail.SaveAndNew’, keybinding: 13, className: ’confirm’},
        //         {text: ’Save and View’, action: ’V1.Gadgets.Detail.SaveAndView’, className: ’confirm’},
        //         {text: ’Cancel’, action: ’V1.Gadgets.Detail.CancelModal’, keybinding: 27, className: ’cancel’}
        //      ]
        // }
        private string GetModalConfig(string titleKey, string classname)
        {
            // The localizer is resolved through the service locator on each call rather than
            // injected, so this method needs the locator to be configured at request time.
            var localizer = ElviRa.ServiceLocator.Locator.Resolve<ElviRa.Web.Util.ILocalizer>();
            // The anonymous object is turned into JSON with `ToJsonString`, so its property names
            // (`title`, `position`, `className`, `buttonDefinitions`, `text`, `action`,
            // `keybinding`) are the keys the dialog framework receives. Renaming one changes the
            // client contract. Only `title` goes through the localizer; the button `text` values
            // are written as given. `className` at the top level is the caller's value, while each
            // button's `className` comes from `ButtonClass`.
            return new
            {
                title = localizer.Resolve(titleKey),
                position = "CenterScreen",
                className = classname,
                buttonDefinitions = new object[]
                {
                    new { text = "Link'Save", action = "V1.Gadgets.Detail.SaveAndRefresh", className = ElviRa.Web.Controls.ButtonClass.ButtonType.confirm.ClassName },
                    new { text = "Link'Save and New", action = "V1.Gadgets.Detail.SaveAndNew", keybinding = 13, className = ElviRa.Web.Controls.ButtonClass.ButtonType.confirm.ClassName },
                    new { text = "Link'Save and View", action = "V1.Gadgets.Detail.SaveAndView", className = ElviRa.Web.Controls.ButtonClass.ButtonType.confirm.ClassName },
                    new { text = "Link'Cancel", action = "V1.Gadgets.Detail.CancelModal", keybinding = 27, className = ElviRa.Web.Controls.ButtonClass.ButtonType.cancel.ClassName }
                }
            }.ToJsonString();
        }
        
        /// <summary>
        /// The action reads `_contextManager.RoomContext`, so it relies on a room context being in
        /// place when it runs. This attribute appears on no other action in the class.
        /// </summary>
        [ElviRa.Web.Framework.EstablishRoomContext]
        public System.Web.Mvc.ActionResult AddNewInTeamRoom()
        {
            // All locals are declared first with default values and assigned further down; none is
            // read before its assignment.
            var context = default(Oid);
            var asset = default(OidCollection);
            var bubbleAsset = default(string);
            var addStory = default(ElviRa.Web.Models.ActionMenus.AddNewAssetMenuItem);
            var addDefect = default(ElviRa.Web.Models.ActionMenus.AddNewAssetMenuItem);
            var addStoryFromTemplate = default(ElviRa.Web.Models.ActionMenus.AddNewAssetMenuItem);
            var addDefectFromTemplate = default(ElviRa.Web.Models.ActionMenus.AddNewAssetMenuItem);
            var addMenu = default(System.Collections.Generic.List<ElviRa.Web.Models.ActionMenus.AddNewAssetMenuItem>);
            // The `V1.MenuItems` script is registered with the script site before the view is
            // returned, so the page that renders this menu can load it.
            _scriptSite.Uses("V1.MenuItems");
            
            // The room context oid becomes the single entry of the asset collection below.
            context = _contextManager.RoomContext;
            
            // ReSharper disable once JoinDeclarationAndInitializer
            asset = new OidCollection { context };
            
            // The oid tokens are joined with commas. With the single room oid whose token is T,
            // `bubbleAsset` is just "T"; two oids A and B would give "A,B". Both direct-add items
            // carry this value as `ContextBubble`.
            bubbleAsset = asset.Select(oid => oid.Token).Join(",");
            
            // Story item: always enabled. `Url` is the gadget path resolved through `_url`, while
            // `GadgetPath` keeps the unresolved path, and both point to the same
            // `AddStoryTeamRoom` control. The modal title key matches `Text`, and "story" serves
            // as both the dialog class name and the item `Name`.
            addStory = new ElviRa.Web.Models.ActionMenus.AddNewAssetMenuItem
            {
                Text = "Link'Add New Story",
                Enabled = true,
                Url = _url.GadgetPath("Gadgets/AddNewAsset/DropDown/Controls/AddStoryTeamRoom"),
                GadgetPath = "Gadgets/AddNewAsset/DropDown/Controls/AddStoryTeamRoom",
                ContextOid = _contextManager.RoomContext.Token,
                ContextBubble = bubbleAsset,
                ModalConfig = GetModalConfig("Link'Add New Story", "story"),
                Name = "story",
                IconMarkup = _assetIconService.GetAssetIconMarkup("Story", null, null, "Link'Add New Story")
            };
            
            // Defect item: like the story item, except `Enabled` follows whether the Defect asset
            // type is visible. When it is hidden, the item is still in the list but disabled.
            addDefect = new ElviRa.Web.Models.ActionMenus.AddNewAssetMenuItem
            {
                Text = "Link'Add New Defect",
                Enabled = "Defect".IsAssetTypeVisible(),
                Url = _url.GadgetPath("Gadgets/AddNewAsset/DropDown/Controls/AddDefectTeamRoom"),
                GadgetPath = "Gadgets/AddNewAsset/DropDown/Controls/AddDefectTeamRoom",
                ContextOid = _contextManager.RoomContext.Token,
                ContextBubble = bubbleAsset,
                ModalConfig = GetModalConfig("Link'Add New Defect", "defect"),
                Name = "defect",
                IconMarkup = _assetIconService.GetAssetIconMarkup("Defect", null, null, "Link'Add New Defect")
            };
            
            // Story-from-template item: it has no `GadgetPath`, context or modal config. It links
            // to the `RenderGadget` action of `GadgetView` with the template list gadget and opens
            // in a lightbox. It is enabled only when the StoryTemplate feature is visible, and its
            // icon uses the Template asset state.
            addStoryFromTemplate = new ElviRa.Web.Models.ActionMenus.AddNewAssetMenuItem
            {
                Text = "Link'Add New Story From Template",
                Enabled = "StoryTemplate".IsFeatureVisible(),
                Url = _url.MvcAction("RenderGadget", "GadgetView", new { gadgetPath = "//Widgets/Popups/StoryTemplateList/Gadget" }),
                Name = "story-from-template",
                IconMarkup = _assetIconService.GetAssetIconMarkup("Story", AssetState.Template, null, "Link'Add New Story From Template"),
                OpenInLightboxView = true
            };
            
            // Defect-from-template item: it needs both the DefectTemplate feature and the Defect
            // asset type to be visible. If either is hidden, the item is disabled.
            addDefectFromTemplate = new ElviRa.Web.Models.ActionMenus.AddNewAssetMenuItem
            {
                Text = "Link'Add New Defect From Template",
                Enabled = "DefectTemplate".IsFeatureVisible() && "Defect".IsAssetTypeVisible(),
                Url = _url.MvcAction("RenderGadget", "GadgetView", new { gadgetPath = "//Widgets/Popups/DefectTemplateList/Gadget" }),
                Name = "defect-from-template",
                IconMarkup = _assetIconService.GetAssetIconMarkup("Defect", AssetState.Template, null, "Link'Add New Defect From Template"),
                OpenInLightboxView = true
            };
            
            // The list order sets the order the view receives: story, defect, then the two
            // template items. All four items are always included; availability is expressed
            // through `Enabled` rather than by leaving items out.
            addMenu = new System.Collections.Generic.List<ElviRa.Web.Models.ActionMenus.AddNewAssetMenuItem>
            {
                addStory,
                addDefect,
                addStoryFromTemplate,
                addDefectFromTemplate
            };
            
            // Unlike the other actions, this one returns an MVC view with the item list as its
            // model instead of a `RenderableActionResult`.
            return View(addMenu);
        }
        
        /// <summary>
        /// Member group menu, built the plain way with no visibility masking, unlike `Member`.
        /// </summary>
        public System.Web.Mvc.ActionResult MemberGroup(string asset)
        {
            var dto = _query.For<ElviRa.Web.Models.ActionMenus.MemberGroupActionMenuDto>().ConsiderDeleted().Retrieve(asset);
            var all = new ElviRa.Web.Models.ActionMenus.MemberGroupActionMenu(dto);
            var renderer = new ElviRa.Web.Models.ActionMenus.ActionMenuRenderer(all);
            return new ElviRa.Web.Framework.RenderableActionResult(renderer);
        }
        
        /// <summary>
        /// Build project and build run menus each retrieve their own DTO type.
        /// </summary>
        public System.Web.Mvc.ActionResult BuildProject(string asset)
        {
            var dto = _query.For<ElviRa.Web.Models.ActionMenus.BuildProjectActionMenuDto>().ConsiderDeleted().Retrieve(asset);
            var all = new ElviRa.Web.Models.ActionMenus.BuildProjectActionMenu(dto);
            var renderer = new ElviRa.Web.Models.ActionMenus.ActionMenuRenderer(all);
            return new ElviRa.Web.Framework.RenderableActionResult(renderer);
        }
        
        public System.Web.Mvc.ActionResult BuildRun(string asset)
        {
            var dto = _query.For<ElviRa.Web.Models.ActionMenus.BuildRunActionMenuDto>().ConsiderDeleted().Retrieve(asset);
            var all = new ElviRa.Web.Models.ActionMenus.BuildRunActionMenu(dto);
            var renderer = new ElviRa.Web.Models.ActionMenus.ActionMenuRenderer(all);
            return new ElviRa.Web.Framework.RenderableActionResult(renderer);
        }
        
        /// <summary>
        /// Idea menu built from `IdeaActionMenuDto`.
        /// </summary>
        public System.Web.Mvc.ActionResult Idea(string asset)
        {
            var dto = _query.For<ElviRa.Web.Models.ActionMenus.IdeaActionMenuDto>().ConsiderDeleted().Retrieve(asset);
            var all = new ElviRa.Web.Models.ActionMenus.IdeaActionMenu(dto);
            var renderer = new ElviRa.Web.Models.ActionMenus.ActionMenuRenderer(all);
            return new ElviRa.Web.Framework.RenderableActionResult(renderer);
        }
        
        /// <summary>
        /// Bundle menu built from `BundleActionMenuDto`.
        /// </summary>
        public System.Web.Mvc.ActionResult Bundle(string asset)
        {
            var dto = _query.For<ElviRa.Web.Models.ActionMenus.BundleActionMenuDto>().ConsiderDeleted().Retrieve(asset);
            var all = new ElviRa.Web.Models.ActionMenus.BundleActionMenu(dto);
            var renderer = new ElviRa.Web.Models.ActionMenus.ActionMenuRenderer(all);
            return new ElviRa.Web.Framework.RenderableActionResult(renderer);
        }
        
        /// <summary>
        /// Delivery menu, following the same retrieve, wrap and render steps as the other asset
        /// menus.
        /// </summary>
        public System.Web.Mvc.ActionResult Delivery(string asset)
        {
            var dto = _query.For<ElviRa.Web.Models.ActionMenus.DeliveryActionMenuDto>().ConsiderDeleted().Retrieve(asset);
            var all = new ElviRa.Web.Models.ActionMenus.DeliveryActionMenu(dto);
            var renderer = new ElviRa.Web.Models.ActionMenus.ActionMenuRenderer(all);
            return new ElviRa.Web.Framework.RenderableActionResult(renderer);
        }
    }
}
