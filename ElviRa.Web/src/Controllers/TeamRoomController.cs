/*
 * Serves the team room pages and their JSON and partial-view endpoints through ASP.NET MVC. Show
 * builds a TeamRoomViewModel, sets a default current iteration and release on ITeamRoomService,
 * then fills ViewData with flags, localized strings and parameter dictionaries for report queries,
 * with the throughput and cycle-time date windows taken from the local clock of ITimeProvider.
 * Most actions carry EstablishRoomContext and then read the room, scope and team filters from
 * IContextManager and ITeamRoomService rather than from their arguments, so several accept an id
 * they never read directly. Done, Backlog, WorkitemsOnKanbanBoard and WorkInProgress build fluent
 * IMappingBuilder queries that share the same scope, team and release filters. The configuration
 * partials read and write rooms through the plugin and panel repositories, the service and posted
 * DTOs.
 */
using ElviRa.Web.Filters;
using ElviRa.Web.Framework;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using ElviRa.Retrieval;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Models;
using ElviRa.Web.Models.Conversations;
using ElviRa.Web.Models.Hovers;
using ElviRa.Web.Models.TeamRoom;
using ElviRa.Web.Persistence;
using ElviRa.Web.Reports;
using ElviRa.Web.Helpers;
using ElviRa.ServiceLocator;
using ElviRa.Web.Util;
using ElviRa.Web.DomainServices.Reports;
using ElviRa.Web.Extensions;
using ElviRa.Web.Config;
using ElviRa.Web.Gadgets.StoryBoard;
using ElviRa.Web.ModelBuilders;
using static ElviRa.Web.Security;
using ElviRa.Web.Visibility;
using ElviRa.Integrations.CommitStream;
using Newtonsoft.Json;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Rooms2Config;
using ElviRa.Integrations.CommitStreamNew;

namespace ElviRa.Web.Controllers {
    /// <summary>
    /// Reachable only when the TeamRoom asset type is licensed, per the attribute; every dependency
    /// arrives through the constructor and is stored unchanged.
    /// </summary>
    [RequiresLicensedAssetType("TeamRoom")]
    public class TeamRoomController : IceNineController {
        /// <summary>
        /// _teamRoomService is read throughout for the room's Kanban flag, current iteration and
        /// release, team filter and count-or-estimate report mode.
        /// </summary>
        private readonly ITeamRoomService _teamRoomService;
        private readonly IDatabase _database;
        private readonly IContextManager _contextManager;
        /// <summary>
        /// _mapping serves the list and valid-value queries, while _mappingBuilder, a second
        /// injected IMappingBuilder, fetches single workitems by token in the assign actions.
        /// </summary>
        private readonly IMappingBuilder _mapping;
        private readonly ISecurityProvider _securityProvider;
        private readonly StreamService _streamService;
        private readonly IUrlHelper _urlHelper;
        private readonly IProjectFilterService _projectFilterService;
        private readonly IBuildAppChromeViewModel _appChromeBuilder;
        private readonly ExpressionViewModelFactory _expressionViewModelFactory;
        private readonly IEndowObjects _endowment;
        private readonly ILocalizer _localizer;
        private readonly IUserSettingsService _userSettingsService;
        private readonly IFindReportQueries _queries;
        private readonly IRetrieveStoryBoardService _retrieveStoryBoardService;
        private readonly IMappingBuilder _mappingBuilder;
        private readonly ICommitStreamConfigStorage _commitStreamConfigStorage;
        private readonly FeatureToggles _features;
        private readonly ITimeProvider _time;
        private readonly IRooms2ConfigService _rooms2Config;
        private readonly IPlatformCommitStreamConfigStorage _platformCommitStreamConfigStorage;
        /// <summary>
        /// _room is the injected room whose Oid keys the commit-stream, Rooms2 and work-in-progress
        /// lookups in Show, independent of the id argument.
        /// </summary>
        private readonly IRoom _room;

        /// <summary>
        /// Exposed as public properties with private setters, unlike the other dependencies; both
        /// the plugin and the panel partials take their Delivery Insights details from the plugin
        /// repository.
        /// </summary>
        public ITeamRoomPluginRepository PluginConfigRepository { get; private set; }
        public ITeamRoomPanelRepository PanelConfigRepository { get; private set; }

        public TeamRoomController(
            ITeamRoomService teamRoomService, IDatabase database, IContextManager contextManager,
            IMappingBuilder mapping, ISecurityProvider securityProvider, 
            IProjectFilterService projectFilterService, StreamService streamService,
            ITeamRoomPluginRepository pluginConfig, ITeamRoomPanelRepository panelConfig,
            ExpressionViewModelFactory expressionViewModelFactory, IUrlHelper urlHelper, 
            IEndowObjects endowment, ILocalizer localizer,
            IUserSettingsService userSettingsService, IFindReportQueries queries, 
            IRetrieveStoryBoardService retrieveStoryBoardService, 
            IMappingBuilder mappingBuilder, 
            IBuildAppChromeViewModel appChromeBuilder,
            ICommitStreamConfigStorage commitStreamConfigStorage, 
            FeatureToggles features, ITimeProvider time, IRooms2ConfigService rooms2Config,
            IPlatformCommitStreamConfigStorage platformCommitStreamConfigStorage, IRoom room) {
            _teamRoomService = teamRoomService;
            _database = database;
            _contextManager = contextManager;
            _mapping = mapping;
            _securityProvider = securityProvider;
            _projectFilterService = projectFilterService;
            _streamService = streamService;
            PluginConfigRepository = pluginConfig;
            PanelConfigRepository = panelConfig;
            _expressionViewModelFactory = expressionViewModelFactory;
            _urlHelper = urlHelper;
            _endowment = endowment;
            _localizer = localizer;
            _userSettingsService = userSettingsService;
            _queries = queries;
            _retrieveStoryBoardService = retrieveStoryBoardService;
            _mappingBuilder = mappingBuilder;
            _appChromeBuilder = appChromeBuilder;
            _commitStreamConfigStorage = commitStreamConfigStorage;
            _features = features;
            _time = time;
            _rooms2Config = rooms2Config;
            _platformCommitStreamConfigStorage = platformCommitStreamConfigStorage;
            _room = room;
        }

        /// <summary>
        /// Renders the full room page. The default iteration and release are set on
        /// _teamRoomService and the visit is recorded before the service's values are copied into
        /// ViewData.
        /// </summary>
        [EstablishRoomContext("TeamRoom", "id")]
        public ActionResult Show(string id)
        {
            const string xFrameOptionsHeader = "X-Frame-Options";
            const string deny = "DENY";
            // Combines the global platform commit-stream settings with this room's own settings,
            // looked up by the room's oid token; the stream and URL entries below are added only
            // when the result reports Enabled, so the view must treat them as optional.
            var platformCommitStreamTeamRoomConfigViewModel = new PlatformCommitStreamTeamRoomViewModel(_platformCommitStreamConfigStorage.GetGlobalConfig(), _platformCommitStreamConfigStorage.GetTeamRoomConfig(_room.Oid.Token));
            ViewData["commitStreamNewAvailable"] = platformCommitStreamTeamRoomConfigViewModel.Enabled;
            if (platformCommitStreamTeamRoomConfigViewModel.Enabled)
            {
                // A room set to use the global stream gets GlobalStreamId as streamId, otherwise
                // its own StreamId; globalStreamId is passed separately in both cases.
                ViewData["streamId"] = platformCommitStreamTeamRoomConfigViewModel.UseGlobalStream ? platformCommitStreamTeamRoomConfigViewModel.GlobalStreamId : platformCommitStreamTeamRoomConfigViewModel.StreamId;
                ViewData["platformUrl"] = platformCommitStreamTeamRoomConfigViewModel.PlatformUrl;
                ViewData["proxyUrl"] = platformCommitStreamTeamRoomConfigViewModel.PlatformProxyUrl;
                // The application base URL is passed with its trailing slashes trimmed.
                ViewData["appBaseUrl"] = UrlContext.Current.BaseApplicationUrl.AbsoluteUri.TrimEnd('/');
                ViewData["globalStreamId"] = platformCommitStreamTeamRoomConfigViewModel.GlobalStreamId;
            }

            // A request carrying a TeamRoomPluginInstanceID parameter gets an empty body with the
            // header set, after the commit-stream ViewData above is already filled; none of the
            // steps below, the visit included, run for it.
            if (Request.Params["TeamRoomPluginInstanceID"] != null)
            {
                // Prevent TeamRoom from displaying in an iframe unless we explicitly allow that (for plugins)
                return new EmptyResult().WithHeader(xFrameOptionsHeader, deny);
            }
            // Builds the room's view model by endowing the room oid with a view-model builder; its
            // lists and flags feed both ViewData and the report parameters below.
            var viewModel = _endowment.Endow(_room.Oid).With<IBuildAViewModel<TeamRoomViewModel>>().Build();
            // Only iterations that are not closed are candidates for the default current
            // iteration.
            SelectADefaultCurrentIteration((from i in viewModel.allIterations where !i.IsClosed select i).ToList());
            _teamRoomService.SetSelectedRelease(viewModel.allReleases);
            // The visit is recorded only on full page loads, because the plugin request path above
            // returns before reaching it.
            _teamRoomService.Visit();
            ViewData["canEditTeamRoom"] = viewModel.canEditTeamRoom;
            ViewData["firstTime"] = viewModel.firstTime;
            ViewData["teamRoomSummary"] = viewModel.teamRoomSummary;
            ViewData["ownerList"] = viewModel.ownerList;
            // Kanban rooms get an empty iteration list instead of the view model's iterations.
            ViewData["allIterations"] = _teamRoomService.IsKanban ? Enumerable.Empty<Iteration>() : viewModel.allIterations;
            ViewData["allReleases"] = viewModel.allReleases;
            ViewData["conversationSpeaker"] = viewModel.conversationSpeaker;
            ViewData["plugins"] = viewModel.plugins;
            ViewData["registeredPlugins"] = viewModel.registeredPlugins;
            ViewData["installedPanels"] = viewModel.installedPanels;
            ViewData["estimablyServerUrl"] = viewModel.estimablyServerUrl;
            ViewData["hasEstimably"] = viewModel.hasEstimably;
            ViewData["commitStreamAvailable"] = _commitStreamConfigStorage.GetGlobalConfig().available;
            ViewData["isKanban"] = _teamRoomService.IsKanban;
            ViewData["isCapacityTrackingEnabled"] = Global.CapacityTracking;
            // True only when the feature is visible and the room is not Kanban.
            ViewData["isIterationPlanningBoard"] = VisibilityExtensions.IsFeatureVisible("IterationPlanningBoard") && !_teamRoomService.IsKanban;
            ViewData["ShowReportByWorkItemCount"] = viewModel.teamRoomSummary.ShowReportByWorkItemCount;
            // aggregationType and calcByCount carry the same ShowReportByWorkItemCount flag, once
            // as the string count or estimate and once as a bool.
            ViewData["aggregationType"] = viewModel.teamRoomSummary.ShowReportByWorkItemCount ? "count" : "estimate";
            ViewData["teamRoomOptions"] = viewModel.teamRoomOptions;
            ViewData["calcByCount"] = viewModel.teamRoomSummary.ShowReportByWorkItemCount;
            // Serialized to JSON here, whereas the cycle-time and throughput dictionaries go into
            // ViewData as objects.
            ViewData["cumulativeFlowParams"] = JsonConvert.SerializeObject(GetCumulativeFlowChartParamters(viewModel.teamRoomSummary));
            // Each report query URL and its parameter become an anonymous object with url and
            // param members.
            ViewData["reportApiUrls"] = _queries.GetQueryUrlList().Select(pair => (object)new { url = pair.Key, param = pair.Value }).ToList();
            ViewData["isNewBoard"] = _features.IsNewBoardEnabled;
            var storyBoardService = _retrieveStoryBoardService.GetService();
            // When the storyboard's cycle range is specified, the cycle-time request carries the
            // full set of storyboard parameters, including its pivot relation and cycle start and
            // end; otherwise only project, period and interval are sent.
            var cycleRangeSpecification = storyBoardService.CycleRange;
            ViewData["CycleRangeIsSpecified"] = cycleRangeSpecification.IsSpecified;
            IDictionary<string, string> averageCycleTimeParams;
            if (cycleRangeSpecification.IsSpecified) {
                averageCycleTimeParams = new Dictionary<string, string> {
                    {"project", viewModel.teamRoomSummary.ScopeOid},
                    {"pivotRelation", storyBoardService.PivotRelation.Token},
                    {"projectSchedule", "NULL"},
                    {"showClosedProjects", "false"},
                    {"isSingleLevel", "false"},
                    {"showWeekends", _userSettingsService.ShowWeekends.ToString()},
                    {"duration", "4"},
                    {"interval", "Week"},
                    {"cycleStart", cycleRangeSpecification.Start},
                    {"cycleEnd", cycleRangeSpecification.End},
                    {"groupBy", "assettype"},
                    {"instart_disable_injection", "true" } // Remove this or set to false if you want TimeBoost to compress the response
                };
            }
            else {
                averageCycleTimeParams = new Dictionary<string, string> {
                    {"project", viewModel.teamRoomSummary.ScopeOid},
                    {"period", "4"},
                    {"interval", "Week"}
                };
            }
            // Both branches then get a startDate 28 days before the local now, truncated to
            // midnight; a LocalNow on a Thursday at 14:30 gives the Thursday four weeks earlier at
            // 00:00.
            var start = _time.LocalNow;
            var adjustedStart = start.AddDays(-28).Date;
            averageCycleTimeParams.Add("startDate", adjustedStart.ToIsoDateString());
            // ProgramOid uses the literal string NULL for no program, so program is added only
            // when one is set; the throughput parameters below include it unconditionally.
            if (!viewModel.teamRoomSummary.ProgramOid.Equals("NULL"))
                averageCycleTimeParams.Add("program", viewModel.teamRoomSummary.ProgramOid);
            if (viewModel.teamRoomSummary.FilterByTeam)
                averageCycleTimeParams.Add("team", viewModel.teamRoomSummary.TeamOid);

            ViewData["AverageCycleTimeParams"] = averageCycleTimeParams;

            // The throughput window ends on a Sunday and starts four weeks back, both clamped
            // against the project begin date by the two Calculate methods.
            var calcEndDate = CalculateThroughputEndDate(viewModel.teamRoomSummary.ProjectBeginDate);
            var parameters = new Dictionary<string, string> {
                {"project", viewModel.teamRoomSummary.ScopeOid},
                {"program", viewModel.teamRoomSummary.ProgramOid},
                {"period", "1"},
                {"interval", "Week"},
                {"aggregationType", viewModel.teamRoomSummary.ShowReportByWorkItemCount ? "count" : "estimate"},
                {"startDate", CalculateThroughputStartDate(calcEndDate, viewModel.teamRoomSummary.ProjectBeginDate).ToIsoDateString()},
                {"endDate", calcEndDate.ToIsoDateString()},
                {"teamroom", viewModel.teamRoomSummary.OidToken}
            };
            if (viewModel.teamRoomSummary.FilterByTeam)
                parameters.Add("team", viewModel.teamRoomSummary.TeamOid);
            ViewData["avgThroughputParams"] = parameters;
            // The label and the bar unit switch between item wording and estimate wording on the
            // same count flag.
            ViewData["avgThroughputLabel"] = viewModel.teamRoomSummary.ShowReportByWorkItemCount ? _localizer.Resolve("TeamRoom'SparkLine'AverageThroughputItemsWeek") : _localizer.Resolve("TeamRoom'SparkLine'AverageThroughputPointsWeek");
            ViewData["avgThroughputBarUnit"] = viewModel.teamRoomSummary.ShowReportByWorkItemCount ? _localizer.Resolve("TeamRoom'SparkLine'AverageThroughputItems") : _localizer.Resolve("Unit'Estimate'Report");
            // Points at this controller's WorkInProgress action with the room's key as id.
            ViewData["workInProgressUrl"] = _urlHelper.Action("WorkInProgress", "TeamRoom", new {
                id = _room.Oid.Key
            });
            // Resolved once per request and handed to the view as one dictionary keyed by the
            // names the view reads.
            ViewData["strings"] = new Dictionary<string, string> {
                { "MentionPrompt", _localizer.Resolve("Mention'Prompt") },
                { "ShareText", _localizer.Resolve("Link'Expression'Share") },
                { "FollowText", _localizer.Resolve("Link'Follow'Space") },
                { "UnfollowText", _localizer.Resolve("Link'Unfollow'Space") },
                { "SubscribersTitle", _localizer.Resolve("Title'Expression'Subscribers") },
                { "RepliesTitle", _localizer.Resolve("Title'Expression'Replies") },
                { "ReplyTitle", _localizer.Resolve("Title'Expression'Reply") },
                { "RemoveText", _localizer.Resolve("Button'Remove") },
                { "JoinConversationText", _localizer.Resolve("Link'Expression'Join") },
                { "LeaveConversationText", _localizer.Resolve("Link'Expression'Leave") },
                { "ContinueConversationText", _localizer.Resolve("Button'ContinueConversation") },
                { "noResults", _localizer.Resolve("Title'No Results To Display") },
                { "inviteGuest", _localizer.Resolve("Message'Invite external member") },
                { "startConversation", _localizer.Resolve("Title'Expression'StartConversation") },
                { "Cancel", _localizer.Resolve("Cancel") },
                { "FutureTimeboxText", _localizer.Resolve("TeamRoom'Backlog'FutureTimebox") },
                { "AddImage", _localizer.Resolve("Link'Expression'AddImage") }
            };

            ViewData["app_chrome"] = _appChromeBuilder.Build();
            // Average velocity is computed only for non-Kanban rooms, so averageVelocity is absent
            // from ViewData for Kanban rooms.
            if (!_teamRoomService.IsKanban) 
                ViewData["averageVelocity"] = GetAverageVelocity(viewModel);

            // Logic for the Rooms2 launch link
            var config = _rooms2Config.Retrieve(_room.Oid.Token);
            // A room without Rooms2 config gets one created on its first page load; the created
            // config is not read back here.
            if (config == null)
                _rooms2Config.Create(_room.Oid.Token, null, true);

            // The launch link is built from the room's oid token under the Rooms2 route, relative
            // to the application root.
            V1Url rooms2Url = new V1Url("~/Rooms2.mvc/room/" + _room.Oid.Token);
            ViewData["rooms2Url"] = rooms2Url;
            ViewData["goToRooms2"] = _localizer.Resolve("Rooms2'GoTo'Btn");
            return View("Show");
        }

        /// <summary>
        /// Starts 27 days before endDate's date, a 28-day window, so a Sunday endDate gives a
        /// Monday start. A start before the project start moves to the project start if that is a
        /// Monday, else to the Monday GetNext returns, and is then capped at endDate. A project
        /// that began on a Wednesday 11 days before a Sunday endDate starts on the following
        /// Monday, 6 days before endDate.
        /// </summary>
        private DateTime CalculateThroughputStartDate(DateTime endDate, DateTime projectStartDate) {
            var startDate = endDate.Date.AddDays(-27);

            // CompareTo compares full DateTime values, so a project start with a time of day is
            // compared against startDate's midnight.
            if(startDate.CompareTo(projectStartDate) < 0 ) {
                if (projectStartDate.DayOfWeek == DayOfWeek.Monday) {
                    startDate = projectStartDate;
                }
                else {
                    var tempDate = projectStartDate.GetNext(DayOfWeek.Monday);
                    startDate = tempDate.Date;
                }

            }

            // Caps the start at endDate, for example when the project begins after the last Sunday
            // or the Monday found lies past endDate, so the window is never inverted.
            if (startDate.CompareTo(endDate) >= 0) {
                startDate = endDate;
            }

            return startDate;

        }

        /// <summary>
        /// Builds today at 23:59:59 local time, moves it to a Sunday through GetPrevious, and
        /// clamps it up to the project start at midnight, so a project started after that Sunday
        /// ends its window on its own start day.
        /// </summary>
        private DateTime CalculateThroughputEndDate(DateTime projectStartDate) {
            var date = _time.LocalNow;
            // The time of day is dropped before adding 23:59:59, so the end covers the whole day.
            var dateWithSysDefaultTime = new DateTime(date.Year, date.Month, date.Day);
            var dt = dateWithSysDefaultTime.AddHours(23);
            dt = dt.AddMinutes(59);
            var endDate = dt.AddSeconds(59);

            var adjustedDate = endDate.GetPrevious(DayOfWeek.Sunday);

            if (adjustedDate.CompareTo(projectStartDate) < 0) {
                adjustedDate = projectStartDate.Date;
            }

            return adjustedDate;

        }

        /// <summary>
        /// Covers the 28 days up to now, by day and by status with closed items included, counted
        /// or summed by the room's count flag; program and team follow the same rules as the
        /// cycle-time parameters in Show. RetrieveInlineFilterDefaults returns this same dictionary
        /// for Kanban rooms.
        /// </summary>
        private Dictionary<string, string> GetCumulativeFlowChartParamters(TeamRoomSummaryViewModel viewModel) {
            var start = _time.LocalNow;
            var adjustedStart = start.AddDays(-28).Date;
            var parameters = new Dictionary<string, string> {
                {"startDate", adjustedStart.ToIsoDateString()},
                {"groupBy", "Status"},
                {"interval", "day"},
                {"period","1"},
                {"aggregationType",viewModel.ShowReportByWorkItemCount ? "count": "estimate"},
                {"scope",viewModel.ScopeOid},
                {"showClosed","true"},
                {"teamroom", viewModel.OidToken}
            };
            if (!viewModel.ProgramOid.Equals("NULL"))
                parameters.Add("program", viewModel.ProgramOid);
            if (viewModel.FilterByTeam)
                parameters.Add("team", viewModel.TeamOid);
            return parameters;
        }

        /// <summary>
        /// Does nothing for an empty list. A stored current iteration that is open and already
        /// selected is left alone, an open but unselected one is reselected, and when the stored
        /// one is missing or closed the first open iteration becomes current.
        /// </summary>
        private void SelectADefaultCurrentIteration(IList<Iteration> openIterations) {
            if (!openIterations.Any()) return;
            var currentIteration = GetCurrentIteration(openIterations);
            if (currentIteration == null) {
                SelectACurrentIteration(openIterations.First());
                return;
            }
            if (currentIteration.IsSelected) return;
            SelectACurrentIteration(currentIteration);
        }

        /// <summary>
        /// Matches the service's current iteration token against the open iterations, which the
        /// caller guarantees are non-empty; SingleOrDefault throws if two iterations share the
        /// token and yields null when none match.
        /// </summary>
        private Iteration GetCurrentIteration(IEnumerable<Iteration> openIterations)
        {
            var currentIterationToken = GetCurrentIterationToken();
            return openIterations.DefaultIfEmpty(null)
                .SingleOrDefault(i => i.OidToken == currentIterationToken);
        }

        /// <summary>
        /// Runs the Velocity report query for this room and schedule, with team null when the room
        /// does not filter by team, and unboxes the first AverageAll value, which must be stored as
        /// a double for the cast to succeed.
        /// </summary>
        private double GetAverageVelocity(TeamRoomViewModel viewModel) {
            var velocityQuery = _queries.Find("Velocity");
            var averageQuery = velocityQuery.Execute(new Dictionary<string, string> {
                {"teamroom", viewModel.teamRoomSummary.OidToken},
                {"schedule", viewModel.teamRoomSummary.ScheduleOid},
                {"team", viewModel.teamRoomSummary.FilterByTeam ? viewModel.teamRoomSummary.TeamOid : null}
            });
            return (double)averageQuery["AverageAll"][0];
        }

        public ActionResult Lobby() {
             return View("lobby");
        }

        /// <summary>
        /// Stores the iteration on the service first, then marks the in-memory iteration selected;
        /// a null iteration is ignored.
        /// </summary>
        private void SelectACurrentIteration(Iteration iteration) {
            if (iteration == null) {
                return;
            }
            _teamRoomService.SetCurrentIteration(iteration.OidToken);
            iteration.Select();
        }
        /// <summary>
        /// Null when the service has no current iteration.
        /// </summary>
        private string GetCurrentIterationToken()
        {
            var oid = _teamRoomService.CurrentIteration;
            return oid == null ? null : oid.Token;
        }

        /// <summary>
        /// Both commit-stream flags here also require the CommitStream feature to be visible,
        /// whereas Show sets its flags without that check.
        /// </summary>
        [EstablishRoomContext("TeamRoom", "id")]
        public ActionResult Edit(string id)
        {
            var model = CreateTeamRoomSummaryViewModelFromContext();
            ViewData["teamRoomSummary"] = model;
            ViewData["currentCustomerName"] = _teamRoomService.GetCustomerNameFromOid(model.DefaultCustomerOid);
            ViewData["commitStreamAvailable"] = IsCommitStreamEnabled() && _commitStreamConfigStorage.GetGlobalConfig().available;
            var platformCommitStreamConfigViewModel = new PlatformCommitStreamInstanceViewModel(_platformCommitStreamConfigStorage.GetGlobalConfig());
            ViewData["commitStreamNewAvailable"] = IsCommitStreamEnabled() && platformCommitStreamConfigViewModel.Enabled;
            return View("Edit");
        }

        private bool IsCommitStreamEnabled()
        {
            return VisibilityExtensions.IsFeatureVisible("CommitStream");
        }

        /// <summary>
        /// Switches the asset context to the primary scope before rendering, whereas
        /// ConfigureMembers switches it to the room.
        /// </summary>
        [EstablishRoomContext("TeamRoom", "id")]
        public ActionResult ManageMembers() {
            _contextManager.AssetContext = _contextManager.PrimaryScopeContext;
            return PartialView("manage-members");
        }

        /// <summary>
        /// Uses the room set by the action's EstablishRoomContext filter; ConfirmDelete calls the
        /// overload with its own oid token instead.
        /// </summary>
        private TeamRoomSummaryViewModel CreateTeamRoomSummaryViewModelFromContext() {
            return CreateTeamRoomSummaryViewModelFromContext(_contextManager.RoomContext.Token);
        }

        private TeamRoomSummaryViewModel CreateTeamRoomSummaryViewModelFromContext(string oidToken) {
            return oidToken.ToOid().EndowWith<IBuildAViewModel<TeamRoomSummaryViewModel>>().Build();
        }

        /// <summary>
        /// The room token from context overrides any OidToken in the posted DTO, so the save
        /// targets the room in context; Create saves its DTO as posted.
        /// </summary>
        [HttpPost]
        [EstablishRoomContext("TeamRoom","id")]
        public ActionResult Update(TeamRoomDTO room) {
            room.OidToken = _contextManager.RoomContext.Token;
            room.Save();
            return new EmptyResult();
        }

        public ActionResult New() {
            // A null primary scope context leaves ScopeOid null on the blank summary.
            var scopeContextToken = _contextManager.PrimaryScopeContext.IsNull ? null : _contextManager.PrimaryScopeContextToken;
            ViewData["teamRoomSummary"] = new TeamRoomSummaryViewModel { ScopeOid = scopeContextToken };
            CreateTeamFilterList();
            ViewData["valueStreams"] = _teamRoomService.LoadValueStreams();
            return PartialView("New");
        }

        /// <summary>
        /// Builds the team choices as dynamic objects with Value set to the team's oid token and
        /// Name mapped from the Name attribute, ordered by name; both New and Dropdowns store them
        /// in ViewData.
        /// </summary>
        private void CreateTeamFilterList() {
            var teams = _mapping.ValidValuesFor<dynamic>("TeamRoom.Team", null, oidToken =>
                {
                    dynamic team = new ExpandoObject();
                    team.Value = oidToken.Token;
                    return team;
                })
                .Map<string>("Name", (item, name) => { item.Name = name; }).OrderBy("Name").Retrieve();
            ViewData["teams"] = teams;
        }

        [HttpGet]
        public ActionResult Hover(string oid)
        {
            // Deleted rooms still resolve here, so a hover on a reference to a deleted room still
            // renders.
            ViewData["assetHover"] = _database.FindByIdIncludingDeleted<TeamRoomHoverViewModel>(oid);
            return PartialView();
        }

        /// <summary>
        /// Saves the posted DTO as given; no room context is established for this action.
        /// </summary>
        [HttpPost]
        public void Create(TeamRoomDTO room) {
            room.Save();
        }

        /// <summary>
        /// The mascot goes to the room in context, not to an argument.
        /// </summary>
        [HttpPost]
        [EstablishRoomContext("TeamRoom","id")]
        public ActionResult AssignMascot(string imageOidToken) {
            _teamRoomService.AssignMascot(_contextManager.RoomContext, imageOidToken);
            return new EmptyResult();
        }

        [HttpGet]
        [EstablishRoomContext("TeamRoom", "id")]
        public JsonResult Stream(string id, StreamRequest<Conversation> request) {
            // Restricts the stream request to the room in context whatever the request carried,
            // then wraps each conversation in a view model.
            request.InTeamRoom(_contextManager.RoomContext.Token);
            var results = _streamService.Stream(request).Select(con => new ConversationViewModel(con, _expressionViewModelFactory));
            return Json(results, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Loads the option lists for the room settings form. Programs load only when the
        /// ScopeLabel asset type is visible and schedules only when the schedule filter feature is
        /// visible; a missing showClosed excludes closed ones.
        /// </summary>
        public ActionResult Dropdowns(string project, string program, string schedule, string team, string defaultScope, bool? showClosed, bool? filterByTeam, bool? isKanban) {
            var includeClosed = showClosed.HasValue && showClosed.Value;
            if (VisibilityExtensions.IsAssetTypeVisible("ScopeLabel")) {
                ViewData["programs"] = _teamRoomService.LoadPrograms(project, includeClosed);
                ViewData["currentProgram"] = program ?? _projectFilterService.ProgramFilter;
            }
            if (VisibilityExtensions.IsFeatureVisible("ContextTreeScheduleFilter")) {
                var schedules = _teamRoomService.LoadSchedules(project, includeClosed);
                ViewData["schedules"] = schedules;
                ViewData["currentSchedule"] = schedule ?? _projectFilterService.ScheduleFilter;
            }
            // For Kanban, scopes load with the null schedule token, after the schedule list and
            // currentSchedule above already used the passed schedule.
            if (isKanban == true) schedule = Oid.Null.Token;
            var scopes = _teamRoomService.LoadScopes(project, schedule, program);
            ViewData["currentDefaultScope"] = defaultScope;

            // A non-empty, non-null default scope is loaded to report whether it is closed, and a
            // closed one is appended to the scope list so the list contains it.
            if (!string.IsNullOrEmpty(defaultScope) && !defaultScope.ToOid().IsNull) {
                var currentDefaultScope = _teamRoomService.LoadScope(defaultScope);
                ViewData["isDefaultScopeClosed"] = currentDefaultScope.Closed;
                if (currentDefaultScope.Closed) {
                    scopes.Add(currentDefaultScope);
                }
            } else {
                ViewData["isDefaultScopeClosed"] = false;
            }

            ViewData["scopes"] = scopes;
            CreateTeamFilterList();
            ViewData["currentTeam"] = team;
            // The ?? operator binds looser than !=, so this reads filterByTeam ?? (team != "");
            // with no filterByTeam, a null or non-empty team gives true and only an empty string
            // gives false.
            ViewData["filterByTeam"] = filterByTeam ?? team != "";
            return PartialView();
        }

        /// <summary>
        /// Same summary, customer name and value streams as Edit and New, without the commit-stream
        /// flags.
        /// </summary>
        [HttpGet]
        [EstablishRoomContext("TeamRoom", "id")]
        public PartialViewResult ConfigureProperties(string id)
        {
            var model = CreateTeamRoomSummaryViewModelFromContext();
            ViewData["teamRoomSummary"] = model;
            ViewData["currentCustomerName"] = _teamRoomService.GetCustomerNameFromOid(model.DefaultCustomerOid);
            ViewData["valueStreams"] = _teamRoomService.LoadValueStreams();
            return PartialView();
        }

        [HttpGet]
        [EstablishRoomContext("TeamRoom", "id")]
        public PartialViewResult ConfigureMascot(string id)
        {
            var model = CreateTeamRoomSummaryViewModelFromContext();
            ViewData["teamRoomSummary"] = model;
            // The mascot's image URLs are built with the injected URL helper.
            ViewData["teamRoomMascot"] = new MascotViewModel(model.MascotOid, true).WithImageUrlsBuiltBy(_urlHelper);
            return PartialView();
        }

        [HttpGet]
        [EstablishRoomContext("TeamRoom", "id")]
        public PartialViewResult ConfigureMembers(string id)
        {
            _contextManager.AssetContext = _contextManager.RoomContext;
            // Administration needs a primary scope context and the ManageSecurity right on it; a
            // null scope short-circuits the rights check.
            var canAdminister = !_contextManager.PrimaryScopeContext.IsNull && _securityProvider.HasRight("ManageSecurity", _contextManager.PrimaryScopeContext);
            ViewData["canAdminister"] = canAdminister;
            ViewData["teamRoomId"] = id;
            return PartialView();
        }

        [HttpGet]
        [EstablishRoomContext("TeamRoom", "id")]
        public PartialViewResult ConfigurePlugins(string id) {
            var pluginDefinitions = PluginConfigRepository.GetDefinitions();
            // Installed instances are keyed by a TeamRoom: prefix plus the raw id, so id 42 gives
            // TeamRoom:42.
            var pluginInstances = PluginConfigRepository.GetInstances(string.Format("TeamRoom:{0}", id));
            ViewData["plugins"] = pluginDefinitions;
            ViewData["installedPlugins"] = pluginInstances;
            ViewData["teamRoomId"] = id;
            ViewData["isDeliveryInsightsConfigured"] = PluginConfigRepository.IsDeliveryInsightsConfigured();
            ViewData["deliveryInsightsApiUrls"] = PluginConfigRepository.GetDeliveryInsightsApiUrls();
            ViewData["canManageDeliveryInsights"] = PluginConfigRepository.CanManageDeliveryInsights();
            return PartialView();
        }

        [HttpGet]
        [EstablishRoomContext]
        public PartialViewResult ConfigurePanels(string roomcontext) {
            var panelDefinitions = PanelConfigRepository.GetPanelDefinitions();
            var panelInstances = PanelConfigRepository.GetPanelInstancesByRoom(roomcontext);
            ViewData["panelDefinitions"] = panelDefinitions;
            ViewData["installedPanels"] = panelInstances;
            ViewData["roomcontext"] = roomcontext;
            ViewData["isDeliveryInsightsConfigured"] = PluginConfigRepository.IsDeliveryInsightsConfigured();
            ViewData["deliveryInsightsApiUrls"] = PluginConfigRepository.GetDeliveryInsightsApiUrls();
            return PartialView();
        }

        [HttpGet]
        [EstablishRoomContext("TeamRoom", "id")]
        [NoCache]
        public ActionResult SelectedIterationHover(string id) {
            // Redirects to the Iteration controller with the service's current iteration oid as
            // id; SelectedIterationSummary does the same for the Summary action.
            return RedirectToAction("Hover", "Iteration", new { id = _teamRoomService.CurrentIteration });
        }

        [HttpGet]
        [EstablishRoomContext("TeamRoom", "id")]
        [NoCache]
        public ActionResult SelectedIterationSummary(string id) {
            return RedirectToAction("Summary", "Iteration", new { id = _teamRoomService.CurrentIteration });
        }

        /// <summary>
        /// Returns a page of finished work as JSON. Kanban rooms list closed workitems by closed
        /// date; other rooms list workitems in any of the room's iterations that are closed
        /// themselves or sit in a closed iteration, ordered by iteration end date and then change
        /// date. Both orders are newest first.
        /// </summary>
        [HttpGet]
        [EstablishRoomContext("TeamRoom", "id")]
        public ActionResult Done(string id, int pageSize, int offset) {
            IEnumerable<Workitem> items;
            var iterationIds = _teamRoomService.GetAllIterations().Select(a => a.OidToken.ToOid()).ToList();
            
            if (!_teamRoomService.IsKanban && iterationIds == null)
                items = Enumerable.Empty<Workitem>();

            else if (_teamRoomService.IsKanban) {
                items = _mapping.For<ClosedWorkitem>()
                    .Where("Scope", _contextManager.ScopeContext)
                    .If(_teamRoomService.TeamFilterOid != null)
                    .Where("Team", _teamRoomService.TeamFilterOid)
                    .Where("AssetState", AssetState.Closed)
                    .OrderBy(x => x.ClosedDate, Order.Descending)
                    .Paging(offset, pageSize)
                    .Retrieve();
            }
            else {
                items = _mapping.For<Workitem>()
                    .Where("Scope", _contextManager.ScopeContext)
                    .If(_teamRoomService.TeamFilterOid != null)
                    .Where("Team", _teamRoomService.TeamFilterOid)
                    .Where("Timebox", iterationIds)
                    .Where(f => f.Or().Where("AssetState", AssetState.Closed).Or().Where("Timebox.AssetState", AssetState.Closed))
                    .OrderBy("Timebox.EndDate", Order.Descending)
                    .OrderBy(x => x.ChangeDate, Order.Descending)
                    .Paging(offset, pageSize)
                    .Retrieve();
            }
            return Json(items, JsonRequestBehavior.AllowGet);
        }

        [HttpGet]
        [EstablishRoomContext("TeamRoom", "id")]
        public ActionResult Backlog(string id, int pageSize, int offset) {
            // The three show flags come from the service and are echoed in the response next to
            // Data. The base query takes scope, optional team and release, the ShowUnestimatedOnly
            // inline filter, items that are not closed, and paging; the branch below adds either
            // items with no timebox or items in later open iterations.
            var showUnestimated = _teamRoomService.GetShowUnestimatedFilter();
            var showUnplanned = _teamRoomService.GetShowUnplannedFilter();
            var showForecast = _teamRoomService.GetShowForecastFilter();
            var inlineFilter = _teamRoomService.GetFilterApplicator("TeamRoom/Backlog/Filter/ShowUnestimatedOnly");
            var mapping = _mapping.For<Workitem>()
                    .Where("Scope", _contextManager.ScopeContext)
                    .If(_teamRoomService.TeamFilterOid != null).Where("Team", _teamRoomService.TeamFilterOid)
                    .If(_teamRoomService.CurrentRelease != null).Where("Release", _teamRoomService.CurrentRelease)
                    .Apply(inlineFilter)
                    .WhereNotClosed()
                    .Paging(offset, pageSize);

            IList<Workitem> items;
            if (showUnplanned) {
                // Unplanned mode lists items with no timebox, by rank order.
                mapping.WhereNotExists("Timebox")
                    .OrderBy("Order");
            }
            else {
                // Otherwise items must sit in an open iteration other than the first one
                // GetAllIterations returns, ordered by iteration begin date and then rank; with
                // only one open iteration no ids remain.
                var iterationIds = _teamRoomService.GetAllIterations().Where(x => x.IsOpen).Skip(1).Select(a => a.OidToken.ToOid()).ToList();
                mapping.WhereExists("Timebox")
                    .Where("Timebox", iterationIds)
                    .OrderBy("Timebox.BeginDate")
                    .OrderBy("Order");
            }
            items = mapping.Retrieve();

            var result = new { Unestimated = showUnestimated, Unplanned = showUnplanned, ForecastItems = showForecast, Data = items };
            return Json(result, JsonRequestBehavior.AllowGet);
        }

        [HttpGet]
        [EstablishRoomContext("TeamRoom", "id")]
        public ActionResult WorkitemsOnKanbanBoard(string id, int pageSize, int offset) {
            var showUnestimated = _teamRoomService.GetShowUnestimatedFilter();
            var showForecast = _teamRoomService.GetShowForecastFilter();
            // totalForecast covers every item that has a status and is not closed, with no paging
            // or inline filter; Data is a separate paged query of open items with no status that
            // does apply the inline filter.
            var kanbanWorkitems = _mapping.For<Workitem>()
                .Where("Scope", _contextManager.ScopeContext)
                .If(_teamRoomService.TeamFilterOid != null)
                .Where("Team", _teamRoomService.TeamFilterOid)
                .If(_teamRoomService.CurrentRelease != null)
                .Where("Release", _teamRoomService.CurrentRelease)
                .WhereNot("Status", "NULL")
                .WhereNot("EffectiveAssetState", AssetState.Closed)
                .OrderBy("Order")
                .Retrieve().ToList();
            // Three items estimated 2, 3 and 5 give 10 in estimate mode and 3 in count mode.
            var totalForecast = _teamRoomService.ShowReportByWorkItemCount ? kanbanWorkitems.Count() :
                kanbanWorkitems.Sum(wi => wi.EstimateNumericValue);
            var inlineFilter = _teamRoomService.GetFilterApplicator("TeamRoom/Backlog/Filter/ShowUnestimatedOnly");
            var mapping = _mapping.For<Workitem>().Where("Scope", _contextManager.ScopeContext)
                    .If(_teamRoomService.TeamFilterOid != null).Where("Team", _teamRoomService.TeamFilterOid)
                    .If(_teamRoomService.CurrentRelease != null).Where("Release", _teamRoomService.CurrentRelease)
                    .Apply(inlineFilter)
                    .WhereNotClosed()
                    .Where("Status", "NULL")
                    .OrderBy("Order")
                    .Paging(offset, pageSize);
            var items = mapping.Retrieve();

            var result = new {
                totalForecast,
                Unestimated = showUnestimated,
                ForecastItems = showForecast,
                Data = items
            };
            return Json(result, JsonRequestBehavior.AllowGet);
        }

        [HttpGet]
        [EstablishRoomContext("TeamRoom", "id")]
        public ActionResult WorkInProgress(string id) {
            // Active workitems in scope that are not closed, filtered by team when set, with no
            // release filter and no paging.
            var items = _mapping.For<Workitem>()
                .Where("Scope", _contextManager.ScopeContext)
                .Where("EffectiveAssetState", AssetState.Active)
                .If(_teamRoomService.TeamFilterOid != null)
                .Where("Team", _teamRoomService.TeamFilterOid)
                .WhereNotClosed()
                .OrderBy("Order")
                .Retrieve();

            double totalWorkInProgress = 0;
            if (_teamRoomService.ShowReportByWorkItemCount) {
                totalWorkInProgress = items.Count;
            } else {
                // Estimates are strings; ones that do not parse as a double in the current culture
                // are skipped, so the estimates 2, empty and 1.5 total 3.5.
                foreach (var item in items) {
                    double estimate;
                    if (double.TryParse(item.Estimate, out estimate))
                        totalWorkInProgress += estimate;
                }
            }

            return Json(totalWorkInProgress, JsonRequestBehavior.AllowGet);
        }

        [EstablishRoomContext("TeamRoom", "id")]
        public ActionResult AssignToStoryboard(string id, string primaryWorkItemOidToken) {
            // The workitem is fetched by token through _mappingBuilder before the service assigns
            // it; AssignToTimebox does the same and also passes timebox, group and relation.
            var asset = _mappingBuilder.For<Workitem>().Retrieve(primaryWorkItemOidToken);
            _teamRoomService.AssignAsset(asset);
            return new EmptyResult();
        }

        [HttpPost]
        [EstablishRoomContext("TeamRoom", "id")]
        public ActionResult AssignToBacklog(string id, string[] primaryWorkItemOidTokens) {
            // Builds stub workitems holding only the posted tokens, without retrieving them;
            // Select is lazy, so the stubs are created as the service enumerates them.
            var unspecified = primaryWorkItemOidTokens.Select(oid => new Workitem { OidToken = oid });
            _teamRoomService.UnassignAsset(unspecified);
            return new EmptyResult();
        }

        [HttpPost]
        [EstablishRoomContext("TeamRoom", "id")]
        public ActionResult AssignToTimebox(string id, string primaryWorkItemOidToken, string timeboxOid, string groupId, string relation) {
            var asset = _mappingBuilder.For<Workitem>().Retrieve(primaryWorkItemOidToken);
            _teamRoomService.AssignAsset(asset, timeboxOid, groupId, relation);
            return new EmptyResult();
        }

        [EstablishRoomContext("TeamRoom", "id")]
        [HttpPost]
        public ActionResult ActivePanels(string id, string[] activePanels) {
            // Passes the posted panel ids straight to the service for the room in context.
            _teamRoomService.SetActivePanels(activePanels);
            return new EmptyResult();
        }

        public ActionResult ConfirmDelete(string oid)
        {
            // Loads the summary for the oid argument, since this action establishes no room
            // context.
            ViewData["teamRoomSummary"] = CreateTeamRoomSummaryViewModelFromContext(oid);
            return PartialView();
        }

        [HttpPost]
        public ActionResult Delete(string oid)
        {
            // Deletes the room named by oid; no room context is established.
            _teamRoomService.Delete(oid.ToOid());
            return new EmptyResult();
        }

        [HttpGet]
        public ActionResult ConversationsTeamRoomList(bool all = false)
        {
            // all set to true lists every room; by default only the current user's rooms.
            var results = all ? _teamRoomService.GetAllRooms() : _teamRoomService.GetMyRooms();
            return Json(results.Select(x => new ExpressionTeamRoomViewModel(x)), JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Kanban rooms get the cumulative-flow parameters. Other rooms get team and iteration
        /// entries only for filters set on the service, with the token - turned into an empty
        /// string, so a team token of - yields an empty team entry.
        /// </summary>
        [HttpGet]
        [EstablishRoomContext]
        public ActionResult RetrieveInlineFilterDefaults(string roomContext)
        {
            var room = _endowment.Endow(roomContext.ToOid()).With<IBuildAViewModel<TeamRoomViewModel>>().Build();
            IDictionary<string, string> items = new Dictionary<string, string>();
            if (_teamRoomService.IsKanban)
            {
                items = GetCumulativeFlowChartParamters(room.teamRoomSummary);
            }
            else
            {
                if (_teamRoomService.TeamFilterOid != null)
                {
                    var id = _teamRoomService.TeamFilterOid.Token;
                    id = id == "-" ? "" : id;
                    items.Add("team", id);
                }
                if (_teamRoomService.CurrentIteration != null && !_teamRoomService.IsKanban)
                {
                    var id = _teamRoomService.CurrentIteration.Token;
                    id = id == "-" ? "" : id;
                    items.Add("iteration", id);
                }
            }
            return Json(items, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Uses the first available of the team filter token, the scope label context token and the
        /// primary scope token as the id, then redirects to the Scorecard Index action.
        /// </summary>
        [EstablishRoomContext]
        public ActionResult GoToScorecard()
        {
            const string action = "Index";
            const string controller = "Scorecard";
            var id = _teamRoomService.TeamFilterOid != null ? _teamRoomService.TeamFilterOid.Token : null;
            if (id == null)
                id = !_contextManager.ScopeLabelContext.IsNull ? _contextManager.ScopeLabelContext.Token : null;
            if (id == null)
                id = _contextManager.PrimaryScopeContextToken;   
            return RedirectToAction(action, controller, new { id });
        }

    }
}
