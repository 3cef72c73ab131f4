/*
 * Serves the team pages: moving selected workitems onto a team, and the team process pages for
 * statuses, cycle range, WIP limit groups, status transitions, initialization and workitem
 * migration. Reads of assets go through the mapping query builder or the data retriever, and
 * writes go through the asset saver or ITeamProcessService. Each JSON action that changes the
 * process calls the service first and then returns GetUpdateData, a full snapshot of the team's
 * process. The same snapshot is embedded in the Process page as processData, so the client can
 * replace its state from any response. GetUpdateData also repairs and saves an invalid story board
 * config before formatting it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using ElviRa.Meta;
using ElviRa.Retrieval;
using static ElviRa.Services;
using ElviRa.Utility;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Config;
using ElviRa.Web.DomainServices;
using ElviRa.Web.EventTracing;
using ElviRa.Web.Extensions;
using ElviRa.Web.Framework;
using ElviRa.Web.Gadgets;
using ElviRa.Web.Gadgets.Boards;
using ElviRa.Web.Gadgets.StoryBoard;
using ElviRa.Web.Helpers;
using ElviRa.Web.Models;
using ElviRa.Web.Models.Team;
using ElviRa.Web.Persistence;
using ElviRa.Web.Util;

namespace ElviRa.Web.Controllers
{
    public class TeamController : AssetController<TeamModelBuilder>
    {
        /// <summary>
        /// Read by MoveWorkitemToTeamDialog and MoveToMe for the asset and asset-list context named
        /// in their Establish attributes.
        /// </summary>
        private readonly Config.IContextManager _ctx;
        private readonly IAssetSaver _assetSaver;
        private readonly IMappingBuilder _query;
        private readonly ILocalizer _loc;
        private readonly SchedulingEventSource _log;
        private readonly IUrlHelper _urlHelper;
        private readonly IMetaModel _metaModel;
        private readonly ITeamProcessService _teamProcessService;
        private readonly IHelpPathService _helpPathService;
        private readonly Models.IUrlResolver _urlResolver;
        private readonly IBoardConfigService _boardConfigService;
        private readonly IDataRetriever _dataRetriever;

        /// <summary>
        /// Only oids of these asset types are reassigned by MoveToMe; oids of any other type in the
        /// selection are dropped by the query filter rather than rejected.
        /// </summary>
        private static readonly string[] TypesToMove = { "Story", "Defect", "TestSet", "Epic" };

        /// <summary>
        /// The recovery service, model builder and database go to the base class, which exposes the
        /// builder as _modelBuilder; every other dependency is kept in a readonly field.
        /// </summary>
        public TeamController(IAssetRecoveryService assetRecoveryService,
            TeamModelBuilder modelBuilder, Persistence.IDatabase database
            , Config.IContextManager ctx, IAssetSaver assetSaver, IMappingBuilder query, ILocalizer loc, SchedulingEventSource schedulingEvents, IUrlHelper urlHelper, IMetaModel metaModel, ITeamProcessService teamProcessService, IHelpPathService helpPathService, Models.IUrlResolver urlResolver, IBoardConfigService boardConfigService, IDataRetriever dataRetriever)
            : base(assetRecoveryService, modelBuilder, database)
        {
            _ctx = ctx;
            _assetSaver = assetSaver;
            _query = query;
            _loc = loc;
            _log = schedulingEvents;
            _urlHelper = urlHelper;
            _metaModel = metaModel;
            _teamProcessService = teamProcessService;
            _helpPathService = helpPathService;
            _urlResolver = urlResolver;
            _boardConfigService = boardConfigService;
            _dataRetriever = dataRetriever;
        }

        public ViewResult Page()
        {
            return View();
        }

        [EstablishAssetListContext("assetListContext")]
        public ActionResult MoveWorkitemToTeamDialog()
        {
            // The model builder gets only the token of the selected asset list; the dialog view is
            // picked by name.
            var viewModel = _modelBuilder.MoveWorkitemToTeam(_ctx.AssetListContext.Token);

            return View("moveToMeWithAssetLookup", viewModel);
        }

        [HttpPost]
        [EstablishAssetListContext("AssetListContext")]
        [EstablishAssetContext("TargetAssetContext")]
        public ActionResult MoveToMe(string targetAssetContext)
        {
            // The target team comes from the asset context, and the selection comes from the
            // asset-list context.
            Oid oidOfTarget = _ctx.AssetContext;
            var oidList = _ctx.AssetListContext;

            // One batch holds every change, under a single localized change comment, so nothing is
            // persisted until Execute runs.
            IBatchSave batch = _assetSaver.SaveBatch(SaveReason.SaveAsset, _loc.Resolve("ChangeComment'CopyTo'Team"));
            // Filled while the batch is built, so it lists the queued assets before they are
            // saved; it is read only after Execute returns.
            IList<Oid> savedAssets = new List<Oid>();

            // Keeps oids that are in the selection, of a type in TypesToMove and not read-only;
            // each surviving row gets the target team and is queued into the batch.
            _query.For<WorkitemMoveToTeam>()
                .Where(s => s.Oid, oidList)
                .Where(s => s.AssetType, TypesToMove)
                .Where(s => s.IsReadOnly, false)
                .Retrieve()
                .Do(dto =>
                {
                    dto.Team = oidOfTarget;
                    savedAssets.Add(dto.Oid);
                })
                .BatchSave(batch);

            // Must follow BatchSave; if Execute throws, the logging loop below is never reached.
            batch.Execute();

            // One TeamAssigned event per moved asset, carrying its asset type token; moving three
            // Stories and one Defect logs four events.
            foreach (Oid o in savedAssets)
            {
                _log.TeamAssigned("MultiSelectAssign", o.AssetType.Token);
            }
            // The client receives no body; success is signalled only by the status code.
            return new EmptyResult();
        }

        #region ProcessManagement
        /// <summary>
        /// Authorization runs first (Order 0), then the ManageTeams privilege check (Order 1);
        /// every process action below uses the same pair.
        /// </summary>
        [EstablishAssetContext("oidToken")]
        [HttpGet]
        [RequiredAuthorization(AuthorizationType.MustBeAuthorized, Order = 0),
        RequiresPrivilege("ManageTeams", Order = 1)]
        public ActionResult Process(string oidToken)
        {
            var oid = Oid.FromToken(oidToken, _metaModel);

            // The summary is built from the raw token, while the status lookups below use the
            // parsed oid.
            ViewData["assetSummary"] = _modelBuilder.Summary(oidToken);

            CreateCommonViewData(oidToken, Url.Action("process", new { oidToken = oidToken }));

            // Field names are the keys the client script uses; some differ from the actions they
            // reach, e.g. migrateStatus posts to MigrateWorkitems and transition to
            // StatusTransition.
            ViewData["URLs"] = new[]
            {
                new { field = "updateStatus", route = _urlHelper.Action("UpdateStatus", "Team") },
                new { field = "deleteStatus", route = _urlHelper.Action("DeleteStatus", "Team") },
                new { field = "updateCycle", route = _urlHelper.Action("UpdateCycle", "Team") },
                new { field = "updateCycleThreshold", route = _urlHelper.Action("UpdateCycleThreshold", "Team") },
                new { field = "updateWipLimitGroup", route = _urlHelper.Action("UpdateWipLimitGroup", "Team") },
                new { field = "updateWipLimitGroupData", route = _urlHelper.Action("UpdateWipLimitGroupData", "Team") },
                new { field = "deleteWipLimitGroup", route = _urlHelper.Action("DeleteWipLimitGroup", "Team") },
                new { field = "migrateStatus", route = _urlHelper.Action("MigrateWorkitems", "Team") },
                new { field = "transition", route = _urlHelper.Action("StatusTransition", "Team") },
                new { field = "helpLink", route = _helpPathService.HelpUrl("menu=TeamProcessManagement") },
                new { field = "v1.rest", route = _urlResolver.V1Rest() }
            };

            // The indentation mirrors how the quick action settings nest. Each key maps to its
            // resolved text, and ToDictionary would throw if a key were listed twice.
            var localizationvalues = new List<string>{
                "ConfigLabel'QuickActions.Enabled",
                "ConfigLabel'QuickActions.QuickClose",
                  "ConfigLabel'QuickActions.QuickClose.Story",
                      "ConfigLabel'QuickActions.QuickClose.Story.StoryStatus",
                      "ConfigLabel'QuickActions.QuickClose.Story.TaskStatus",
                      "ConfigLabel'QuickActions.QuickClose.Story.TestStatus",
                  "ConfigLabel'QuickActions.QuickClose.Defect",
                      "ConfigLabel'QuickActions.QuickClose.Defect.DefectStatus",
                      "ConfigLabel'QuickActions.QuickClose.Defect.DefectResolution",
                      "ConfigLabel'QuickActions.QuickClose.Defect.TaskStatus",
                      "ConfigLabel'QuickActions.QuickClose.Defect.TestStatus",
                  "ConfigLabel'QuickActions.QuickClose.Task",
                      "ConfigLabel'QuickActions.QuickClose.Task.TaskStatus",
                  "ConfigLabel'QuickActions.QuickClose.Test",
                      "ConfigLabel'QuickActions.QuickClose.Test.TestStatus",
                "ConfigLabel'QuickActions.QuickSignup",
                  "ConfigLabel'QuickActions.QuickSignup.Story",
                      "ConfigLabel'QuickActions.QuickSignup.Story.StoryStatus",
                  "ConfigLabel'QuickActions.QuickSignup.Defect",
                      "ConfigLabel'QuickActions.QuickSignup.Defect.DefectStatus",
                  "ConfigLabel'QuickActions.QuickSignup.Task",
                      "ConfigLabel'QuickActions.QuickSignup.Task.TaskStatus",
                  "ConfigLabel'QuickActions.QuickSignup.Test",
                      "ConfigLabel'QuickActions.QuickSignup.Test.TestStatus",
                "ConfigLabel'QuickActions.StatusChangeTransition",
                  "ConfigLabel'QuickActions.StatusChangeTransition.TaskOrTest",
                      "ConfigLabel'QuickActions.StatusChangeTransition.TaskOrTest.StoryStatus",
                      "ConfigLabel'QuickActions.StatusChangeTransition.TaskOrTest.DefectStatus",
                      "ConfigLabel'QuickActions.StatusChangeTransition.TaskOrTest.TestSetStatus",
                "RollupState'Future",
                "RollupState'Active",
                "RollupState'Closed",
                "Menu'Admin'Configuration'QuickActions",
                "TeamProcess'Statuses'Configure'StoryBoard",
                "TeamProcess'Statuses'Configure'Title",
                "TeamProcess'Statuses'Configure'Explanation",
                "TeamProcess'Statuses'Row'ReportingCategory",
                "TeamProcess'Statuses'Row'Status",
                "TeamProcess'Statuses'Row'CycleTime",
                "TeamProcess'Statuses'Row'WipLimitGroups",
                "TeamProcess'CycleTime'Row'Label",
                "TeamProcess'Statuses'CommunityPage",
                "AttributeDefinition'Name",
                "AttributeDefinition'Description",
                "Button'Save",
                "Button'MoveDelete",
                "Button'Cancel",
                "Button'Delete",
                "Status",
                "Backlog",
                "Storyboard'Customize'Threshold",
                "Storyboard'Customize'WipLimit"
            }
            .ToDictionary(key => key, key => _loc.Resolve(key));

            // The view receives the resolved strings bundled under the name teamProcess.
            ViewData["Localizations"] = new LocalizationModel() { name = "teamProcess", localizations = localizationvalues };

            IEnumerable<Asset> statuses = _teamProcessService.GetTeamStatuses(oid);

            // Same object shape that GetLatestData and the POST actions return, so the first
            // render and later refreshes match.
            ViewData["processData"] = GetUpdateData(oid);

            // Initialization is offered only when the team has no statuses of its own.
            ViewData["CanInitialize"] = statuses.Count() <= 0;
            ViewData["InitializeUrl"] = _urlHelper.Action("Initialize", "Team");
            // Carries oidToken as a route value so the client can refetch this team's snapshot
            // without knowing the route format.
            ViewData["GetLatestData"] = _urlHelper.Action("GetLatestData", "Team", new { oidToken });

            return ViewWithAppropriateLayout("process");
        }
        #endregion

        #region Workflow
        [EstablishAssetContext("oidToken")]
        [HttpGet]
        [RequiredAuthorization(AuthorizationType.MustBeAuthorized, Order = 0),
        RequiresPrivilege("ManageTeams", Order = 1)]
        public ActionResult Workflow(string oidToken)
        {
            ViewData["assetSummary"] = _modelBuilder.Summary(oidToken);

            CreateCommonViewData(oidToken, Url.Action("workflow", new { oidToken = oidToken }));

            var oid = Oid.FromToken(oidToken, _metaModel);
            
            // Statuses are wrapped with empty threshold and WIP limit dictionaries, so this page
            // shows statuses without any board settings.
            ViewData["Statuses"] = _teamProcessService.GetTeamStatuses(oid).Select(status => new StoryStatusViewModel(status, new Dictionary<string, int>(), new Dictionary<string, int>()));

            // A role qualifies only if it has every bit of the EditStories mask. With a required
            // mask of 0b0100, a role mask of 0b0110 ANDs to 0b0100 and is kept, while 0b0010 ANDs
            // to 0 and is dropped. Values are momentless tokens.
            var requiredMask = _metaModel.Rights("EditStories").Mask;
            ViewData["Roles"] = _query.For<Models.Role>().Retrieve().Where(role => (role.RightsMask & requiredMask) == requiredMask).Select(role => new { value = role.Oid.Momentless.Token, text = _loc.Resolve(role.Name) });
            // Both endpoints belong to the Workflow controller, not this one.
            ViewData["URLs"] = new Dictionary<string, string>
            {
                { "getTeamWorkflow", _urlHelper.Action("GetTeamWorkflow", "Workflow") },
                { "saveWorkflow", _urlHelper.Action("Save", "Workflow") },
            };
            // Momentless token, matching the role values above.
            ViewData["Team"] = oid.Momentless.Token;

            return ViewWithAppropriateLayout("workflow");
        }
        #endregion

        [HttpGet]
        [RequiredAuthorization(AuthorizationType.MustBeAuthorized, Order = 0),
        RequiresPrivilege("ManageTeams", Order = 1)]
        public ActionResult GetLatestData(string oidToken)
        {
            // No asset context attribute here; the token is parsed inside GetUpdateData.
            return new JsonNetResult(GetUpdateData(oidToken));
        }

        [HttpPost]
        [RequiredAuthorization(AuthorizationType.MustBeAuthorized, Order = 0),
        RequiresPrivilege("ManageTeams", Order = 1)]
        public ActionResult UpdateStatus(string team, string statusOid = null, string name = null, string category = null, string description = null, bool isBefore = false, string referenceStatusOid = null, string threshold = null, string wiplimit = null)
        {
            // Optional fields stay null when the client omits them, and threshold and wiplimit
            // arrive as strings for the service to interpret. The refreshed snapshot is returned,
            // as in every mutating action below.
            _teamProcessService.UpdateStatus(team, statusOid, name, category, description, isBefore, referenceStatusOid, threshold, wiplimit);
            return new JsonNetResult(GetUpdateData(team));
        }

        [HttpPost]
        [RequiredAuthorization(AuthorizationType.MustBeAuthorized, Order = 0),
        RequiresPrivilege("ManageTeams", Order = 1)]
        public ActionResult DeleteStatus(string team, string statusOid)
        {
            // Removes the status and then returns the rebuilt snapshot.
            _teamProcessService.DeleteStatus(team, statusOid);
            return new JsonNetResult(GetUpdateData(team));
        }

        [HttpPost]
        [RequiredAuthorization(AuthorizationType.MustBeAuthorized, Order = 0),
        RequiresPrivilege("ManageTeams", Order = 1)]
        public ActionResult UpdateCycle(string team, bool start, bool moveLeft)
        {
            // start chooses which end of the cycle range moves and moveLeft its direction; the
            // service applies the shift.
            _teamProcessService.UpdateCycle(team, start, moveLeft);
            return new JsonNetResult(GetUpdateData(team));
        }

        [HttpPost]
        [RequiredAuthorization(AuthorizationType.MustBeAuthorized, Order = 0),
        RequiresPrivilege("ManageTeams", Order = 1)]
        public ActionResult UpdateCycleThreshold(string team, int threshold)
        {
            // Calls the Oid overload directly, which yields the same snapshot as passing the
            // string.
            _teamProcessService.UpdateCycleThreshold(team, threshold);
            return new JsonNetResult(GetUpdateData(Oid.FromToken(team, _metaModel)));
        }

        [HttpPost]
        [RequiredAuthorization(AuthorizationType.MustBeAuthorized, Order = 0),
        RequiresPrivilege("ManageTeams", Order = 1)]
        public ActionResult UpdateWipLimitGroup(string team, string status, int targetWipLimitGroupIndex)
        {
            // Moves the status into the WIP limit group at the given index.
            _teamProcessService.UpdateWipLimitGroup(team, status, targetWipLimitGroupIndex);
            return new JsonNetResult(GetUpdateData(team));
        }

        [HttpPost]
        [RequiredAuthorization(AuthorizationType.MustBeAuthorized, Order = 0),
        RequiresPrivilege("ManageTeams", Order = 1)]
        public ActionResult UpdateWipLimitGroupData(string team, int targetWipLimitGroupIndex, string name = null, int? limit = null)
        {
            // A null name or limit means the client left that field out; the service decides what
            // happens to it.
            _teamProcessService.UpdateWipLimitGroupData(team, targetWipLimitGroupIndex, name, limit);
            return new JsonNetResult(GetUpdateData(team));
        }

        [HttpPost]
        [RequiredAuthorization(AuthorizationType.MustBeAuthorized, Order = 0),
        RequiresPrivilege("ManageTeams", Order = 1)]
        public ActionResult DeleteWipLimitGroup(string team, int targetWipLimitGroupIndex)
        {
            // Groups are addressed by index, so an index read from an older snapshot can point at
            // a different group after a deletion.
            _teamProcessService.DeleteWipLimitGroup(team, targetWipLimitGroupIndex);
            return new JsonNetResult(GetUpdateData(team));
        }

        [HttpGet]
        [RequiredAuthorization(AuthorizationType.MustBeAuthorized, Order = 0),
        RequiresPrivilege("ManageTeams", Order = 1)]
        public ActionResult Initialize(string oidToken)
        {
            // Unlike Workflow, the raw token is stored here, not the momentless form.
            ViewData["Team"] = oidToken;
            // Keeps only migration statuses whose Team is null or the text NULL. Each becomes
            // "Name - localized rollup state", so a status named Done with RollupState Closed
            // becomes "Done - " plus the text for RollupState'Closed. Distinct collapses identical
            // lines.
            ViewData["Statuses"] = _teamProcessService.GetMigrationStatuses(Oid.FromToken(oidToken, _metaModel)).Where(item => item.GetAttributeValue("Team") == null || item.GetAttributeValue("Team").ToString() == "NULL").Select(item =>item.GetAttributeValue("Name").ToString() + " - " + _loc.Resolve("RollupState'" + item.GetAttributeValue("RollupState").ToString())).Distinct().ToList();
            // The dialog's go button calls PerformInitialization for this same team.
            ViewData["Go"] = _urlHelper.Action("PerformInitialization", "Team", new { oidToken });
            ViewData["GetLatestData"] = _urlHelper.Action("GetLatestData", "Team", new { oidToken });
            ViewData["helpLink"] = _helpPathService.HelpUrl("menu=TeamProcessManagement");

            return View("initializeProcess");
        }

        [HttpGet]
        [RequiredAuthorization(AuthorizationType.MustBeAuthorized, Order = 0),
        RequiresPrivilege("ManageTeams", Order = 1)]
        public ActionResult PerformInitialization(string oidToken)
        {
            // The token is parsed once and reused for both initialization and the snapshot.
            Oid oid = Oid.FromToken(oidToken, _metaModel);
            _teamProcessService.InitializeTeam(oid);

            return new JsonNetResult(GetUpdateData(oid));
        }

        [HttpPost]
        [RequiredAuthorization(AuthorizationType.MustBeAuthorized, Order = 0),
        RequiresPrivilege("ManageTeams", Order = 1)]
        public ActionResult StatusTransition(string team, string status, string transition)
        {
            // The service receives the raw strings; the parsed oid is used only to build the
            // snapshot.
            var teamOid = Oid.FromToken(team, _metaModel);
            _teamProcessService.StoreStatusTransition(team, status, transition);

            return new JsonNetResult(GetUpdateData(teamOid));
        }

        [HttpPost]
        [RequiredAuthorization(AuthorizationType.MustBeAuthorized, Order = 0),
        RequiresPrivilege("ManageTeams", Order = 1)]
        public ActionResult MigrateWorkitems(string team, string oldStatusOid, string newStatusOid)
        {
            // All three tokens are parsed before the service call, so the migration receives oids
            // rather than strings.
            var teamOid = Oid.FromToken(team, _metaModel);
            var oldStatus = Oid.FromToken(oldStatusOid, _metaModel);
            var newStatus = Oid.FromToken(newStatusOid, _metaModel);

            _teamProcessService.MigrateWorkitemsByStatus(teamOid, oldStatus, newStatus);
            
            return new JsonNetResult(GetUpdateData(teamOid));
        }

        [HttpGet]
        public ActionResult GetCycleEndpoints()
        {
            // Collects every team whose HasProcess attribute is true.
            var teamAssetType = _metaModel.GetAssetType("Team");

            var query = new Query2(teamAssetType);
            query.Filter.Include(teamAssetType.GetAttributeDefinition("HasProcess"), true);

            var teamOids = _dataRetriever.Retrieve(query).Assets.Select(asset=>asset.Oid);
            // Loads each team's story board config and keeps only teams with a cycle range stored
            // under StatusRelationship. The dictionary is flattened to a list of pairs, and
            // duplicate team oids would make ToDictionary throw.
            var teamRangesDict = teamOids.ToDictionary(teamOid=>teamOid,
                teamOid=> _boardConfigService.GetConfigFor<StoryBoardConfig>(teamOid.Momentless.Token, BoardType.StoryBoard.ToString()))
                .Where(kvp=>kvp.Value.CycleRanges != null && kvp.Value.CycleRanges.ContainsKey(_teamProcessService.StatusRelationship)).ToList();

            // Produces data as a list of {Key: team token, Value: {CycleStart: {Key, Value},
            // CycleEnd: {Key, Value}}}, taking start and end from the range for
            // StatusRelationship.
            return new JsonNetResult(
                new
                {
                    data = teamRangesDict.Select( kvp=> new
                    {
                        Key = kvp.Key.Momentless.Token,
                        Value = new
                        {
                            CycleStart = new { Key = "CycleStart", Value = kvp.Value.CycleRanges[_teamProcessService.StatusRelationship].Start },
                            CycleEnd = new { Key = "CycleEnd", Value = kvp.Value.CycleRanges[_teamProcessService.StatusRelationship].End }
                        }
                    })
                }
                );
        }

        /// <summary>
        /// Convenience overload for actions that receive the team as a token.
        /// </summary>
        private object GetUpdateData(string teamOidToken)
        {
            return GetUpdateData(Oid.FromToken(teamOidToken, _metaModel));
        }

        /// <summary>
        /// Even a read such as GetLatestData can write here: an invalid config is corrected by
        /// ValidateWipLimitGroupings and saved. This happens before formatting, so the helpers
        /// below always see the corrected config.
        /// </summary>
        private object GetUpdateData(Oid team)
        {
            var statuses = _teamProcessService.GetTeamStatuses(team);

            var nonTeamStatuses = _teamProcessService.GetNonTeamStatuses(team);

            var boardConfig = _boardConfigService.GetConfigFor<StoryBoardConfig>(team.Momentless.Token, BoardType.StoryBoard.ToString());
            if(! _teamProcessService.IsConfigValid(boardConfig, statuses))
            {
                boardConfig = _teamProcessService.ValidateWipLimitGroupings(boardConfig, statuses);
                _boardConfigService.SaveConfig(team.Momentless.Token, BoardType.StoryBoard.ToString(), boardConfig);
            }

            var statusTransitionsDictionary = _teamProcessService.GetStatusTransitions(team);
            // True when the team has no statuses yet but migration statuses exist.
            var inEditMode = (statuses.IsEmpty() && _teamProcessService.GetMigrationStatuses(team).HasItems());

            // The anonymous object is either serialized by JsonNetResult or stored in ViewData.
            // Its Select-based members are enumerated only when it is serialized.
            return new
            {
                Team = team.Momentless.Token,
                ReportingCategories = new List<string> { AssetState.Future.ToString(), AssetState.Active.ToString(), AssetState.Closed.ToString() },
                StoryStatuses = FormatStoryStatuses(_teamProcessService.StatusRelationship, statuses, boardConfig),
                NonStoryStatuses = FormatNonPrimaryWorkitemStatus(nonTeamStatuses),
                InEditMode = inEditMode,
                CycleTime = FormatCycleTimeData(_teamProcessService.StatusRelationship, statuses, boardConfig),
                WipLimitGroups = FormatWipLimitGroupsData(_teamProcessService.StatusRelationship, statuses, boardConfig),
                StatusTransitions = statusTransitionsDictionary,
            };
        }

        private static IEnumerable<object> FormatStoryStatuses(string statusRelationship, IEnumerable<Asset> assets, StoryBoardConfig storyBoardConfig)
        {
            // Falls back to an empty dictionary when no WIP limits are stored for the
            // relationship; thresholds are passed through whole.
            var wiplimits = storyBoardConfig.WipLimits.GetValueOrDefault(statusRelationship, new Dictionary<string, int>());

            return assets.Select(asset => new StoryStatusViewModel(asset, storyBoardConfig.Thresholds, wiplimits));
        }

        private static IEnumerable<object> FormatNonPrimaryWorkitemStatus(IEnumerable<Asset> assets)
        {
            // Statuses not owned by the team get the plain StatusViewModel, with no board
            // settings.
            return assets.Select(asset => new StatusViewModel(asset));
        }

        private static object FormatCycleTimeData(string statusRelationship, IEnumerable<Asset> statuses, StoryBoardConfig boardConfig)
        {
            // When no cycle range is stored for the relationship, CycleViewModel receives the
            // default from GetValueOrDefault.
            return new CycleViewModel(boardConfig.CycleRanges.GetValueOrDefault(statusRelationship), statuses);
        }

        private static object FormatWipLimitGroupsData(string statusRelationship, IEnumerable<Asset> statuses, StoryBoardConfig boardConfig)
        {
            // Uses the group config whose PivotName matches the relationship, or an empty list
            // when none matches.
            var groupings = boardConfig.WipLimitGroupConfigs.FirstOrDefault(grouping => grouping.PivotName == statusRelationship)?.Groupings ?? new List<WipLimitGrouping>();
            // Built once as a list so every group view model shares the same status tokens.
            var statusOidTokens = statuses.Select(status => status.Oid.Momentless.Token).ToList();

            // Each group view model also receives the full list of groupings, not only its own
            // group.
            return groupings.Select(grouping => new WipLimitGroupViewModel(grouping, groupings, statusOidTokens));
        }
    }
}
