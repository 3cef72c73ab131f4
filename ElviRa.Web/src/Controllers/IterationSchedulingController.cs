/*
 * Drives the iteration scheduling page: Page builds action URLs and initial JSON data, and the
 * other actions serve the partial views, JSON results and posted transfers those URLs point at.
 * Two page-level resolvers (timebox and team) and a common planning team resolver, all built from
 * the injected filter meta, carry the user's selection between requests.
 * InitializeTimboxAndTeamFilter loads the schedule's timeboxes with their teams and first corrects
 * stored filter values that no longer match that list. Actions needing a team go through
 * GetSelectedTeam, which prefers the common team filter over the page one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using ElviRa.ServiceLocator;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Config;
using ElviRa.Web.Controls;
using ElviRa.Web.DomainServices;
using ElviRa.Web.DomainServices.IterationScheduling;
using ElviRa.Web.Filters;
using ElviRa.Web.Framework;
using ElviRa.Web.ModelBuilders;
using ElviRa.Web.Models;
using ElviRa.Web.Models.ActionMenus;
using ElviRa.Web.Models.IterationScheduling;
using SummaryInfo = ElviRa.Web.Models.IterationScheduling.SummaryInfo;
using ElviRa.Web.Util;
using ElviRa.Web.Util.Filters;
using ElviRa.Web.Visibility;
using ElviRa.Retrieval;

namespace ElviRa.Web.Controllers
{
    public class IterationSchedulingController : IceNineController
    {
        private readonly IIterationSchedulingService _iterationSchedulingService;
        private readonly ITeamIterationSchedulingService _teamIterationSchedulingService;
        private readonly IFilterMeta _filterMeta;
        private readonly IContextManager _contextManager;

        private readonly IJsonSerializer _jsonSerializer;
        private readonly IEndowObjects _endowmentService;
        private readonly IUserSettingsService _userSettings;
        /// <summary>
        /// Used by Iteration to retrieve the action menu DTO for an asset.
        /// </summary>
        private readonly IMappingBuilder _query; 
        

        public IterationSchedulingController(IIterationSchedulingService iterationSchedulingService,
                                             ITeamIterationSchedulingService teamIterationSchedulingService,
                                             IFilterMeta filterMeta, 
                                             IContextManager contextManager,
                                             IJsonSerializer jsonSerializer,
                                             IEndowObjects endowmentService,
                                             IUserSettingsService userSettings,
                                             IMappingBuilder query) 
        {
            _iterationSchedulingService = iterationSchedulingService;
            _teamIterationSchedulingService = teamIterationSchedulingService;
            _filterMeta = filterMeta;
            _contextManager = contextManager;
            _jsonSerializer = jsonSerializer;
            _endowmentService = endowmentService;
            _userSettings = userSettings;
            _query = query;
        }

        public ViewResult Page() {
            // Each of these links is a URL on this controller that the view reads from ViewData to
            // call back.
            ViewData["getGridStatsLink"] = Url.Action("getGridStats");
            // The velocity URL goes through the ReportsApi HTTP route and carries the current
            // primary scope, scope label, schedule and show-closed context values as route values.
            ViewData["velocityUrl"] = Url.HttpRouteUrl("ReportsApi", new {
                action = "Velocity",
                primaryscopecontext = _contextManager.PrimaryScopeContext,
                secondaryscopecontext = _contextManager.ScopeLabelContext,
                scheduleContext = _contextManager.ScheduleContext,
                showclosedcontext = _contextManager.ShowClosedProjects
            });
            ViewData["progressBarLink"] = Url.Action("HtmlProgressBar");
            ViewData["moveToCurrentTimeboxLink"] = Url.Action("TransferAssetToTimebox");
            ViewData["moveToCurrentTimeboxAndTeamLink"] = Url.Action("TransferAssetToTimeboxAndTeam");
            ViewData["moveToCurrentFilteredLink"] = Url.Action("TransferAssetToFilteredTimeboxAndTeam");
            ViewData["summaryInfoListLink"] = Url.Action("SummaryInfoList");
            ViewData["teamListLink"] = Url.Action("TeamList");
            ViewData["summaryLink"] = Url.Action("Summary");
            // Both filter links target the Set action of the Filter controller, each naming the
            // resolver it is meant for.
            ViewData["setFilterLink"] = Url.Action("Set", "Filter", new { filterResolverName = TimeboxFilterResolver.Name});
            ViewData["setTeamFilterLink"] = Url.Action("Set", "Filter", new { filterResolverName = TeamFilterResolver.Name});

            // Besides returning data, this call writes expandedTimeboxes into ViewData and may
            // save corrected filter values.
            dynamic initialData = InitializeTimboxAndTeamFilter();

            ViewData["initialDataJson"] = _jsonSerializer.Serialize(initialData, JsonSerializerStyle.MvcStyle);

            // This is the flag SummaryInfoList stores on the service from the posted UI state.
            ViewData["showClosed"] = _iterationSchedulingService.ShowClosed;
            ViewData["setTargetLink"] = Url.Action("SetTarget");
            
            return View();
        }

        /// <summary>
        /// Loads the timeboxes with teams for the momentless token of the schedule context,
        /// normalizes the stored filters against that list, then reads them back. Callers access
        /// the anonymous result through dynamic, so the IterationScheduling.timeboxes shape must
        /// stay as is.
        /// </summary>
        private object InitializeTimboxAndTeamFilter() {
            var timeboxesAndTeams = _iterationSchedulingService.GetTimeboxsAndTeamsList(_contextManager.ScheduleContext.Momentless.Token);
            // Must run before the two LoadValue calls below, since it may save replacement values
            // those reads need to see.
            SetTimeboxAndTeamFiltersToValid(timeboxesAndTeams);
            var selectedTeamFilterOidToken = TeamFilterResolver.LoadValue();
            var selectedTimeboxFilterOidToken = TimeboxFilterResolver.LoadValue();
            
            IEnumerable<string> expandedTimeboxes;
            // With no team selected ("-") nothing is expanded; otherwise only the selected
            // timebox's team list is, e.g. timebox token "T1" gives ["T1/TeamList"].
            if (selectedTeamFilterOidToken == "-")
            {
                expandedTimeboxes = Enumerable.Empty<string>();
            }
            else
            {
                IEnumerable<string> expandedTimeboxes2 = new List<string> { selectedTimeboxFilterOidToken + "/TeamList" };
                expandedTimeboxes = expandedTimeboxes2;
            }
            
            ViewData["expandedTimeboxes"] = expandedTimeboxes;

            return new {InitialFilterData = new {expandedTimeboxes}, IterationScheduling = new {timeboxes = timeboxesAndTeams}};
        }

        /// <summary>
        /// Checks the stored timebox and team filters against the list and saves replacements. A
        /// stored timebox found in the list is kept, and its team is kept only if that timebox
        /// lists it, else it becomes "-". A timebox not in the list, or equal to Oid.Null's token
        /// or "-", is replaced by the fallback and the team reset to "-".
        /// </summary>
        private void SetTimeboxAndTeamFiltersToValid(IEnumerable<TimeboxWithTeamsData> timeboxesAndTeams)
        {
            var timeboxFilter = TimeboxFilterResolver.LoadValue();
            var selectedTeamFilter = TeamFilterResolver.LoadValue();
            var validTimeboxToken = _iterationSchedulingService.GetCurrentIterationFromList(timeboxesAndTeams.Select(timeboxWithTeams => timeboxWithTeams.oidToken));
            
            // The fallback is the current iteration picked from the list's tokens, or Oid.Null's
            // token when the service returns an empty value.
            var fallbackTimeboxOidToken = validTimeboxToken.IsEmpty() ? Oid.Null.Token : validTimeboxToken;
            string validTimebox = timeboxFilter;
            string validTeam = selectedTeamFilter;

            if (timeboxFilter != Oid.Null.Token && timeboxFilter != "-")
            {
                var timeboxWithTeams = timeboxesAndTeams.FirstOrDefault(tb => tb.oidToken == timeboxFilter);

                if (timeboxWithTeams != null)
                {
                    validTimebox = timeboxWithTeams.oidToken;
                    // DefaultIfEmpty("-") yields "-" when the selected team is not among this
                    // timebox's teams.
                    validTeam = timeboxWithTeams.teams.Where(team => team == selectedTeamFilter).DefaultIfEmpty("-").First();
                }
                else
                {
                    validTimebox = fallbackTimeboxOidToken;
                    validTeam = "-";
                }
            }
            else
            {
                validTimebox = fallbackTimeboxOidToken;
                validTeam = "-";
            }
            
            // A value is saved only when it differs from the stored one and is not empty.
            if(validTimebox != timeboxFilter && !validTimebox.IsEmpty())
                TimeboxFilterResolver.SaveValue(validTimebox);
            if(validTeam != selectedTeamFilter && !validTeam.IsEmpty())
                TeamFilterResolver.SaveValue(validTeam);
        }

        public ViewResult AdminPage()
        {
            return View();
        }

        public ViewResult CatalystAdminPage()
        {
            return View();
        }

        /// <summary>
        /// A new resolver is obtained on every read of these properties, always through
        /// ResolverManager with the injected filter meta.
        /// </summary>
        private IFilterResolver TimeboxFilterResolver
        {
            get { return ResolverManager.Planning.IterationPlanning.ContentList.Filter.Timebox(_filterMeta); }
        }

        private IFilterResolver TeamFilterResolver
        {
            get { return ResolverManager.Planning.IterationPlanning.ContentList.Filter.Team(_filterMeta); }
        }

        /// <summary>
        /// The common planning team filter, distinct from the page-level team filter above.
        /// </summary>
        private IFilterResolver PageCommonTeamFilterResolver
        {
            get { return ResolverManager.Planning.TeamCommon.Filter.Team(_filterMeta); }
        }

        /// <summary>
        /// The common filter wins unless it is "-": common "-" with page "T1" gives "T1"; common
        /// "T2" gives "T2" whatever the page value.
        /// </summary>
        private string GetSelectedTeam()
        {
            string pageLevelTeam = TeamFilterResolver.LoadValue();
            string globalTeam = PageCommonTeamFilterResolver.LoadValue();
            return globalTeam != "-" ? globalTeam : pageLevelTeam;
        }

        [HttpPost]
        public JsonResult TransferAssetToTimebox(string workitemOidToken, string targetTimeboxOidToken) {
            return Json(_iterationSchedulingService.TransferAssetToTimebox(workitemOidToken, targetTimeboxOidToken));
        }
        
        [HttpPost]
        public JsonResult TransferAssetToTimeboxAndTeam(string workitemOidToken, string targetTimeboxOidToken, string targetTeamOidToken) {
            return Json(_iterationSchedulingService.TransferAssetToTimeboxAndTeam(workitemOidToken, targetTimeboxOidToken, targetTeamOidToken));
        }

        [HttpPost]
        public JsonResult TransferAssetToFilteredTimeboxAndTeam(string workitemOidToken) {
            // Uses the stored timebox filter and the team from GetSelectedTeam, so the client
            // posts only the work item token.
            return Json(_iterationSchedulingService.TransferAssetToTimeboxAndTeam(workitemOidToken, TimeboxFilterResolver.LoadValue(), GetSelectedTeam()));
        }

        public PartialViewResult Summary(string timebox)
        {
            // Uses the common team filter value directly rather than GetSelectedTeam.
            ViewData["summary"] = _iterationSchedulingService.GetSummaryBits(timebox, PageCommonTeamFilterResolver.LoadValue(), false);
            return PartialView("summary");
        }
        
        /// <summary>
        /// Renders the same summary partial from a model-bound SummaryInfo instead of querying the
        /// service.
        /// </summary>
        public PartialViewResult SummaryInfo(SummaryInfo summaryInfo)
        {
            ViewData["summary"] = summaryInfo;
            return PartialView("summary");
        }

        [AcceptVerbs(HttpVerbs.Get | HttpVerbs.Post)]
        public PartialViewResult Bucket(SummaryInfo summaryInfo, IterationSchedulingUIState uiState) {
            ViewData["summaryInfo"] = summaryInfo;
            // The bucket is flagged active when its timebox equals the stored page-level timebox
            // filter.
            ViewData["isActiveFilter"] = (summaryInfo.TimeboxOid == TimeboxFilterResolver.LoadValue());
            ViewData["isActiveTeamFilter"] = TeamFilterResolver.HasChanged();
            
            var bucket = _iterationSchedulingService.GetBucket(summaryInfo.TimeboxOid, PageCommonTeamFilterResolver.LoadValue());
            // IsCurrent comes from the posted summary info, not from the bucket the service
            // returns.
            bucket.IsCurrent = summaryInfo.IsCurrent;
            ViewData["bucket"] = bucket;

            ViewData["isTeamVisible"] = Helper.ToAssetType("Team").IsVisible();
            // A missing UI state is replaced by a default instance so the view always receives
            // one.
            ViewData["uiState"] = uiState ?? new IterationSchedulingUIState();

            return PartialView("bucket");
        }

        [AcceptVerbs(HttpVerbs.Get | HttpVerbs.Post)]
        public PartialViewResult SummaryInfoList(IterationSchedulingUIState uiState) {            
            var currentSchedule = _contextManager.ScheduleContext.Momentless.Token; 
            // Buckets follow the posted showClosed choice, and the current iteration is picked
            // from that same list before summaries are built.
            IEnumerable<string> buckets = _iterationSchedulingService.GetBucketList(currentSchedule, uiState.showClosed);
            var currentIteration = _iterationSchedulingService.GetCurrentIterationFromList(buckets);
            var summaryInfos = _iterationSchedulingService.GetSummaryBits(buckets, PageCommonTeamFilterResolver.LoadValue(), currentIteration);
            // Stored on the service, which is where Page reads ShowClosed on a later render.
            _iterationSchedulingService.ShowClosed = uiState.showClosed;

            // Re-runs filter normalization and copies its timebox list into the UI state; the
            // dynamic access depends on the anonymous shape built there.
            dynamic initialData = InitializeTimboxAndTeamFilter();

            uiState.timeboxesWithTeams = (initialData.IterationScheduling.timeboxes as IEnumerable<TimeboxWithTeamsData>).ToList();
            
            ViewData["summaryInfos"] = summaryInfos;
            ViewData["uiState"] = uiState;
            ViewData["currentSchedule"] = currentSchedule;
            ViewData["currentScheduleName"] = _iterationSchedulingService.GetCurrentScheduleName();
            // Settings for the quick-add timebox modal: a localized title, centre-screen placement
            // and four buttons bound to client-side detail handlers.
            var config = new {
                Description = Locator.Resolve<ILocalizer>().Resolve("Timebox"),
                Type = "CenterScreen",
                name = "timebox",
                Buttons = new object[] {
                    new { Name = "Link'Save", OnClick = "V1.Gadgets.Detail.SaveAndRefresh", CssClass = ButtonClass.ButtonType.confirm.ClassName },
                    new { Name = "Link'Save and New", OnClick = "V1.Gadgets.Detail.SaveAndNew", Tabindex = 13, CssClass = ButtonClass.ButtonType.confirm.ClassName },
                    new { Name = "Link'Save and View", OnClick = "V1.Gadgets.Detail.SaveAndView", CssClass = ButtonClass.ButtonType.confirm.ClassName },
                    new { Name = "Link'Cancel", OnClick = "V1.Gadgets.Detail.CancelModal", Tabindex = 27, CssClass = ButtonClass.ButtonType.cancel.ClassName }
                }
            };

            // The config is serialized to JSON and escaped with Uri.EscapeDataString so it travels
            // as one query value beside the schedule oid.
            ViewData["addTimeboxUrl"] = "contextmodal:/Gadgets/IterationPlanning/IterationScheduling/IterationSchedulingBuckets/QuickAddTimebox?oid=" + currentSchedule + "&config=" + Uri.EscapeDataString(config.ToJsonString());
    
            return PartialView("summary-info-list");
        }

        /// <summary>
        /// Builds the team list for a timebox. When the common team filter is set, the posted teams
        /// are narrowed to that team; a null list stays null and yields no unassigned teams.
        /// Listing entries with token "NULL" are not counted as scheduled. Example: teams [A, B]
        /// with scheduled [A] gives unassigned [B] and team filter ID!='A'.
        /// </summary>
        public PartialViewResult TeamList(string timebox, List<string> teams) {
            string pageTeamFilterOidToken = PageCommonTeamFilterResolver.LoadValue();
            if (pageTeamFilterOidToken != "-")
                teams = teams?.FindAll(t => t == pageTeamFilterOidToken);
            var details = _teamIterationSchedulingService.GetTeamListing(timebox, pageTeamFilterOidToken);
            var scheduledTeamWorkAdapters = details.Where(each => each.OidToken != "NULL");
            var unassignedTeams = teams?.Where(team => scheduledTeamWorkAdapters.All(stwa => stwa.OidToken != team)) ??
                                  Enumerable.Empty<string>();
            // Each scheduled team becomes an exclusion clause of the form ID!='token'.
            var teamFilters = scheduledTeamWorkAdapters.Select(each => "ID!='" + each.OidToken + "'");

            ViewData["timebox"] = timebox;
            ViewData["details"] = details;
            // Unassigned team tokens are endowed with a view-model builder that produces
            // EmptyTeamWorkAdapter models.
            ViewData["unassignedTeams"] = _endowmentService.Endow(unassignedTeams).With<IBuildAViewModel<IEnumerable<EmptyTeamWorkAdapter>>>().Build();
            ViewData["teamFilters"] = teamFilters;

            return PartialView("team-list");
        }
        
        public PartialViewResult EmptyTeamSummary(string teamOidToken, string teamName)
        {
            ViewData["teamOid"] = teamOidToken;
            ViewData["teamTitle"] = teamName;

            return PartialView("empty-team-summary");
        }

        public ActionResult TeamSummary(ITeamWorkAdapter adapter) {
            ViewData["team"] = adapter;
            // Active only when both the team and its timebox match the stored page-level filters.
            ViewData["isActiveFilter"] = adapter.OidToken == TeamFilterResolver.LoadValue() &&
                                         adapter.TimeboxOid == TimeboxFilterResolver.LoadValue();
            return PartialView("team-summary");
        }

        public ActionResult Iteration(string asset) {
            // The DTO is retrieved with ConsiderDeleted applied, then wrapped in a menu and
            // rendered alone.
            IterationActionMenuDto dto = _query.For<IterationActionMenuDto>().ConsiderDeleted().Retrieve(asset);
            var menu = new IterationActionMenu(dto);
            var renderer = new LoneActionMenuRenderer(menu);
            return new RenderableActionResult(renderer);
        }

        public ActionResult HtmlProgressBar(IRelativeHtmlProgressBar progress) {
            // A NullRelativeProgressBar renders nothing instead of the partial.
            if (progress is NullRelativeProgressBar) return new EmptyResult();

            ViewData["progressBar"] = progress;
            return PartialView("relativeHtmlProgressBar");
        }

        [HttpGet]
        public ActionResult RetrieveInlineFilterDefaults() {
            // GetSelectedTeam already prefers the common filter; a resulting "-" is sent as an
            // empty string.
            var pageLevelTeam = GetSelectedTeam();
            pageLevelTeam = pageLevelTeam == "-" ? "" : pageLevelTeam;

            return Json(new {
                                team = pageLevelTeam
                            });
        }

        [HttpGet]
        public ActionResult getGridStats() {
            // Stats use the stored timebox filter and GetSelectedTeam, the same pair SetTarget
            // writes against.
            return Json(_iterationSchedulingService.GetPlanningStats(TimeboxFilterResolver.LoadValue(), GetSelectedTeam()));
        }

        [HttpPost]
        public ActionResult SetTarget(double target) {
            // Saves the target for that timebox and team; the response has no body.
            _iterationSchedulingService.SetTarget(target, TimeboxFilterResolver.LoadValue(), GetSelectedTeam());
            return new EmptyResult();
        }
    }
}
