/*
 * Keeps a team's own set of story statuses and the StoryBoard settings tied to them in step with
 * each other. Status writes go through the asset saver or operation executor. Most board changes
 * load the team's StoryBoard config, edit thresholds, WIP limits, the cycle range or WIP limit
 * groups, and save it back, usually after ValidateWipLimitGroupings has rebuilt the groups against
 * the team's current statuses. InitializeTeam moves a team onto its own statuses: it copies the
 * shared statuses its open workitems use, then sends one JSON bulk command that points active
 * workitems at the copies. Named status transitions are kept per team in the global config
 * repository, and the valid-values filter for workitem status is narrowed to the team's statuses
 * once the team has a process.
 */
using Newtonsoft.Json;
using System.Linq;
using System;
using System.Collections.Generic;
using System.Net.Http.Headers;
using ElviRa.AssetRepository;
using ElviRa.AssetRepository.Bulk;
using ElviRa.DocumentStorage;
using ElviRa.Meta;
using static ElviRa.Services;
using ElviRa.Web.Api.Bulk.Parsing;
using ElviRa.Web.Config;
using ElviRa.Web.Gadgets;
using ElviRa.Web.Gadgets.Boards;
using ElviRa.Web.Gadgets.StoryBoard;
using ElviRa.Web.Extensions;
using ElviRa.Utility;
using ElviRa.Utility.Extensions;

namespace ElviRa.Web.DomainServices
{
    public class TeamProcessService : ITeamProcessService
    {
        /// <summary>
        /// Change reason recorded on every status copy that CopyStatusesToTeam creates.
        /// </summary>
        public static readonly string CopyStatusChangeReason = "Status copied to Team Process";
        /// <summary>
        /// Change reason recorded on the single save batch that MigrateWorkitemsByStatus executes.
        /// </summary>
        public static readonly string WorkitemTeamStatusMigrationChangeReason = "Statuses changed to Team Process Status values.";

        private readonly IMetaModel _metaModel;
        private readonly IDataRetriever _dataRetriever;
        private readonly IAssetSaver _assetSaver;
        private readonly IServices _services;
        private readonly IBoardConfigService _boardConfigService;
        private readonly IServicesOperationExecutor _servicesOperationExecutor;
        private readonly IGlobalConfigRepository _globalConfigRepository;
        /// <summary>
        /// Built in the constructor from the meta model and data retriever rather than injected;
        /// GetNonTeamStatuses reads from this one and GetTeamStatuses from _teamStoryStatuses.
        /// </summary>
        private readonly IRetrieveTeamStatuses _inheritedTeamStatuses;
        private readonly IRetrieveTeamStatuses _teamStoryStatuses;
        private readonly IAssetRepository _assetRepository;
        private readonly IJsonSerializer _jsonSerializer;
        private readonly IWorkflowService _workflowService;
        /// <summary>
        /// Global config key for each team's map from transition name to status token; the team
        /// token is passed alongside it as the scope.
        /// </summary>
        private readonly string TeamTransitionsConfigKey = "TeamProcessTransitions";

        /// <summary>
        /// Looked up from the meta model on every access rather than cached in a field.
        /// </summary>
        private IAssetType _storyStatusType
        {
            get { return _metaModel.GetAssetType("StoryStatus"); }
        }

        private IAssetType _primaryWorkitemType
        {
            get { return _metaModel.GetAssetType("PrimaryWorkitem"); }
        }

        private IAttributeDefinition _workitemTeam
        {
            get { return _metaModel.GetAttributeDefinition("Workitem.Team"); }
        }

        /// <summary>
        /// Content type attached to the serialized bulk commands in InitializeTeam, so the bulk
        /// processor reads the stream as JSON.
        /// </summary>
        private static readonly MediaTypeHeaderValue ApplicationJson = new MediaTypeHeaderValue("application/json");

        public TeamProcessService(
            IMetaModel metaModel,
            IDataRetriever dataRetriever,
            IAssetSaver assetSaver,
            IServices services,
            IBoardConfigService boardConfigService,
            IServicesOperationExecutor servicesOperationExecutor,
            IGlobalConfigRepository globalConfigRepository,
            IAssetRepository assetRepository,
            IJsonSerializer jsonSerializer,
            IWorkflowService workflowService
        )
        {
            _jsonSerializer = jsonSerializer;
            _assetRepository = assetRepository;
            _metaModel = metaModel;
            _dataRetriever = dataRetriever;
            _assetSaver = assetSaver;
            _services = services;
            _boardConfigService = boardConfigService;
            _servicesOperationExecutor = servicesOperationExecutor;
            _globalConfigRepository = globalConfigRepository;
            _workflowService = workflowService;
            this._teamStoryStatuses = new OverridableTeamStatues(_metaModel, _dataRetriever);
            this._inheritedTeamStatuses = new InheritedTeamStatues(_metaModel, _dataRetriever);
        }

        /// <summary>
        /// Key shared by the board config's WipLimits and CycleRanges dictionaries and by the
        /// PivotName of WIP limit group configs; every board edit here reads and writes under this
        /// one key.
        /// </summary>
        public string StatusRelationship
        {
            get { return "PrimaryWorkitem.Status"; }
        }

        public IEnumerable<Asset> GetTeamStatuses(Oid team)
        {
            return _teamStoryStatuses.Retrieve(team);
        }

        public IEnumerable<Asset> GetNonTeamStatuses(Oid team)
        {
            return _inheritedTeamStatuses.Retrieve(team);
        }

        /// <summary>
        /// Reads the Order rank of the reference status and returns the rank just before or just
        /// after it; UpdateStatus uses the result to place a status next to another one.
        /// </summary>
        public Rank GetReferenceRank(bool isBefore, string referenceStatusOid)
        {
            var refStatusOid = Oid.FromToken(referenceStatusOid, _metaModel);

            var q = new Query2(refStatusOid);

            var orderAttr = refStatusOid.AssetType.GetAttributeDefinition("Order");
            q.Selection.Add(orderAttr);
            Asset refStatusAsset;

            refStatusAsset = _dataRetriever.Retrieve(q).GetOnlyAsset();
            var rank = (Rank)refStatusAsset.GetAttributeValue(orderAttr);
            return isBefore ? rank.Before : rank.After;
        }

        /// <summary>
        /// Returns shared statuses (Team is null) that at least one non-closed primary workitem of
        /// the team uses, sorted by Order ascending. Name and RollupState are selected because
        /// CopyStatusesToTeam groups on them.
        /// </summary>
        public AssetList GetMigrationStatuses(Oid team)
        {
            var statusType = _metaModel.GetAssetType("StoryStatus");

            var q = new Query2(statusType);

            var nameAttr = statusType.GetAttributeDefinition("Name");
            var teamAttr = statusType.GetAttributeDefinition("Team");
            var orderAttr = statusType.GetAttributeDefinition("Order");
            var rollupStateAttr = statusType.GetAttributeDefinition("RollupState");

            q.Selection.Add(nameAttr, rollupStateAttr);
            q.OrderBy = q.OrderBy.MajorSort(orderAttr, Order.Ascending);

            // Filter to containsItem(WIteams,Team=$Team&AssetState!='Closed') here
            q.Filter2.FromToken("PrimaryWorkitems[Team=$Team;AssetState!='Closed']", statusType);
            // Limits the result to statuses owned by no team, so statuses the team already owns
            // are never copied again.
            q.Filter.Include(teamAttr, Oid.Null);
            // Binds the $Team placeholder used in the token filter above to the team being
            // migrated.
            q.FilterContext.Add("$Team", team);

            return _dataRetriever.Retrieve(q).Assets;
        }

        /// <summary>
        /// Copies statuses to the team and returns a map from each original oid to its copy.
        /// Statuses that share both Name and RollupState get one copy: for two shared "Done"
        /// statuses with the same rollup state, the first is copied and the second maps to that
        /// same new oid, so the map has two keys and one distinct value. OrderBy is stable, so
        /// within a rollup state the input order (Order, from GetMigrationStatuses) decides which
        /// one is copied.
        /// </summary>
        public Dictionary<Oid, Oid> CopyStatusesToTeam(AssetList statuses, Oid team)
        {
            var copier = new TeamStoryStatusCopier(team);

            var statusList = statuses.OrderBy(status => status.GetAttributeValue("RollupState")).ToList();

            var assetNameAndStateToNewOidMapping = new Dictionary<Tuple<string, string>, Oid>(); // To keep track of new Oids we have created so far and not copy the same thing multiple times
            var assetOidToMigratedAssetOidMapping = new Dictionary<Oid, Oid>(); // Keep track of all Old Oids to the new copied oids

            foreach (Asset status in statusList)
            {
                // Requires Name and RollupState to be selected on every input asset, as
                // GetMigrationStatuses does.
                var statusName = status.GetAttributeValue("Name").ToString();
                var statusRollupState = status.GetAttributeValue("RollupState").ToString();
                var nameAndRollup = Tuple.Create(statusName, statusRollupState);

                // A repeat of an already copied name and rollup state reuses that copy instead of
                // creating another.
                if (assetNameAndStateToNewOidMapping.ContainsKey(nameAndRollup))
                {
                    assetOidToMigratedAssetOidMapping.Add(status.Oid, assetNameAndStateToNewOidMapping[nameAndRollup]);
                } 
                else
                {
                    var copyAsset = (Oid)copier.CopyAsset(status.Oid, _services, _metaModel, CopyStatusChangeReason);
                    assetNameAndStateToNewOidMapping.Add(nameAndRollup, copyAsset);
                    assetOidToMigratedAssetOidMapping.Add(status.Oid, copyAsset);
                }
                
            }
            
            return assetOidToMigratedAssetOidMapping;
        }

        /// <summary>
        /// Runs the migration in order: find shared statuses in use, copy them to the team, then
        /// repoint workitems through one bulk command. It returns the number of assets the bulk
        /// command reports as modified, not the number of statuses copied.
        /// </summary>
        public int InitializeTeam(Oid team)
        {
            var statuses = GetMigrationStatuses(team);
            var copiedLookup = CopyStatusesToTeam(statuses, team);

            var bulkCommands = new List<BulkCommand>();
            foreach (KeyValuePair<Oid, Oid> oldAndCopiedOids in copiedLookup)
            {
                var originalOid = oldAndCopiedOids.Key;
                var copiedOid = oldAndCopiedOids.Value;
                // Matches only active workitems of this team, in active scopes, that still carry
                // the original status; the AssetState values are sent as their integer values in
                // string form.
                var where = new Where {Team = team.Token, Status = originalOid.Token, AssetState = ((int)AssetState.Active).ToString(), ScopeAssetState = ((int)AssetState.Active).ToString()};
                var update = new Update {Status = copiedOid.Token};

                var bulkCommand = new BulkCommand { From = "PrimaryWorkitem", Where = where, Update = update};
                bulkCommands.Add(bulkCommand);
            }
            // Field names come from the JsonProperty attributes on the private payload classes
            // below, such as "from" and "Scope.AssetState", together with the serializer style.
            string bulkContent = _jsonSerializer.Serialize(bulkCommands, JsonSerializerStyle.FullCaseWebApiStyle);

            var bulkYaml = CreateYamlStreamFromContent.CreateStream(bulkContent, ApplicationJson, null);
            // The command runs in the team's context; the result is cast to the summary type to
            // read its modified-asset list.
            var itemsModified = (ProcessBulkCommandResultSummary)_assetRepository.ProcessBulkCommand(bulkYaml, team.Token);

            // The team's status set has changed, so the WIP limit groups are rebuilt and saved,
            // keyed by the momentless team token.
            ValidateWipLimitGroupings(team.Momentless.Token);

            return itemsModified.AssetsModified.Count;
        }

        /// <summary>
        /// Moves every active workitem of the team, in an active scope, from oldStatus to newStatus
        /// and returns how many were found. Each StandardAsset is built from the oid alone, so only
        /// Status is written.
        /// </summary>
        public int MigrateWorkitemsByStatus(Oid team, Oid oldStatus, Oid newStatus)
        {
            var primaryWorkitem = _metaModel.GetAssetType("PrimaryWorkitem");
            var query = new Query2(primaryWorkitem);
            
            var statusAttribute = primaryWorkitem.GetAttributeDefinition("Status");
            query.Selection.Add(statusAttribute);

            var teamAttribute = primaryWorkitem.GetAttributeDefinition("Team");
            var assetStateAttribute = primaryWorkitem.GetAttributeDefinition("AssetState");
            var scopeAssetStateAttribute = primaryWorkitem.GetAttributeDefinition("Scope.AssetState");

            query.Filter.Include(teamAttribute, team);
            query.Filter.Include(statusAttribute, oldStatus);
            query.Filter.Include(assetStateAttribute, AssetState.Active);
            query.Filter.Include(scopeAssetStateAttribute, AssetState.Active);
            var workitems = _dataRetriever.Retrieve(query).Assets;

            // All updates go into one batch with the migration change reason and are written by
            // the single Execute call after the loop.
            var batch = _assetSaver.SaveBatch(SaveReason.SaveAsset, WorkitemTeamStatusMigrationChangeReason);

            foreach (var workitem in workitems)
            {
                var assetToBeUpdated = new StandardAsset(workitem.Oid);
                IBatchUpdate batchSave = batch.SaveAsset(assetToBeUpdated);
                batchSave.SetValue(statusAttribute, newStatus);
            }

            batch.Execute();

            // Counts the retrieved workitems, not the saves confirmed by the batch.
            return workitems.Count();
        }

        /// <summary>
        /// A null or null-valued oid returns false without a query; otherwise the stored HasProcess
        /// flag is converted through DB.Bit, and a team that is not found also gives false.
        /// </summary>
        public bool HasProcess(Oid team)
        {
            if (team == null || team.IsNull)
            {
                return false;
            }

            var query = new Query2(team);
            query.Select("HasProcess");
            var teamAsset = _dataRetriever.Retrieve(query).Assets.SingleOrDefault();

            if (teamAsset != null)
            {
                return new DB.Bit(teamAsset.GetAttributeValue("HasProcess")).ToBoolean();
            }

            return false;
        }

        /// <summary>
        /// Creates a StoryStatus when statusOidToken is null and otherwise updates that status.
        /// Team is always written, and other fields only when their arguments are not null.
        /// Category must parse as an AssetState value, or ArgumentOutOfRangeException is thrown. A
        /// reference status token sets Order next to that status. The board settings are then
        /// updated under the saved status's momentless token.
        /// </summary>
        public Oid UpdateStatus(string teamOidToken, string statusOidToken = null, string name = null, string category = null, string description = null,
            bool isBefore = false, string referenceStatusOidToken = null, string threshold = null, string wiplimit = null)
        {
            var statusAssetCreate = statusOidToken == null;

            // Reason we are creating a new statusType each time is to not break other Teams when updating or creating.
            var status = statusAssetCreate ? new StandardAsset(_metaModel.GetAssetType("StoryStatus"))
                                           : new StandardAsset(Oid.FromToken(statusOidToken, _metaModel));
            status.SetAttributeValue("Team", teamOidToken);
            
            if (name != null)
            {
                status.SetAttributeValue("Name", name);
            }

            if (description != null)
            {
                status.SetAttributeValue("Description", description);
            }

            if (category != null)
            {
                AssetState state;

                // Enum.TryParse is case-sensitive here and also accepts numeric strings.
                if (!Enum.TryParse(category, out state))
                {
                    throw new ArgumentOutOfRangeException();
                }

                status.SetAttributeValue("RollupState", state);
            }

            var orderChange = referenceStatusOidToken != null;
            if (orderChange)
            {
                status.SetAttributeValue("Order", GetReferenceRank(isBefore, referenceStatusOidToken));
            }

            // The returned oid may carry a moment, so it is made momentless before being used as a
            // board config key.
            var newStatusOid = _assetSaver.Save(status);

            // A rank is passed only when the order changed, so the cycle range is rechecked only
            // after a move.
            UpdateBoardConfigForStatus(teamOidToken, newStatusOid.Momentless.Token, threshold, wiplimit, orderChange ? (Rank)status.GetAttributeValue("Order") : null);
            
            return newStatusOid;
        }

        /// <summary>
        /// Applies threshold and WIP limit text to the team's StoryBoard config: an integer string
        /// sets the value, null or empty removes the entry, and other text leaves it unchanged. For
        /// example, "5" stores 5, "" removes it, and "abc" does nothing. After an optional cycle
        /// range check, the groups are validated and the config is saved.
        /// </summary>
        public void UpdateBoardConfigForStatus(string teamOidToken, string statusOidToken, string threshold, string wiplimit, Rank newRank)
        {
            var boardConfig = _boardConfigService.GetConfigFor<StoryBoardConfig>(teamOidToken, BoardType.StoryBoard.ToString());

            int thresholdInt;
            if (Int32.TryParse(threshold, out thresholdInt))
            {
                boardConfig.Thresholds[statusOidToken] = thresholdInt;
            }

            if (String.IsNullOrEmpty(threshold) && boardConfig.Thresholds.ContainsKey(statusOidToken))
            {
                boardConfig.Thresholds.Remove(statusOidToken);
            }

            // Creates the inner per-status dictionary before it is indexed below, since a new
            // config may not have one.
            if (!boardConfig.WipLimits.ContainsKey(StatusRelationship))
            {
                boardConfig.WipLimits[StatusRelationship] = new Dictionary<string, int>();
            }

            int wiplimitInt;
            if (Int32.TryParse(wiplimit, out wiplimitInt))
            {
                boardConfig.WipLimits[StatusRelationship][statusOidToken] = wiplimitInt;
            }

            if (String.IsNullOrEmpty(wiplimit) && boardConfig.WipLimits[StatusRelationship].ContainsKey(statusOidToken))
            {
                boardConfig.WipLimits[StatusRelationship].Remove(statusOidToken);
            }

            if (newRank != null)
            {
                UpdateCycleRangeForStatus(statusOidToken, newRank, boardConfig);
            }

            _boardConfigService.SaveConfig(teamOidToken, BoardType.StoryBoard.ToString(), ValidateWipLimitGroupings(teamOidToken, boardConfig));
        }

        /// <summary>
        /// Keeps the cycle range ordered when its Start or End status is moved; other statuses, a
        /// null rank or a config with no range for this key leave it untouched. The moved status's
        /// new rank is compared with the stored Order of the opposite bound. With Start=A and
        /// End=C, moving A past C swaps them to Start=C and End=A. The config is changed in place
        /// and not saved here.
        /// </summary>
        public void UpdateCycleRangeForStatus(string statusOidToken, Rank newRank, StoryBoardConfig storyBoardConfig)
        {
            if (newRank == null)
            {
                return;
            }

            if (storyBoardConfig.CycleRanges.Count <= 0)
            {
                return;
            }
            if (!storyBoardConfig.CycleRanges.ContainsKey(StatusRelationship))
            {
                return;
            }

            if (statusOidToken != storyBoardConfig.CycleRanges[StatusRelationship].Start && statusOidToken != storyBoardConfig.CycleRanges[StatusRelationship].End)
            {
                return;
            }

            // True when the moved status is the range's Start; the opposite bound is then End.
            bool upperBound = statusOidToken == storyBoardConfig.CycleRanges[StatusRelationship].Start;

            var oppositeBoundOidToken = upperBound ? storyBoardConfig.CycleRanges[StatusRelationship].End : storyBoardConfig.CycleRanges[StatusRelationship].Start;

            var refStatusOid = Oid.FromToken(oppositeBoundOidToken, _metaModel);

            var q = new Query2(refStatusOid);

            var orderAttr = refStatusOid.AssetType.GetAttributeDefinition("Order");
            q.Selection.Add(orderAttr);
            var refStatusAsset = _dataRetriever.Retrieve(q).GetOnlyAsset();
            var originalRankedStatusAssetOfErrorBoundConfig = (Rank)refStatusAsset.GetAttributeValue(orderAttr);

            if (upperBound && newRank > originalRankedStatusAssetOfErrorBoundConfig)
            {
                storyBoardConfig.CycleRanges[StatusRelationship].Start = oppositeBoundOidToken;
                storyBoardConfig.CycleRanges[StatusRelationship].End = statusOidToken;
            }
            else if (!upperBound && newRank < originalRankedStatusAssetOfErrorBoundConfig)
            {
                storyBoardConfig.CycleRanges[StatusRelationship].Start = statusOidToken;
                storyBoardConfig.CycleRanges[StatusRelationship].End = oppositeBoundOidToken;
            }
        }

        /// <summary>
        /// Inactivates the status through the operation executor, rebuilds the WIP groups from the
        /// team's statuses as they stand afterwards, removes the status from the team's workflow,
        /// and drops every stored transition that pointed at it.
        /// </summary>
        public void DeleteStatus(string teamOidToken, string statusOid)
        {
            var removedStatusOid = Oid.FromToken(statusOid, _metaModel);
            _servicesOperationExecutor.Execute(_metaModel.GetOperation("StoryStatus.Inactivate"), removedStatusOid);
            ValidateWipLimitGroupings(teamOidToken);
            var teamOid = Oid.FromToken(teamOidToken, _metaModel);
            _workflowService.RemoveStatusFromWorkflow(teamOid, removedStatusOid);

            // Compares the stored values with the token string exactly as passed in, so a
            // transition stored under a differently formed token for the same status would remain.
            var transitions = GetStatusTransitions(teamOid).Where(kvp => kvp.Value != statusOid).ToDictionary(kvp => kvp.Key, kvp => kvp.Value);

            _globalConfigRepository.StoreGlobal(TeamTransitionsConfigKey, teamOidToken, transitions);
        }

        /// <summary>
        /// Moves either the Start or the End of the team's cycle range one status left or right.
        /// When moving Start, an unset End defaults to the last status, and when moving End, an
        /// unset Start defaults to the first. The new range is saved only if Start does not come
        /// after End. With no team statuses, First and Last throw when the other bound is unset.
        /// </summary>
        public void UpdateCycle(string teamOidToken, bool start, bool moveLeft)
        {
            var teamOid = Oid.FromToken(teamOidToken, _metaModel);
            var statuses = GetTeamStatuses(teamOid).ToArray();
            var storyBoardConfig = _boardConfigService.GetConfigFor<StoryBoardConfig>(teamOidToken, BoardType.StoryBoard.ToString());
            // A missing range yields a fresh CycleRange that is stored only if the new range
            // passes IsCycleValid.
            var currentCycle = storyBoardConfig.CycleRanges.GetValueOrDefault(StatusRelationship, new CycleRange());

            var newCycleRange = new CycleRange
            {
                Start = start ? CalculateNewCycleStartStatus(currentCycle.Start, statuses, moveLeft) : currentCycle.Start ?? statuses.First().Oid.Momentless.Token,
                End = start ? currentCycle.End ?? statuses.Last().Oid.Momentless.Token : CalculateNewCycleEndStatus(currentCycle.End, statuses, moveLeft),
                Threshold = currentCycle.Threshold
            };

            if (IsCycleValid(statuses, newCycleRange))
            {
                storyBoardConfig.CycleRanges[StatusRelationship] = newCycleRange;
                _boardConfigService.SaveConfig(teamOidToken, BoardType.StoryBoard.ToString(), storyBoardConfig);
            }
        }

        /// <summary>
        /// Returns the status token one step from oldStart, clamped to the list's ends. With four
        /// statuses and oldStart at index 1, moving left gives index 0, and moving left again stays
        /// at 0 because direction is reset to 0. A null or unknown oldStart is treated as index 0,
        /// so moving right gives index 1.
        /// </summary>
        public string CalculateNewCycleStartStatus(string oldStart, IEnumerable<Asset> statuses, bool moveLeft)
        {
            var statusArray = statuses.ToArray();
            var direction = moveLeft ? -1 : 1;
            var currentIndex = statusArray.IndexOf(item => item.Oid.Momentless.Token == oldStart);

            if (currentIndex < 0) { currentIndex = 0; }
            if (currentIndex + direction < 0) { direction = 0; }
            if (currentIndex + direction > statusArray.Length - 1) { direction = 0; }

            // When oldStart is null, currentIndex is already 0, so both branches pick the same
            // index.
            return statusArray[oldStart != null ? currentIndex + direction : 0 + direction].Oid.Momentless.Token;
        }

        /// <summary>
        /// Mirrors the start calculation from the other end: a null or unknown oldEnd is treated as
        /// the last index. With four statuses, moving left from an unset End gives index 2, and
        /// moving right stays at 3.
        /// </summary>
        public string CalculateNewCycleEndStatus(string oldEnd, IEnumerable<Asset> statuses, bool moveLeft)
        {
            var statusArray = statuses.ToArray();
            var direction = moveLeft ? -1 : 1;
            var currentIndex = statusArray.IndexOf(item => item.Oid.Momentless.Token == oldEnd);

            if (currentIndex < 0) {
                currentIndex = statusArray.Length - 1;
            }

            if (currentIndex + direction < 0) { direction = 0;  }
            if (currentIndex + direction > statusArray.Length - 1) { direction = 0; }

            return statusArray[oldEnd != null ? currentIndex + direction : statusArray.Length - 1 + direction].Oid.Momentless.Token;
        }

        /// <summary>
        /// Compares positions only; equal positions, a one-status cycle, count as valid.
        /// </summary>
        public bool IsCycleValid(IEnumerable<Asset> statuses, CycleRange newCycleRange)
        {
            var startIndex = statuses.IndexOf(item => item.Oid.Momentless.Token == newCycleRange.Start);
            var endIndex = statuses.IndexOf(item => item.Oid.Momentless.Token == newCycleRange.End);
            return startIndex <= endIndex;
        }

        /// <summary>
        /// Sets the cycle threshold and saves. If no range exists yet, one is created that holds
        /// only the threshold.
        /// </summary>
        public void UpdateCycleThreshold(string teamOidToken, int threshold)
        {
            var storyBoardConfig = _boardConfigService.GetConfigFor<StoryBoardConfig>(teamOidToken, BoardType.StoryBoard.ToString());
            var currentCycle = storyBoardConfig.CycleRanges.GetValueOrDefault(StatusRelationship, new CycleRange());
            currentCycle.Threshold = threshold;
            storyBoardConfig.CycleRanges[StatusRelationship] = currentCycle;
            _boardConfigService.SaveConfig(teamOidToken, BoardType.StoryBoard.ToString(), storyBoardConfig);
        }

        /// <summary>
        /// Toggles a status between groups. If it is already in the target group, it is split out
        /// into a group of its own; otherwise it is moved into the target group. The edited config
        /// replaces the one for this pivot, then it is validated and saved. First throws if the
        /// status is in no group.
        /// </summary>
        public void UpdateWipLimitGroup(string teamOidToken, string status, int targetGroupIndex)
        {
            var storyBoardConfig = _boardConfigService.GetConfigFor<StoryBoardConfig>(teamOidToken, BoardType.StoryBoard.ToString());
            var wipGroupConfig = storyBoardConfig.WipLimitGroupConfigs.FirstOrDefault(config => config.PivotName == StatusRelationship) ?? new UIWipGrouping();
            var currentGroup = wipGroupConfig.Groupings.First(group => group.Oids.Contains(status));
            var targetGroup = wipGroupConfig.Groupings[targetGroupIndex];

            if (currentGroup == targetGroup)
            {
                RemoveStatusFromWipGroup(status, wipGroupConfig.Groupings, targetGroupIndex);
            } 
            else
            {
                AddStatusToWipGroup(status, wipGroupConfig.Groupings, targetGroupIndex);
            }

            // Drops the existing entry for this pivot and re-adds the edited one, so exactly one
            // config for it remains, at the end of the list.
            storyBoardConfig.WipLimitGroupConfigs = (storyBoardConfig.WipLimitGroupConfigs.Where(config => config.PivotName != StatusRelationship)).ToList();

            storyBoardConfig.WipLimitGroupConfigs.Add(wipGroupConfig);

            _boardConfigService.SaveConfig(teamOidToken, BoardType.StoryBoard.ToString(), ValidateWipLimitGroupings(teamOidToken, storyBoardConfig));

        }

        /// <summary>
        /// Moves a status into the group at targetGroupIndex. When moving right, it is put at the
        /// front of the target, and when moving left it is appended, so it stays next to its old
        /// neighbours. From [A],[B,C], moving A to index 1 gives [A,B,C], and the emptied group at
        /// index 0 is removed.
        /// </summary>
        public static void AddStatusToWipGroup(string status, List<WipLimitGrouping> currentGroupList, int targetGroupIndex)
        {
            var currentGroup = currentGroupList.First(group => group.Oids.Contains(status));
            var currentStatusIndex = currentGroupList.IndexOf(currentGroup);
            var targetGroup = currentGroupList[targetGroupIndex];

            var insertBefore = currentStatusIndex < targetGroupIndex;

            targetGroup.Oids = insertBefore ? new List<string> { status }.Concat(targetGroup.Oids) : targetGroup.Oids.Append(status);
            currentGroupList[targetGroupIndex] = targetGroup;

            // The source group is a different object from the target, so its count still includes
            // the moving status. A count of 1 means the group is now empty; a count of 2 leaves
            // one status, which gets a fresh single-status group; larger groups are just filtered.
            switch (currentGroup.Oids.Count())
            {
                case 1:
                    // The removal happens after the target was written back, so targetGroupIndex
                    // was still valid when it was used.
                    currentGroupList.RemoveAt(currentStatusIndex);
                    break;
                case 2:
                    currentGroup.Oids = currentGroup.Oids.Where(oidToken => oidToken != status);
                    currentGroupList[currentStatusIndex] = WipLimitGrouping.EmptyWipLimitGroup(currentGroup.Oids.First());
                    break;
                default:
                    currentGroup.Oids = currentGroup.Oids.Where(oidToken => oidToken != status);
                    currentGroupList[currentStatusIndex] = currentGroup;
                    break;
            }
        }

        /// <summary>
        /// Splits a status out of its group into a new single-status group. If it was first, the
        /// new group goes before the old one; otherwise it goes right after. For example, [A,B,C]
        /// at index 0 minus C becomes [A,B],[C].
        /// </summary>
        public static void RemoveStatusFromWipGroup(string status, List<WipLimitGrouping> currentGroupList, int targetGroupIndex)
        {
            var currentGroup = currentGroupList[targetGroupIndex];
            var wasFirst = currentGroup.Oids.First() == status;
            currentGroup.Oids = currentGroup.Oids.Where(oidToken => oidToken != status);
            var newGroup = WipLimitGrouping.EmptyWipLimitGroup(status);

            currentGroupList[targetGroupIndex] = currentGroup;
            currentGroupList.Insert(targetGroupIndex + (!wasFirst ? 1 : 0), newGroup);
        }

        /// <summary>
        /// Changes only the name and/or limit that are given for the group at the index; the index
        /// must be within range of the groupings.
        /// </summary>
        public void UpdateWipLimitGroupData(string teamOidToken, int targetWipLimitGroupIndex, string name = null, int? limit = null)
        {
            var storyBoardConfig = _boardConfigService.GetConfigFor<StoryBoardConfig>(teamOidToken, BoardType.StoryBoard.ToString());
            var wipGroupConfig = storyBoardConfig.WipLimitGroupConfigs.FirstOrDefault(config => config.PivotName == StatusRelationship) ?? new UIWipGrouping();

            var newWipGroupData = wipGroupConfig.Groupings[targetWipLimitGroupIndex];
            if(name != null)
            {
                newWipGroupData.Name = name;
            }
            if(limit != null)
            {
                newWipGroupData.Limit = limit.Value;
            }

            wipGroupConfig.Groupings[targetWipLimitGroupIndex] = newWipGroupData;

            storyBoardConfig.WipLimitGroupConfigs = (storyBoardConfig.WipLimitGroupConfigs.Where(config => config.PivotName != StatusRelationship)).ToList();

            storyBoardConfig.WipLimitGroupConfigs.Add(wipGroupConfig);

            _boardConfigService.SaveConfig(teamOidToken, BoardType.StoryBoard.ToString(), ValidateWipLimitGroupings(teamOidToken, storyBoardConfig));
        }

        /// <summary>
        /// Removes the group at the index; the validation before saving rebuilds the groups against
        /// the team's current statuses. First throws if there is no group config for this pivot.
        /// </summary>
        public void DeleteWipLimitGroup(string teamOidToken, int targetWipLimitGroupIndex)
        {
            var storyBoardConfig = _boardConfigService.GetConfigFor<StoryBoardConfig>(teamOidToken, BoardType.StoryBoard.ToString());
            var wipGroupConfig = storyBoardConfig.WipLimitGroupConfigs.First(config => config.PivotName == StatusRelationship);
            wipGroupConfig.Groupings.RemoveAt(targetWipLimitGroupIndex);
            _boardConfigService.SaveConfig(teamOidToken, BoardType.StoryBoard.ToString(), ValidateWipLimitGroupings(teamOidToken, storyBoardConfig));
        }

        /// <summary>
        /// Loads the team's StoryBoard config, rebuilds its WIP groups against the team's statuses,
        /// and saves it.
        /// </summary>
        public void ValidateWipLimitGroupings(string teamOidToken)
        {
            _boardConfigService.SaveConfig(teamOidToken, BoardType.StoryBoard.ToString(), ValidateWipLimitGroupings(teamOidToken, _boardConfigService.GetConfigFor<StoryBoardConfig>(teamOidToken, BoardType.StoryBoard.ToString())));
        }

        public StoryBoardConfig ValidateWipLimitGroupings(string teamOidToken, StoryBoardConfig storyBoardConfig)
        {
            return ValidateWipLimitGroupings(storyBoardConfig, GetTeamStatuses(Oid.FromToken(teamOidToken, _metaModel)));
        }

        /// <summary>
        /// Ensures there is a group config for this pivot, seeded with one empty group per status,
        /// then lets WipLimitGroupingList.PrepareGroups reconcile the groups with the statuses'
        /// momentless tokens in team order. The passed config is changed in place and returned.
        /// </summary>
        public StoryBoardConfig ValidateWipLimitGroupings(StoryBoardConfig storyBoardConfig, IEnumerable<Asset> statuses)
        {
            if (!storyBoardConfig.WipLimitGroupConfigs.Exists(config => config.PivotName == StatusRelationship))
            {
                storyBoardConfig.WipLimitGroupConfigs.Add(new UIWipGrouping
                {
                    PivotName = StatusRelationship,
                    Groupings = statuses.Select(status => WipLimitGrouping.EmptyWipLimitGroup(status.Oid.Momentless.Token)).ToList()
                });
            }

            var wipGroupConfig = storyBoardConfig.WipLimitGroupConfigs.First(item => item.PivotName == StatusRelationship);
            wipGroupConfig.Groupings = new WipLimitGroupingList(wipGroupConfig.Groupings).PrepareGroups(statuses.Select(asset => asset.Oid.Momentless.Token).ToList());
            return storyBoardConfig;
        }

        /// <summary>
        /// True only when the groups, flattened in order, list exactly the team's status tokens in
        /// the same order; no configs, or no groupings, give false.
        /// </summary>
        public bool IsConfigValid(StoryBoardConfig storyBoardConfig, IEnumerable<Asset> statuses)
        {
            if (storyBoardConfig.WipLimitGroupConfigs.IsEmpty())
            {
                return false;
            }
            var statusGroupings = storyBoardConfig.WipLimitGroupConfigs.First(item => item.PivotName == StatusRelationship).Groupings;
            if (statusGroupings.IsEmpty())
            {
                return false;
            }
            var allAssetsOidTokens = statuses.Select(val => val.Oid.Momentless.Token);
            var oidTokensInWipLimitGroups = statusGroupings.SelectMany(grouping => grouping.Oids);
            return allAssetsOidTokens.SequenceEqual(oidTokensInWipLimitGroups);
        }

        /// <summary>
        /// Inserts or replaces the status for a transition name. Each name maps to one status,
        /// while several names may map to the same status. An absent stored map starts empty.
        /// </summary>
        public void StoreStatusTransition(string teamOidToken, string statusOidToken, string transition)
        {
            var transitions = _globalConfigRepository.RetrieveGlobal<IDictionary<string, string>>(TeamTransitionsConfigKey, teamOidToken) ?? new Dictionary<string, string>();
            if (!transitions.ContainsKey(transition))
            {
                transitions.Add(transition, statusOidToken);
            }
            else
            {
                transitions[transition] = statusOidToken;
            }
            _globalConfigRepository.StoreGlobal(TeamTransitionsConfigKey, teamOidToken, transitions);
        }

        public IDictionary<string, string> GetStatusTransitions(Oid team)
        {
            return _globalConfigRepository.RetrieveGlobal<IDictionary<string, string>>(TeamTransitionsConfigKey, team.Token) ?? new Dictionary<string, string>();
        }

        /// <summary>
        /// True only for relation attributes on PrimaryWorkitem (or a type for which Is holds) that
        /// point to StoryStatus.
        /// </summary>
        bool ITeamProcessService.IsAttributeUnderTeamProcess(IAttributeDefinition attribdef)
        {
            return attribdef.AttributeType == ElviRa.AttributeType.Relation &&
                (attribdef.AssetType.Is(_primaryWorkitemType) && attribdef.RelatedAssetType.Is(_storyStatusType));
        }

        /// <summary>
        /// Reads the team from the pending asset's pending values. When that team has a process,
        /// valid statuses are limited to active ones whose Team is that team; otherwise the default
        /// filter from ValidValuesHelper applies.
        /// </summary>
        string ITeamProcessService.GetValidValuesFilter2(Asset pendingAsset, IAttributeDefinition attribdef, Func<IAttributeDefinition, Asset, object> pendingValueLookup)
        {
            var teamObj = pendingValueLookup(_workitemTeam, pendingAsset);

            if (teamObj != null && HasProcess(Helper.ToOid(teamObj)))
            {
                return "AssetState='Active';Team;Team='" + teamObj + "'";
            }

            return ValidValuesHelper.GetValidValuesFilter2(pendingAsset, attribdef);
        }

        /// <summary>
        /// Payload for one bulk command sent by InitializeTeam, with one command per original
        /// status.
        /// </summary>
        private class BulkCommand
        {
            [JsonProperty(PropertyName = "from")]
            public string From { get; set; }

            [JsonProperty(PropertyName = "where")]
            public Where Where { get; set; }

            [JsonProperty(PropertyName = "update")]
            public Update Update { get; set; }
        }

        private class Where
        {
            public string Team { get; set; }

            public string Status { get; set; }

            public string AssetState { get; set; }

            /// <summary>
            /// Sets a dotted attribute path as the JSON field name, which a C# property name cannot
            /// hold.
            /// </summary>
            [JsonProperty(PropertyName = "Scope.AssetState")]
            public string ScopeAssetState { get; set; }
        }

        private class Update
        {
            public string Status { get; set; }
        }
    }
}
