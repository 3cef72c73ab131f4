/*
 * Serves the team room page by reading and writing the room's filter selections through resolvers
 * held by the injected filter metadata. These selections are the schedule, team, iteration,
 * release and several boolean toggles. It loads releases, value streams, iterations and default
 * statuses through the mapping layer, retriever, endowment service and valid-values provider.
 * IsKanban is worked out again on every read from the schedule resolver, and that flag steers
 * assignment, unassignment and the default panel. Iteration selection depends on release
 * selection: SetSelectedIteration checks the current release before it clears the iteration
 * filter. A per-user visit counter is kept in the user profile as an invariant-culture string.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using log4net;
using ElviRa.Contract;
using ElviRa.Domain;
using ElviRa.Localization;
using ElviRa.Meta;
using ElviRa.Profile;
using ElviRa.Retrieval;
using ElviRa.ServiceLocator;
using static ElviRa.Services;
using ElviRa.ValidValues;
using ElviRa.Web.Config;
using ElviRa.Web.Controllers;
using ElviRa.Web.Filters;
using ElviRa.Web.Models;
using ElviRa.Web.Models.TeamRoom;
using ElviRa.Web.Util;
using ElviRa.Web.Util.Filters;
using ElviRa.Web.Visibility;
using IServices = ElviRa.IServices;

namespace ElviRa.Web.DomainServices {
    /// <summary>
    /// _mapping, _meta, _services and _userProfile are not declared here; they are inherited from
    /// RoomService, whose constructor receives the mapping builder, context manager, profile, meta
    /// model and services.
    /// </summary>
    public class TeamRoomService : RoomService<TeamRoomDTO>, ITeamRoomService {
        private readonly IFilterMeta _filterMeta;
        private readonly IUserSettingsService _userSettingsService;
        private readonly IProvideValidValues _validValues;
        private readonly IRetrieveData _retriever;
        private readonly IEndowObjects _endowmentService;
        private readonly IAssetSaver _assetSaver;
        private readonly ILocalizer _localizer;
        private readonly ITeamRoomPluginRepository _pluginRepository;

        public TeamRoomService(
            IFilterMeta filterMeta,
            IMetaModel meta,
            IProfile userProfile,
            IServices services,
            IUserSettingsService userSettingsService,
            IMappingBuilder query,
            ITeamRoomPluginRepository pluginRepository,
            IContextManager contextManager,
            IProvideValidValues validValues,
            IRetrieveData retriever,
            IEndowObjects endowmentService,
            IAssetSaver assetSaver,
            ILocalizer localizer)
            : base(query, contextManager, userProfile, meta, services) {
            _filterMeta = filterMeta;
            _userSettingsService = userSettingsService;
            _pluginRepository = pluginRepository;
            _validValues = validValues;
            _retriever = retriever;
            _endowmentService = endowmentService;
            _assetSaver = assetSaver;
            _localizer = localizer;
        }

        /// <summary>
        /// Runs the meta model's TeamRoom.Delete operation first and only then uninstalls the
        /// room's plugins by OID token, so if Execute throws, the uninstall is never reached.
        /// </summary>
        public void Delete(Oid teamroomOid) {
            var deleteTeamRoom = _meta.GetOperation("TeamRoom.Delete");
            _services.Execute(deleteTeamRoom, teamroomOid);
            _pluginRepository.Uninstall(teamroomOid.Token);
        }

        /// <summary>
        /// A room counts as Kanban when the schedule filter holds no parseable OID or a null OID.
        /// The resolver is queried on every read, so loops such as UnassignAsset query it once per
        /// item.
        /// </summary>
        public bool IsKanban {
            get {
                var scheduleOid = GetOidFromResolver(ResolverManager.TeamRoom.Schedule(_filterMeta));
                return scheduleOid == null || scheduleOid.IsNull;
            }
        }

        public Oid TeamFilterOid {
            get { return GetOidFromResolver(ResolverManager.TeamRoom.Team(_filterMeta)); }
        }

        /// <summary>
        /// The resolver stores "-" when no iteration is chosen, and that maps to null; any other
        /// value goes through Helper.ToOid. This reads LoadCurrentValue, not the LoadValue used by
        /// GetOidFromResolver.
        /// </summary>
        public Oid CurrentIteration {
            get {
                var tokenValue = _filterMeta.GetResolver("TeamRoom/Iteration").LoadCurrentValue();
                return (tokenValue != "-") ? Helper.ToOid(tokenValue) : null;
            }
        }

        /// <summary>
        /// Same "-" to null rule as CurrentIteration, applied to the release filter.
        /// </summary>
        public Oid CurrentRelease {
            get {
                var tokenValue = _filterMeta.GetResolver("TeamRoom/Release").LoadCurrentValue();
                return (tokenValue != "-") ? Helper.ToOid(tokenValue) : null;
            }
        }

        /// <summary>
        /// Returns null rather than an empty list when the Release asset type is hidden or the
        /// token is the literal "NULL". Otherwise it returns the value stream's releases that are
        /// not closed, earliest Date first.
        /// </summary>
        public IEnumerable<ElviRa.Web.Models.TeamRoom.Release> GetReleases(string valueStreamOid) {
            if (!IsReleaseFilterEnabled() || valueStreamOid == "NULL") {
                return null;
            }
            var releases = _mapping.For<ElviRa.Web.Models.TeamRoom.Release>()
                .Where("ValueStream", valueStreamOid)
                .WhereNotClosed()
                .OrderBy("Date", Order.Ascending)
                .Retrieve()
                .ToList();

            return releases;
        }

        /// <summary>
        /// Does nothing unless a release is currently stored. If that release is in the list, it is
        /// marked selected; if it is absent or the list is null, the stored release filter is
        /// reset.
        /// </summary>
        public void SetSelectedRelease(IEnumerable<ElviRa.Web.Models.TeamRoom.Release> releases) {
            if (CurrentRelease?.Token != null) {
                var selectedRelease = releases != null ? releases.FirstOrDefault(r => r.OidToken == CurrentRelease.Token) : null;
                if (selectedRelease != null) {
                    selectedRelease.Select();
                } else {
                    _filterMeta.GetResolver("TeamRoom/Release").ResetValue();
                }
            }
        }

        /// <summary>
        /// Returns null when releases are hidden, matching GetReleases; otherwise it returns all
        /// value streams ordered by Name.
        /// </summary>
        public IList<ElviRa.Web.Models.ValueStream> LoadValueStreams() {
            if (!IsReleaseFilterEnabled()) {
                return null;
            }
            return _mapping.For<ElviRa.Web.Models.ValueStream>().OrderBy("Name").Retrieve();
        }

        /// <summary>
        /// The release filter exists only when the Release asset type is visible.
        /// </summary>
        private bool IsReleaseFilterEnabled() {
            return Helper.ToAssetType("Release").IsVisible();
        }

        /// <summary>
        /// Queries the asset whose OID the context resolver holds for ShowReportByWorkItemCount and
        /// parses the first returned asset's value. Boolean.Parse accepts only "True" or "False",
        /// in any letter case.
        /// </summary>
        public bool ShowReportByWorkItemCount {
            get {
                var scrumSChedule = GetOidFromResolver(ResolverManager.TeamRoom.Context(_filterMeta));
                var query = new Query2(scrumSChedule);
                query.Select("ShowReportByWorkItemCount");
                var showReportWorkItem = _retriever.Retrieve(query);
                return Boolean.Parse(showReportWorkItem.Assets.First().GetAttributeValue("ShowReportByWorkItemCount").ToString());
            }
        }

        /// <summary>
        /// Tells the base class which attribute holds a team room's mascot.
        /// </summary>
        protected override IAttributeDefinition Mascot {
            get { return _meta.GetAttributeDefinition("TeamRoom.Mascot"); }
        }

        /// <summary>
        /// A null argument clears the iteration filter; any other string, including an empty one,
        /// is saved exactly as given.
        /// </summary>
        public void SetCurrentIteration(string iterationOid) {
            var iterationFilterResolver = ResolverManager.TeamRoom.Iteration(_filterMeta);
            if (iterationOid == null) {
                iterationFilterResolver.ResetValue();
            } else {
                iterationFilterResolver.SaveValue(iterationOid);
            }
        }
        
        /// <summary>
        /// The room schedule's future, active and closed iterations, with the selected one marked.
        /// </summary>
        public IEnumerable<ElviRa.Web.Models.TeamRoom.Iteration> GetAllIterations() {
            // Closed iterations are listed for display, but SetSelectedIteration never marks one
            // as selected.
            IEnumerable<AssetState> states = new[] { AssetState.Future, AssetState.Active, AssetState.Closed };
            var iterations = _endowmentService.Endow(states)
                .With<ElviRa.Web.ModelBuilders.IBuildAViewModel<IEnumerable<ElviRa.Web.Models.TeamRoom.Iteration>>>()
                .Build()
                .ToList();
            // Marking happens on the list built by ToList, so the Select calls apply to the same
            // objects that are returned.
            SetSelectedIteration(iterations);
            return iterations;
        }

        /// <summary>
        /// Has three outcomes. The stored iteration is selected if it is present and open.
        /// Otherwise, if a release is stored, the first open iteration in list order is selected
        /// and the stored filter is left untouched. Otherwise the iteration filter is reset.
        /// Example: the stored iteration is closed and release R is set, so the first open
        /// iteration in the list is marked.
        /// </summary>
        public void SetSelectedIteration(IEnumerable<ElviRa.Web.Models.TeamRoom.Iteration> iterations) {
            const string iterationFilterTrm = "TeamRoom/Iteration";
            var currentSelectedIterationToken = CurrentIteration?.Token;
            // A stored closed iteration never matches here, so it always falls through to the
            // fallback.
            var selectedIteration = iterations.FirstOrDefault(i => !i.IsClosed && i.OidToken == currentSelectedIterationToken);
            if(selectedIteration != null) {
                selectedIteration.Select();
            } else {
                if (CurrentRelease?.Token != null) {
                    var firstIteration = iterations.FirstOrDefault(i => !i.IsClosed);
                    if (firstIteration != null) {
                        firstIteration.Select();
                    }
                    // Returning here skips the reset below, even when no open iteration exists.
                    return;
                }
                _filterMeta.GetResolver(iterationFilterTrm).ResetValue();
            }
        }

        public string GetActiveParticipantFilter() {
            return ResolverManager.TeamRoom.SelectedParticipant(_filterMeta).LoadValue();
        }

        /// <summary>
        /// This and the neighbouring boolean readers pass the stored string to Boolean.Parse, which
        /// throws on anything other than "True" or "False".
        /// </summary>
        public bool GetHeaderExpandedFilter() {
            return Boolean.Parse(ResolverManager.TeamRoom.HeaderExpanded(_filterMeta).LoadValue());
        }

        public bool GetShowUnestimatedFilter() {
            return Boolean.Parse(ResolverManager.TeamRoom.Backlog.Filter.ShowUnestimatedOnly(_filterMeta).LoadValue());
        }

        public bool GetShowUnplannedFilter() {
            return Boolean.Parse(ResolverManager.TeamRoom.ShowUnplanned(_filterMeta).LoadValue());
        }

        public bool GetShowForecastFilter() {
            return Boolean.Parse(ResolverManager.TeamRoom.ShowForecast(_filterMeta).LoadValue());
        }

        /// <summary>
        /// Returns null when Oid.TryFromToken cannot parse the stored token against the meta model.
        /// A parsed null OID is returned as it is, which is why IsKanban checks both null and
        /// IsNull.
        /// </summary>
        private Oid GetOidFromResolver(IFilterResolver resolver) {
            Oid oid;
            return !Oid.TryFromToken(resolver.LoadValue(), _meta, out oid) ? null : oid;
        }

        /// <summary>
        /// The profile value is a string, and a missing or non-integer value reads as 0. Invariant
        /// culture on both get and set keeps the parsing and formatting symmetric.
        /// </summary>
        private int VisitCount {
            get {
                int count;
                if (!Int32.TryParse(_userProfile["TeamRoomVisitCount"].Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out count)) {
                    count = 0;
                }
                return count;
            }
            set {
                _userProfile["TeamRoomVisitCount"].Value = value.ToString(CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Increments and stores the count, then returns it: a stored "4" becomes "5", and 5 is
        /// returned.
        /// </summary>
        public int Visit() {
            var visitCount = VisitCount + 1;
            VisitCount = visitCount;
            return visitCount;
        }

        /// <summary>
        /// Reads the flag before setting it, so only the first call for a user can return true, and
        /// only while VisitCount is 0. The flag is set even when the count is not 0. Calling Visit
        /// before this makes it return false.
        /// </summary>
        public bool CheckForFirstVisit() {
            var hasVisitedTeamroom = _userSettingsService.HasVisitedTeamRoom;
            if (!hasVisitedTeamroom) {
                _userSettingsService.HasVisitedTeamRoom = true;
            }
            return !hasVisitedTeamroom && VisitCount == 0;
        }

        public IFilterApplicator GetFilterApplicator(string applicatorName) {
            return _filterMeta.GetFilterApplicator(applicatorName);
        }

        public void AssignAsset(Workitem primaryWorkItem) {
            if (IsKanban) {
                var primaryWorkItemAssetType = _meta.GetAssetType("PrimaryWorkitem");
                // This StandardAsset is never saved here; it only gives RetrieveForAsset the work
                // item's OID, Team and Scope as context.
                var asset = new StandardAsset(Helper.ToOid(primaryWorkItem.OidToken));
                asset.SetAttributeValue("Team", Helper.ToOid(primaryWorkItem.Team));
                asset.SetAttributeValue("Scope", Helper.ToOid(primaryWorkItem.Scope));

                var statusAttributeDefinition = primaryWorkItemAssetType.GetAttributeDefinition("Status");
                var statusOrder = _meta.GetAttributeDefinition("StoryStatus.Order");
                var attributes = new List<IAttributeDefinition> {
                    primaryWorkItemAssetType.GetAttributeDefinition("Name"),
                    primaryWorkItemAssetType.GetAttributeDefinition("ID")
                };
                // Valid statuses for that context are ordered by StoryStatus.Order, and the first
                // one becomes the default; if there are none, Status is left unchanged.
                var results = _validValues.RetrieveForAsset(asset, statusAttributeDefinition, attributes, statusOrder, null);
                var defaultStatus = results.FirstOrDefault();
                if (defaultStatus != null) {
                    primaryWorkItem.Status = defaultStatus.Oid.Token;
                }
            } else {
                // Non-Kanban rooms place the item in the currently selected iteration; the item is
                // then saved through its own Save.
                primaryWorkItem.Iteration = CurrentIteration.Token;
            }
            primaryWorkItem.Save();
        }

        /// <summary>
        /// Writes Timebox, and optionally one grouping relation, on a new asset saved through
        /// _services. The Workitem model itself is not changed. Relation "NULL" or
        /// "PrimaryWorkitemType" writes no relation, "EpicCategory" is written to Super, and any
        /// other value is used as the attribute name with groupId as its OID.
        /// </summary>
        public void AssignAsset(Workitem primaryWorkItem, string timebox, string groupId, string relation) {
            var primaryWorkItemAssetType = _meta.GetAssetType("PrimaryWorkitem");
            var workitemOid = Helper.ToOid(primaryWorkItem.OidToken);
            var asset = new StandardAsset(workitemOid);
            asset.SetAttributeValue(primaryWorkItemAssetType.GetAttributeDefinition("Timebox"), Helper.ToOid(timebox));
            if(relation != "NULL" && relation != "PrimaryWorkitemType") {
                relation = relation == "EpicCategory" ? "Super" : relation;
                asset.SetAttributeValue(relation, Helper.ToOid(groupId));
            }
            _services.Save(asset);
        }

        public void UnassignAsset(IEnumerable<Workitem> primaryWorkItems) {
            // All items share one batch with the change comment resolved from
            // ChangeComment'MoveTo'Backlog, and nothing is written until Execute runs after the
            // loop.
            var batchSave = _assetSaver.SaveBatch(SaveReason.SaveAsset, _localizer.Resolve("ChangeComment'MoveTo'Backlog"));
            foreach (var item in primaryWorkItems) {
                if (IsKanban) {
                    // Kanban rooms clear Status and other rooms clear Iteration; IsKanban is
                    // evaluated again for each item.
                    item.Status = "";
                } else {
                    item.Iteration = "";
                }
                item.SaveInBatch(batchSave);
            }
            batchSave.Execute();
        }

        /// <summary>
        /// The storyboard panel opens by default for Kanban rooms and the taskboard for all others.
        /// </summary>
        protected override IEnumerable DefaultActivePanels {
            get { return IsKanban ? new[] { "storyboard" } : new[] { "taskboard" }; }
        }
    }
}
