/*
 * Serves the release-scheduling screens: it reads bucket, summary and orphan data through database
 * lookups, shapes it into view models and progress bars, and moves work items between scopes,
 * teams and goals. Summaries are built per bucket by GetSummaryBits, which attaches estimate and
 * swag bars, and SetRelativeProgressBarSizes then rescales a whole set of those bars against one
 * shared maximum. Every move follows the same path: look up the anchor item, query its not-closed
 * related work items, assign new values in memory, queue them in a save batch, execute it, then
 * log one tracing event. Team, goal and epic visibility is read once at construction and reused by
 * later calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Meta;
using static ElviRa.Services;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Config;
using ElviRa.Web.EventTracing;
using ElviRa.Web.Helpers;
using ElviRa.Web.Models;
using ElviRa.Web.Models.ReleasePlanning;
using ElviRa.Web.Models.ReleaseScheduling;
using ElviRa.Web.Persistence;
using ElviRa.Web.Util;
using ElviRa.Web.Visibility;
using IRetrieveData = ElviRa.IRetrieveData;
using IUrlHelper = ElviRa.Web.Helpers.IUrlHelper;

namespace ElviRa.Web.DomainServices.ReleaseScheduling {
    public class ReleaseSchedulingService : IReleaseSchedulingService {
        /// <summary>
        /// Realm under which per-member settings are stored and the label passed with every tracing
        /// event.
        /// </summary>
        private const string ConfigTypeRealm = "ReleaseScheduling";
        private readonly IDatabase _database;
        private readonly IContextManager _contextManager;
        private readonly DocumentStorage.IConfigRepository _configRepository;
        private readonly ILocalizer _localizer;
        private readonly IUrlHelper _urlHelper;
        private readonly IServices _services;
        private readonly IMetaModel _meta;
        private readonly IUserSettingsService _userSettingsService;
        private readonly IAssetSaver _assetSaver;
        private readonly SchedulingEventSource _log;

        public ReleaseSchedulingService(
            IDatabase database, IContextManager contextManager, DocumentStorage.IConfigRepository configRepository, ILocalizer localizer, 
            IUrlHelper urlHelper, IServices svc, IMetaModel meta, 
            IUserSettingsService userSettingsService, SchedulingEventSource schedulingEvents, IAssetSaver assetSaver, IVisibilityManager visibilityManager
            ) {
            _database = database;
            _contextManager = contextManager;
            _configRepository = configRepository;
            _localizer = localizer;
            _database = database;
            _urlHelper = urlHelper;
            _services = svc;
            _meta = meta;
            _userSettingsService = userSettingsService;
            _assetSaver = assetSaver;
            // Visibility of the Team, Goal and Epic asset types is checked only here, so the three
            // flags stay fixed for the lifetime of this instance.
            AreTeamsEnabled = visibilityManager.IsVisible(_meta.GetAssetType("Team"));

            AreGoalsEnabled = visibilityManager.IsVisible(_meta.GetAssetType("Goal"));
            AreEpicsEnabled = visibilityManager.IsVisible(_meta.GetAssetType("Epic"));
            _log = schedulingEvents;
        }

        public bool IsFirstView
        {
            // Per-member flag keyed by the current member's key; a member who never stored a value
            // reads true, so a visit counts as the first view until the setter writes false.
            get { return _configRepository.RetrievePersonal<bool?>((int)_contextManager.MemberContext.Key, ConfigTypeRealm, "FirstTimeView") ?? true; }
            set { _configRepository.StorePersonal((int)_contextManager.MemberContext.Key, ConfigTypeRealm, "FirstTimeView", value); }
        }

        public bool AreTeamsEnabled { get; }

        public bool AreGoalsEnabled { get; }

        public bool AreEpicsEnabled { get; }

        /// <summary>
        /// Builds the header model for one bucket from its stored row; the hover link targets the
        /// Project controller's Hover action with the same scope token.
        /// </summary>
        public BucketViewModel GetBucket(string scope) {
            var bucketDto = _database.FindById<ReleaseSchedulingDto>(scope);
            return new BucketViewModel {
                OidToken = bucketDto.OidToken,
                Title = bucketDto.Name,
                HasWorkitems = bucketDto.HasWorkitems,
                WorkitemsAreUnestimated = bucketDto.WorkitemsAreUnestimated,
                HoverLink = _urlHelper.Action("Hover", "Project", new { id = scope })
            };
        }

        public IRelativeHtmlProgressBar CreateProgressBar(IRelativeBarStrategy strategy, ReleaseSchedulingDto releaseSchedulingDto) {
            // No bar is drawn for the primary scope in context, nor for a bucket with no epic
            // swag, no work item estimate and no target; a bucket with only a target still gets a
            // real bar.
            if (releaseSchedulingDto.OidToken == _contextManager.PrimaryScopeContextToken 
                || ( releaseSchedulingDto.EpicTotalSwag == null 
                     && (releaseSchedulingDto.PrimaryWorkItemTotalEstimate == null && releaseSchedulingDto.HasTarget == false))) {
                return new NullRelativeProgressBar();
            }

            return new RelativeHtmlProgressBar(strategy, releaseSchedulingDto, _localizer, _userSettingsService, _meta);
        }

        /// <summary>
        /// Returns null for no row, and a bare summary carrying only the flags and planning level
        /// when there are no work items or they are unestimated, so no pairings are added in those
        /// cases.
        /// </summary>
        private SummaryInfo GetSummaryBits(BucketDto bucketDto) {
            if (bucketDto == null) return null;

            var si = new SummaryInfo(bucketDto.OidToken, bucketDto.HasWorkitems, bucketDto.WorkitemsAreUnestimated, bucketDto.HasTarget);
            si.PlanningLevel = bucketDto.PlanningLevel;

            if (!bucketDto.HasWorkitems || bucketDto.WorkitemsAreUnestimated) return si;

            // Epic figures appear only while the Epic type is visible; swag, value and risk are
            // each added only when present, in that order, before the backlog estimate.
            if (AreEpicsEnabled) {
                if (bucketDto.EpicTotalSwag != null)
                    si.AddPairing(bucketDto.EpicTotalSwag.Value, "Swag");

                if (bucketDto.EpicTotalValue != null)
                    si.AddPairing(bucketDto.EpicTotalValue.Value, "Value");

                if (bucketDto.EpicTotalRisk != null)
                    si.AddPairing(bucketDto.EpicTotalRisk.Value, "RiskScale");
            }

            // The backlog estimate is added whenever present, regardless of epic visibility.
            if (bucketDto.BacklogEstimate != null)
                si.AddPairing(bucketDto.BacklogEstimate.Value, "Label'Estimate");

            return si;
        }

        /// <summary>
        /// Looks up the bucket row once and attaches two bars built from that same row; each bar is
        /// sized by its own strategy and later rescaled by SetRelativeProgressBarSizes.
        /// </summary>
        public SummaryInfo GetSummaryBits(string oid) {
            var dto = _database.FindById<ReleaseSchedulingDto>(oid);
            var si = GetSummaryBits(dto);

            si.EstimateProgressBar = CreateProgressBar(new EstimateBarStrategy(dto, _localizer), dto);

            si.SwagProgressBar = CreateProgressBar(new SwagBarStrategy(dto, _localizer), dto);
            return si;
        }

        public IList<SummaryInfo> GetSummaryBits(IEnumerable<string> projectOids) {
            // The method group resolves to the string overload, so each oid costs its own lookup
            // and the result keeps the input order.
            return projectOids.Select(GetSummaryBits).ToList();
        }

        public ReleaseSchedulingDetailsDto GetSummaryDetails(string scopeToken) {
            return _database.FindById<ReleaseSchedulingDetailsDto>(scopeToken);
        }

        /// <summary>
        /// Returns the stored orphan rows for the epic as they are; unlike the team variant below,
        /// nothing is filtered.
        /// </summary>
        public ReleaseSchedulingMovingWorkitems GetOrphansForScope(string epic) {
            return _database.FindById<ReleaseSchedulingMovingWorkitems>(epic);
        }

        public ReleaseSchedulingMovingWorkitemsWithTeams GetOrphansForScopeAndTeam(string epic) {
            var orphansForScopeAndTeam = _database.FindById<ReleaseSchedulingMovingWorkitemsWithTeams>(epic);

            // When the item itself has no team, sub-items whose team is the null oid token are
            // dropped; the Where is lazy, so the filter runs when the caller enumerates the list.
            if (orphansForScopeAndTeam.Team.IsEmpty()) {
                orphansForScopeAndTeam.OrphanedSubsByTeam = orphansForScopeAndTeam.OrphanedSubsByTeam.Where(sub => sub.Team != Oid.Null.Token);
            }

            return orphansForScopeAndTeam;
        }

        /// <summary>
        /// Moves each not-closed item under the epic whose scope differs from the epic's own scope
        /// into the given scope; team is passed as null so it is left unchanged.
        /// </summary>
        public void UniteWorkitemsToScope(string epic, string scope) {
            var epicDto = _database.FindById<ReleaseSchedulingWorkitem>(epic);
            var workitemsOutOfScope = _database.FindAllFiltered<ReleaseSchedulingWorkitem>(mapping => {
                                                                                              mapping
                                                                                                  .Where("SuperMeAndUp", epic)
                                                                                                  .WhereNot("Scope", epicDto.Scope)
                                                                                                  .WhereNotClosed();
                                                                                          }).ToList();

            SaveWorkitems(workitemsOutOfScope, epicDto, scope, null);
        }

        /// <summary>
        /// Same shape as UniteWorkitemsToScope but compares and assigns Team; scope is passed as
        /// null and left unchanged.
        /// </summary>
        public void UniteWorkitemsToTeam(string epic, string team) {
            var epicDto = _database.FindById<ReleaseSchedulingWorkitem>(epic);
            var workitemsOutOfScope = _database.FindAllFiltered<ReleaseSchedulingWorkitem>(mapping => {
                                                                                              mapping
                                                                                                  .Where("SuperMeAndUp", epic)
                                                                                                  .WhereNot("Team", epicDto.Team)
                                                                                                  .WhereNotClosed();
                                                                                          }).ToList();

            SaveWorkitems(workitemsOutOfScope, epicDto, null, team);
        }

        public void UniteWorkitemsToScopeAndTeam(string epic, string scope, string team) {
            var epicDto = _database.FindById<ReleaseSchedulingWorkitem>(epic);
            // The filter token tests both Scope and Team against the epic's values, bound through
            // the $Scope and $Team context entries; matching items get both the new scope and the
            // new team.
            var workitemsOutOfScope = _database.FindAllFiltered<ReleaseSchedulingWorkitem>(mapping =>
                                                                                          {
                                                                                              mapping
                                                                                                  .Where("SuperMeAndUp", epic)
                                                                                                  .Filter2Token("Workitem.Scope!=$Scope|Workitem.Team!=$Team")
                                                                                                  .WithFilterContext("$Scope", epicDto.Scope)
                                                                                                  .WithFilterContext("$Team", epicDto.Team)
                                                                                                  .WhereNotClosed();
                                                                                          }).ToList();
            SaveWorkitems(workitemsOutOfScope, epicDto, scope, team);
        }

        /// <summary>
        /// Selects the asset's not-closed items that still share its current scope and team, so
        /// items already split off elsewhere stay put, then moves them all; the returned list holds
        /// the same objects, now carrying the new values.
        /// </summary>
        public List<ReleaseSchedulingWorkitem> TransferAssetToScopeAndTeam(TransferToScopeAndTeamModel model) {
            var releaseSchedulingWorkitem = _database.FindById<ReleaseSchedulingWorkitem>(model.Asset);
            var workItemsToMove = _database.FindAllFiltered<ReleaseSchedulingWorkitem>(mapping => {
                                                                                           mapping
                                                                                           .Where("SuperMeAndUp", model.Asset)
                                                                                           .Where("Scope", releaseSchedulingWorkitem.Scope)
                                                                                           .Where("Team", releaseSchedulingWorkitem.Team)
                                                                                           .WhereNotClosed();
                                                                                       }).ToList();
            SaveWorkitems(workItemsToMove, releaseSchedulingWorkitem, model.Scope, model.Team);

            return workItemsToMove;
        }

        public List<ReleaseSchedulingWorkitem> TransferAssetToScopeAndGoal(TransferToScopeAndGoalModel model) {
            var releaseSchedulingWorkitem = _database.FindById<ReleaseSchedulingWorkitem>(model.Asset);
            var workItemsToMove = _database.FindAllFiltered<ReleaseSchedulingWorkitem>(mapping => {
                                                                                           mapping
                                                                                           .Where("SuperMeAndUp", model.Asset)
                                                                                           .Where("Scope", releaseSchedulingWorkitem.Scope)
                                                                                           .WhereNotClosed();
                                                                                       }).ToList();
            // One batch covers both the scope moves and the goal update, so both are written by
            // the single Execute below; team is passed as null and left unchanged.
            var batch = _assetSaver.SaveBatch(SaveReason.SaveAsset);
            SaveWorkitems(workItemsToMove, releaseSchedulingWorkitem, model.Scope, null, batch);
            // Only the transferred asset itself receives the goal; the items moved with it keep
            // their own goals.
            SaveWorkitemGoal(model.Asset, model.Goal, batch);
            batch.Execute();

            return workItemsToMove;
        }

        /// <summary>
        /// Queues a partial update that sets only the Goals attribute on the given work item;
        /// nothing is written until the caller executes the batch.
        /// </summary>
        private void SaveWorkitemGoal(string workitem, string goal, IBatchSave batch) {
            var workitemOid = Oid.FromToken(workitem, _meta);
            var assetUpdate = new StandardAsset(workitemOid);
            assetUpdate.AddAttributeValue("Goals", goal);
            batch.SaveAsset(assetUpdate);
        }

        public List<ReleaseSchedulingWorkitem> TransferAssetToScope(string storyOrDefectOrEpicOidToken, string targetScope) {
            // The model only carries the two tokens; its Team stays null, so SaveWorkitems leaves
            // each item's team unchanged.
            var model = new TransferToScopeAndTeamModel { Scope = targetScope, Asset = storyOrDefectOrEpicOidToken };
            var releaseSchedulingWorkitem = _database.FindById<ReleaseSchedulingWorkitem>(model.Asset);
            
            var workItemsToMove = _database.FindAllFiltered<ReleaseSchedulingWorkitem>(mapping => {
                                                                                           mapping
                                                                                           .Where("SuperMeAndUp", model.Asset)
                                                                                           .Where("Scope", releaseSchedulingWorkitem.Scope)
                                                                                           .WhereNotClosed();
                                                                                       }).ToList();
            SaveWorkitems(workItemsToMove, releaseSchedulingWorkitem, model.Scope, null);
            return workItemsToMove;
        }

        /// <summary>
        /// Wraps the batch variant in its own batch and executes it at once, so each call here is
        /// saved as a separate unit.
        /// </summary>
        private void SaveWorkitems(List<ReleaseSchedulingWorkitem> workItemsToMove, ReleaseSchedulingWorkitem releaseSchedulingWorkitem, string scope, string team) {
            var batch = _assetSaver.SaveBatch(SaveReason.SaveAsset);
            SaveWorkitems(workItemsToMove, releaseSchedulingWorkitem, scope, team, batch);
            batch.Execute();
        }

        /// <summary>
        /// A null scope or team means leave that value as it is; for example scope "S2" with team
        /// null rewrites only Scope on each item before queuing it.
        /// </summary>
        private void SaveWorkitems(IList<ReleaseSchedulingWorkitem> workitems, ReleaseSchedulingWorkitem transferredWorkitem, string scope, string team, IBatchSave batch) {
            foreach (var workitem in workitems) {
                if (scope != null) {
                    workitem.Scope = scope;
                }

                if (team != null) {
                    workitem.Team = team;
                }

                workitem.SaveInBatch(batch);
            }

            // One tracing event per call and none when the list is empty; a team assignment is
            // logged in preference to a scope assignment when both are given, tagged with the
            // transferred item's asset type.
            if (workitems.Any()) {
                if (team != null) {
                    _log.TeamAssigned(ConfigTypeRealm, transferredWorkitem.GetAssetType().Token);
                }
                else if (scope != null) {
                    _log.ScopeAssigned(ConfigTypeRealm, transferredWorkitem.GetAssetType());
                }
            }
        }

        /// <summary>
        /// Returns tokens of the not-closed buckets whose Parent is the given scope, sorted by
        /// begin date, then end date, then name; the sequence is lazy.
        /// </summary>
        public IEnumerable<string> GetBucketList(string scope) {
            return _database.FindAllFiltered<ScopeOid>(mapping => {
                                                           mapping
                                                               .Where("Parent", scope)
                                                               .OrderBy("BeginDate")
                                                               .OrderBy("EndDate")
                                                               .OrderBy("Name")
                                                               .WhereNotClosed();
                                                       }).Select(dto => dto.OidToken);
        }

        /// <summary>
        /// Uses a filter token on Scope.ParentAndMe instead of the direct Parent match in
        /// GetBucketList, with the same sort order and closed filter.
        /// </summary>
        public IEnumerable<ScopeWithTeams> GetScopesAndTeamsList(string scope) {
            return _database.FindAllFiltered<ScopeWithTeams>(mapping => {
                                                                 mapping
                                                                     .Filter2Token("Scope.ParentAndMe=$Scope")
                                                                     .WithFilterContext("$Scope", scope)
                                                                     .OrderBy("BeginDate")
                                                                     .OrderBy("EndDate")
                                                                     .OrderBy("Name")
                                                                     .WhereNotClosed();
                                                             });
        }

        /// <summary>
        /// Rescales every estimate and swag bar against one shared maximum so bars from different
        /// buckets are comparable; empty input returns before any work.
        /// </summary>
        public void SetRelativeProgressBarSizes(IEnumerable<SummaryInfo> summaryInfos) {
            var infos = summaryInfos as IList<SummaryInfo> ?? summaryInfos.ToList();
            if (infos.Count == 0) return;

            // The fold starts at 0 and keeps the larger value: biggest estimates 5, 12 and 8 give
            // a max of 12, and each bar is then adjusted relative to 12.
            double max = infos.Aggregate(0D, (agg, si2) => agg > si2.BiggestBar.BiggestEstimate ? agg : si2.BiggestBar.BiggestEstimate);
            infos.ForEach(summaryInfo => {
                              summaryInfo.EstimateProgressBar.AdjustRelativePercentage(max);
                              summaryInfo.SwagProgressBar.AdjustRelativePercentage(max);
                          });
        }

        /// <summary>
        /// Finds the planning level that follows the given one in the ascending default order of
        /// not-closed levels and returns its name.
        /// </summary>
        public string GetNextPlanningLevelName(Oid planningLevel) {
            var bucketType = _meta.GetAssetType("PlanningLevel");
            var nameAttribute = _meta.GetAttributeDefinition("PlanningLevel.Name");
            var q = new Query2(bucketType);
            q.Selection.Add(nameAttribute);
            q.OrderBy = q.OrderBy.MajorSort(bucketType.DefaultOrderByAttribute, Order.Ascending);
            q.Filter.Exclude(bucketType.GetAttributeDefinition("AssetState"), AssetState.Closed);

            var bucketTypes = _services.Retrieve(q).Assets;

            if (bucketTypes.Any() && !planningLevel.IsNull) {
                var currentPlanningLevelIndex = bucketTypes.IndexOf(planningLevel);
                var nextPlanningLevelIndex = currentPlanningLevelIndex + 1;

                // With three levels and the current at index 1, index 2 is returned; with the
                // current at index 2, index 3 is out of range, ElementAtOrDefault yields null and
                // the last level's name is returned below.
                var nextPlanningLevel = bucketTypes.ElementAtOrDefault(nextPlanningLevelIndex);
                if (nextPlanningLevel != null) {
                    return nextPlanningLevel.GetAttributeValue("Name").ToString();
                }

                if (nextPlanningLevelIndex >= bucketTypes.Count) {
                    var rootPlanningLevel = bucketTypes.Last();
                    return rootPlanningLevel.GetAttributeValue("Name").ToString();
                }
            }

            // Reached when no open levels exist or the given level is null; falls back to the
            // localized Scope label.
            return _localizer.Resolve("Scope");
        }

        /// <summary>
        /// Matches on the scope's ID with the team bound as $Team in the filter context, and
        /// returns the first row or null when none match.
        /// </summary>
        public ScopeTeamPerformance GetScopeTeamPerformance(string scope, string team) {
            return _database.FindAllFiltered<ScopeTeamPerformance>(mapping => {
                                                                       mapping
                                                                           .Where("ID", scope)
                                                                           .WithFilterContext("$Team", team);
                                                                   }).FirstOrDefault();
        }
    }
}
