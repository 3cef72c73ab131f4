/*
 * Renders a story board as a grid. Columns come from the pivot relation: real story statuses, or
 * one made-up status per rollup state when reporting categories are on. Rows come from a grouping
 * strategy chosen by the group-by setting. ExecuteQuery builds the query from settings, limits it
 * to visible concrete types, adds the attributes the cards and columns need, and hands it to the
 * grouping strategy. GetBoardTable then files each card under its status column and its row asset.
 * Reading the top-level element first registers client scripts for filters, counts, WIP limits and
 * WIP groups. The strategy, group-by values and column list are each computed once and then
 * cached.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Web.Mvc;
using ElviRa.Licensing;
using ElviRa.Licensing.Managers;
using ElviRa.Meta;
using ElviRa.Model;
using ElviRa.ServiceLocator;
using static ElviRa.Services;
using ElviRa.Utility;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Config;
using ElviRa.Web.Controls;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Filters;
using ElviRa.Web.Gadgets.Boards;
using ElviRa.Web.Gadgets.StoryBoard;
using ElviRa.Web.Models;
using ElviRa.Web.Settings;
using ElviRa.Web.Util;
using ElviRa.Web.Util.Filters;
using ElviRa.Web.ConfigFilters;
using ElviRa.Web.Visibility;
using Newtonsoft.Json;
using ElviRa.Web.ControlManager;

namespace ElviRa.Web.Gadgets {
    /// <summary>
    /// The Settings property below casts base.Settings to IStoryBoardSettings, so the settings
    /// object given to this gadget must implement that interface or the cast fails.
    /// </summary>
    [Settings(typeof(StoryBoardSettings))]
    public class StoryBoardGadget : BoardGadgetBase {
        protected readonly IMetaModel _meta;
        protected readonly ServicesFrontEnd _services;
        protected readonly IFilterMeta _filterManager;
        protected readonly IStoryBoardService _storyBoardService;
        protected readonly ISchemeService _SchemeService;
        protected readonly IVisibilityManager _visibilityManager;
        protected readonly IStoryBoardColorService _storyBoardColorService;

        protected IAssetType _primaryWorkitemAssetType;
        protected IAttributeDefinition _primaryWorkitemSuperDef;
        /// <summary>
        /// Backing field for MyGroupingStrategy; it stays null until that property is first read.
        /// </summary>
        protected GroupingStrategy _groupingStrategy;
        /// <summary>
        /// Backing field for GroupByAttributeDefinition, filled from the story board service on
        /// first read.
        /// </summary>
        private IAttributeDefinition _groupByAttributeDef;
        /// <summary>
        /// Backing field for GroupByOid, filled from the story board service on first read.
        /// </summary>
        private Oid _groupByOid;
        private readonly FeatureToggles _features;

        /// <summary>
        /// The strategy is built on first use and then reused, so it reflects the group-by values
        /// seen at that moment for the rest of this instance's life.
        /// </summary>
        protected GroupingStrategy MyGroupingStrategy => _groupingStrategy ?? (_groupingStrategy = GetGroupingStrategy());

        /// <summary>
        /// True only when the service gives a real Oid, neither null nor Oid.Null.
        /// GetGroupingStrategy tests this first, so an epic Oid wins even when a group-by attribute
        /// is also set.
        /// </summary>
        protected bool IsEpicRollupGroupingStrategy => GroupByOid != null && GroupByOid != Oid.Null;

        /// <summary>
        /// The checks run in order: epic Oid first, then the group-by attribute's related type
        /// (Scope, Team, Release), then any other group-by attribute, and finally no grouping at
        /// all. For example, with no epic Oid and a group-by attribute pointing at Team, this
        /// returns a TeamGroupingStrategy.
        /// </summary>
        protected GroupingStrategy GetGroupingStrategy() {
            var groupDef = GroupByAttributeDefinition;
            if (IsEpicRollupGroupingStrategy) {
                // The epic strategy takes the meta model and the epic Oid in place of a group-by
                // attribute and the rollup state service.
                return new EpicGroupingStrategy(_services, _storyBoardService.ReverseOrder, _storyBoardService.IsNoneGroupedOnBottom, ContextManager.ScopeContext, _localizer, _meta, GroupByOid);
            }
            else if (groupDef != null && groupDef.RelatedAssetType == _meta.GetAssetType("Scope")) {
                return new ScopeGroupingStrategy(_services, groupDef, _storyBoardService.ReverseOrder, _storyBoardService.IsNoneGroupedOnBottom, ContextManager.ScopeContext, _localizer, _rollupStateService);
            }
            else if (groupDef != null && groupDef.RelatedAssetType == _meta.GetAssetType("Team")) {
                return new TeamGroupingStrategy(_services, groupDef, _storyBoardService.ReverseOrder, _storyBoardService.IsNoneGroupedOnBottom, ContextManager.ScopeContext, _localizer, _rollupStateService);
            }
            else if (groupDef != null && groupDef.RelatedAssetType == _meta.GetAssetType("Release")) {
                return new ReleaseGroupingStrategy(_services, groupDef, _storyBoardService.ReverseOrder, _storyBoardService.IsNoneGroupedOnBottom, ContextManager.ScopeContext, _localizer, _rollupStateService);
            }
            else if (groupDef != null) {
                // Any group-by attribute whose related type is not one of the three above falls
                // through to this generic strategy.
                return new GroupingGroupingStrategy(_services, groupDef, _storyBoardService.ReverseOrder, _storyBoardService.IsNoneGroupedOnBottom, ContextManager.ScopeContext, _localizer, _rollupStateService);
            }
            else {
                // Used when there is no epic Oid and no group-by attribute. It receives only the
                // services.
                return new NonGroupingGroupingStrategy(_services);
            }
        }
        /// <summary>
        /// The constructor sets this to null and the setter is private; no shown code gives it
        /// another value.
        /// </summary>
        protected StoryBoardConfig Configuration { get; private set; }
        /// <summary>
        /// When true, StoryStatus columns become one made-up status per rollup state instead of the
        /// real statuses (see ColumnList and GetBoardTable).
        /// </summary>
        protected override bool IsReportingCategories => _storyBoardService.IsRollupState;
        protected override bool IsCardAgingEnabled => _storyBoardService.IsCardAgingEnabled;
        protected IStoryBoardSettings Settings => (IStoryBoardSettings)base.Settings;
        protected override bool SupportsBulkUpdate => true;
        /// <summary>
        /// Points at the StoryBoard controller's NewCard action and passes GadgetPath as a route
        /// value.
        /// </summary>
        protected override string NewCardUrl => _resolver.MvcAction("NewCard", "StoryBoard", new { GadgetPath });

        /// <summary>
        /// Shared dependencies go to the base board. This class keeps its own references to the
        /// ones its overrides use.
        /// </summary>
        public StoryBoardGadget(ServicesFrontEnd services, ILocalizer localizer, IFilterMeta filterManager, IStoryBoardService storyBoardService, IVisibilityManager visibilityManager, IStoryBoardColorService storyBoardColorService, IColumnManager columnManager, IControlManager controlManager, IRollupStateService rollupStateService, IMetaModel meta, ISchemeService schemeService, IUrlResolver resolver, IConfigFilterService configFilterService, FeatureToggles features) : base(services, localizer, columnManager, controlManager, filterManager, rollupStateService, resolver, configFilterService, features) {
            _visibilityManager = visibilityManager;
            _storyBoardColorService = storyBoardColorService;
            _meta = meta;
            _services = services;
            _filterManager = filterManager;
            _storyBoardService = storyBoardService;
            _meta = meta;
            _SchemeService = schemeService;
            _features = features;
            Configuration = null;
        }

        /// <summary>
        /// Joins the base CSS class and the strategy's class with a space. Reading this builds the
        /// grouping strategy if it doesn't exist yet.
        /// </summary>
        protected override string GadgetClass => String.Join(" ", new string[] { base.GadgetClass, MyGroupingStrategy.CssClass });

        /// <summary>
        /// Each read registers the board's client scripts and only then returns the base element,
        /// so the scripts are queued before the markup is built. In each template, the #
        /// placeholders match the arguments that follow it, in order.
        /// </summary>
        internal override Controls.IRenderable InternalTopLevelElement {
            get {
                EnsureApplicatorsExists();
                ShowOnlySelectedOwnerCardsOnBoard();
                ShowOnlyThresholdExceededCardsOnBoard();
                UpdateHighlightFilterLookup();
                RegisterWorkitemCounts();
                RegisterCardCounts();
                RegisterWipLimits();
                RegisterWipGroup();
                ScriptSite.RegisterScript("V1Next.Gadgets.Storyboard.StatusColor(#)", ID);
                // Sends the client a single flag: true only when the service has a current team
                // that is neither null nor a null Oid.
                ScriptSite.RegisterScript("V1Next.Gadgets.Boards.RegisterCurrentTeamSet(#)", _storyBoardService.CurrentTeam != null && !_storyBoardService.CurrentTeam.IsNull);
                // The toggle is read into a local here; nothing below uses it.
                var IsRealTimeUpdatesEnabled = _features.IsRealtimeUpdatesEnabled;
                return base.InternalTopLevelElement;
            }
        }

        /// <summary>
        /// Builds the cell map in three passes. It registers every column and indexes it by Oid. It
        /// adds the row assets through the grouping strategy. Then it places each card in the cell
        /// for its status and its row.
        /// </summary>
        protected override BoardTable GetBoardTable() {
            BoardTable result = new BoardTable();
            Dictionary<Oid, Asset> statusesByOid = new Dictionary<Oid, Asset>();

            foreach (Asset item in ColumnList) {
                result.AddColumnKey(item);
                statusesByOid[item.Oid] = item;
            }

            // In reporting mode with rows grouped by StoryStatus, the real status rows are merged
            // into one row per rollup state, matching the made-up columns.
            if (IsReportingCategories && GroupByAttributeDefinition != null && GroupByAttributeDefinition.RelatedAssetType == _meta.GetAssetType("StoryStatus")) {
                AssetList groupColumnList = ReportingCategoriesColumnList();
                AssetList newResultList = new AssetList();
                foreach (Asset groupColumn in groupColumnList) {
                    AssetList childList = new AssetList();
                    foreach (Asset asset in Result.Assets) {
                        // A status row joins a rollup row when their RollupState strings match. A
                        // status with no RollupState goes to the "Future" row. For example,
                        // stories under a status with a null rollup state end up in the Future
                        // row.
                        if (groupColumn.GetAttributeValue("RollupState")?.ToString() == asset.GetAttributeValue("RollupState")?.ToString()
                            || (groupColumn.GetAttributeValue("RollupState")?.ToString() == "Future" && asset.GetAttributeValue("RollupState") == null)) {
                            foreach (var story in asset.Children) {
                                childList.Add(story);
                            }
                        }
                    }
                    // The merged stories become the rollup row's children. Its Name is replaced
                    // with the localized rollup label from GetGroupName.
                    groupColumn.LoadChildren(childList);
                    groupColumn.SetAttributeValue("Name", GetGroupName(groupColumn));
                    // Rollup states with no stories are left out, so empty rows don't appear.
                    if (childList.Any()) {
                        newResultList.Add(groupColumn);
                    }
                }
                // Replacing Result.Assets means the AddRows call and the card loop below work on
                // the merged rows, not the original ones.
                Result.Assets = newResultList;
            }

            AddRows(result, Result.Assets);

            // Default mapping: find the card's pivot value among the columns. A card whose status
            // is not a column gets null and is skipped below.
            Func<Asset, Asset> statusFromCardAsset = cardAsset => {
                Oid statusOid = (Oid)cardAsset.GetAttribute(ColumnByAttributeDefinition).Value;
                if (!statusesByOid.ContainsKey(statusOid)) {
                    return null;
                }
                return statusesByOid[statusOid];
            };
            // In reporting mode the card's rollup byte becomes a made-up StoryStatus Oid with that
            // number as its id, and DBNull becomes id 0. These match the keys from
            // ReportingCategoriesColumnList. The indexer is used directly, so this relies on every
            // rollup value having a column.
            if (ColumnByAttributeDefinition.RelatedAssetType == _meta.GetAssetType("StoryStatus") && IsReportingCategories) {
                IAttributeDefinition rollupAD = _meta.GetAttributeDefinition(ColumnByAttributeDefinition.Token + ".RollupState");
                IAssetType storyStatus = _meta.GetAssetType("StoryStatus");
                statusFromCardAsset = cardAsset => {
                    object rollup = cardAsset.GetAttribute(rollupAD).Value;
                    Oid statusOid = DBNull.Value.Equals(rollup) ? new Oid(storyStatus, 0) : new Oid(storyStatus, (byte)rollup);
                    return statusesByOid[statusOid];
                };
            }

            // Cards keep the order of each row's children. The list for a cell is created when its
            // first card arrives.
            foreach (Asset outerAsset in Result.Assets) {
                foreach (Asset cardAsset in outerAsset.Children) {
                    Asset status = statusFromCardAsset(cardAsset);
                    if (status != null) {
                        AssetList children = result[status, outerAsset];

                        if (children == null) {
                            result[status, outerAsset] = children = new AssetList();
                        }

                        children.Add(cardAsset);
                    }
                }
            }

            return result;
        }
        /// <summary>
        /// Builds the header row that spans WIP limit groups across their columns. It returns an
        /// empty row when no groups are active for the current columns.
        /// </summary>
        protected override GridRow AddWipLimitGroups {
            get {
                var columns = ColumnOids.Select(oid => oid.Token).ToList();
                var filterActiveWipGroup = _storyBoardService.ActiveWipGroup(columns);
                if (filterActiveWipGroup.Count == 0) {
                    return new GridRow();
                }

                // If every active group covers a single pivot item there is nothing to span, so no
                // header row is drawn.
                if (filterActiveWipGroup.All(group => group.PivotItemsToSpan == 1)) {
                    return new GridRow();
                }
                var columnHeader = new GridRow("wip-limit");
                // A leading empty cell comes before the group cells; each active group then adds
                // one cell, built by BuildCellForGroup.
                var groupCells = new List<GridCell>() { new GridCell("empty-cell") };
                filterActiveWipGroup.ForEach(group => {
                    groupCells.Add(BuildCellForGroup(group));
                });
                groupCells.ForEach(columnHeader.AddCell);
                return columnHeader;
            }
        }
        /// <summary>
        /// Finds the group's first and last Oid in ColumnList and spans the columns between them. A
        /// missing end or a one-column span gives an empty placeholder cell. For example, first at
        /// index 2 and last at index 4 gives len 3, so colspan is "3" and columns 2 to 4 are
        /// covered.
        /// </summary>
        protected virtual GridCell BuildCellForGroup(WipLimitGrouping group) {
            var firstColumnIndex = ColumnList.IndexOf(Helper.ToOid(group.Oids.First()));
            var lastColumnIndex = ColumnList.IndexOf(Helper.ToOid(group.Oids.Last()));

            if (firstColumnIndex == -1 || lastColumnIndex == -1) {
                return new GridCell("empty-cell");
            }
            int len = lastColumnIndex - firstColumnIndex + 1;
            if (len == 1) {
                return new GridCell("empty-cell");
            }

            // ColumnList is cached, so these indexes refer to the same list used to lay out the
            // board's columns.
            var targetRange = ColumnList.ToList().GetRange(firstColumnIndex, len).ToList();
            // Joins the ToString values of the spanned column assets with commas. The result goes
            // into data-token.
            string targetRangeToken = string.Join(",", targetRange);
            // The class is the group's hash code, the same hash RegisterWipGroup uses as its
            // dictionary key, so the client can tie the header cell to its counts.
            var groupCell = new GridCell {
                Attributes = {
                    {"colspan", len.ToString()},
                    {"class", group.GetHashCode().ToString()},
                    {"data-token", targetRangeToken}
                }};

            // The group name is HTML-encoded before it is written into the cell.
            groupCell.Add(WebUtility.HtmlEncode(group.Name));
            // The limit badge is shown only for a positive limit. Zero or negative limits show the
            // name alone.
            if (group.Limit > 0) {
                groupCell.Add(new V1Span("wip-number") { group.Limit.ToString() });
            }
            return groupCell;
        }

        /// <summary>
        /// Builds in-memory StoryStatus assets, one per RollupState enum value. Each Oid id is the
        /// value's byte, Name holds the "RollupState'" localization key plus the enum name, and
        /// RollupState holds the byte. The card mapping in GetBoardTable builds the same Oids.
        /// </summary>
        protected override AssetList ReportingCategoriesColumnList() {
            AssetList result = new AssetList();
            IAssetType storyStatusType = _meta.GetAssetType("StoryStatus");
            foreach (var rollupState in Enum.GetValues(typeof(RollupState))) {
                StandardAsset newStoryStatus = new StandardAsset(new Oid(storyStatusType, (byte)rollupState));
                newStoryStatus.SetAttributeValue(storyStatusType.GetAttributeDefinition("Name"), "RollupState'" + (rollupState?.ToString()));
                newStoryStatus.SetAttributeValue(storyStatusType.GetAttributeDefinition("RollupState"), (byte)rollupState);
                result.Add(newStoryStatus);
            }
            return result;
        }

        /// <summary>
        /// Computed once and cached in _columnList. A pivot that is not StoryStatus uses the base
        /// list. Reporting mode uses the made-up rollup columns. Otherwise the list is the scheme
        /// statuses for the scope and current team.
        /// </summary>
        protected override AssetList ColumnList {
            get {
                if (_columnList != null) {
                    return _columnList;
                }

                if (ColumnByAttributeDefinition.RelatedAssetType != _meta.GetAssetType("StoryStatus")) {
                    _columnList = base.ColumnList;
                    return _columnList;
                }

                if (IsReportingCategories) {
                    _columnList = ReportingCategoriesColumnList();
                    return _columnList;
                }
                var statuses = _SchemeService.GetContextStatusList(ContextManager.ScopeContext, _storyBoardService.CurrentTeam);
                // The "none" column is an asset with no id, placed first so it shows as the
                // leftmost column.
                if (IncludeNoneColumn) {
                    statuses.Insert(0, new StandardAsset(_meta.GetAssetType("StoryStatus")));
                }
                _columnList = statuses;
                return _columnList;
            }
        }

        /// <summary>
        /// Builds three lookups for the client: group hash to card count total, status to group
        /// hash, and group hash to limit. Single-pivot groups are skipped. RawGroups still carries
        /// every active group, including skipped ones.
        /// </summary>
        protected virtual void RegisterWipGroup() {

            var _groups = _storyBoardService.ActiveWipGroup(ColumnOids.Select(x => x.Token).ToList());
            var columnWithWorkItemCountTuple = _storyBoardService.WorkitemCounts.ToList();
            var groupCount = new Dictionary<string, string>();
            var wipStatusGroups = new Dictionary<string, string>();
            var groupLookup = new Dictionary<string, string>();

            _groups.ForEach(wipGroup => {
                var hash = wipGroup.GetHashCode().ToString();
                // A one-status group needs no group entry; it has nothing to span.
                if (wipGroup.Oids.Count() == 1) {
                    return;
                }
                // get the statuses in this group or internally add a zero count status of that id
                // every registered wip group must have a full count states
                var matchingStatuses = new List<KeyValuePair<string, int>>();
                foreach (var item in wipGroup.Oids) {
                    var pair = columnWithWorkItemCountTuple.FirstOrDefault(kvp => kvp.Key == item);
                    // A KeyValuePair that was not found equals default, with a null key and zero,
                    // so any status with no count entry is counted as 0. For example, a group of
                    // s1 (3 cards) and s2 (no entry) totals 3.
                    if (pair.Equals(default(KeyValuePair<string, int>))) {
                        matchingStatuses.Add(new KeyValuePair<string, int>(item, 0));
                    }
                    else {
                        matchingStatuses.Add(pair);
                    }
                }

                // check for collisions, two groups that share a pivot(s)
                // for now we will just throw them all out:
                bool hasCollision = false;
                // The first group to claim a status keeps it. A later group that touches any
                // status already in wipStatusGroups is skipped whole and gets no count, status or
                // limit entries.
                matchingStatuses.ForEach(x => {
                    if (wipStatusGroups.ContainsKey(x.Key))
                        hasCollision = true;
                });
                if (hasCollision) {
                    return;
                }

                // global js groupCount[group.hash] = sum(group.statuses)
                groupCount.Add(hash, matchingStatuses.Sum(x => x.Value).ToString());

                // global js controlstStatusGroup[status] = group.hash
                matchingStatuses.ForEach(x => {
                    wipStatusGroups.Add(x.Key, hash);
                });
                // Stores the group's limit under its hash, next to its count in groupCount.
                groupLookup.Add(hash, wipGroup.Limit.ToString());
            });
            var districts = new GroupDictionaries() {
                RawGroups = _groups,
                StatusGroup = wipStatusGroups,
                GroupWip = groupLookup,
                GroupCount = groupCount
            };
            ScriptSite.RegisterScript("V1Next.Gadgets.Storyboard.RegisterWipGroupColumn(#)", districts);
        }

        /// <summary>
        /// Passes the service's per-status count dictionary to the client unchanged.
        /// </summary>
        protected virtual void RegisterWorkitemCounts() {
            IDictionary<string, int> workitemCounts = _storyBoardService.WorkitemCounts;
            ScriptSite.RegisterScript("V1Next.Gadgets.Storyboard.RegisterWorkitemCounts(#)", workitemCounts);
        }

        protected virtual void RegisterCardCounts() {
            // Passes the card-count flag together with this gadget's ID.
            ScriptSite.RegisterScript("V1Next.Gadgets.Storyboard.RegisterCardCounts(#,#)", _storyBoardService.IsCardCountEnabled, ID);
        }
        private void RegisterWipLimits() {
            // Passes the service's active WIP limits together with this gadget's ID.
            ScriptSite.RegisterScript("V1Next.Gadgets.Storyboard.RegisterWipLimits(#, #)", _storyBoardService.ActiveWipLimits, ID);
        }

        protected void ShowOnlySelectedOwnerCardsOnBoard() {
            // The filter path depends on whether a room context is set. Outside a room it reads
            // the planning story board owner filter; inside, the selected participant.
            var memberOid = ServiceLocator.Locator.Resolve<IFilterMeta>().GetResolver(ContextManager.RoomContext.IsNull ? "Planning/IterationCommon/StandupDashboard/StoryBoard/Filter/ShowOwner" : "TeamRoom/SelectedParticipant").LoadValue();
            // A stored value that starts with the reverse-polarity prefix tells the client to show
            // cards whose owner does not match.
            string equalOrNotEqual = memberOid.Length > 0 && memberOid[0] == FilterContextResolver.ReversePolarityPrefix ? "!=" : "=";
            ScriptSite.RegisterScript("V1Next.Gadgets.Storyboard.OwnerFilterHandler(#,#,#)", memberOid, equalOrNotEqual, ID);
        }

        protected void UpdateHighlightFilterLookup() {
            // The highlighted owner comes from the room or planning filter path, chosen the same
            // way as in the owner filter.
            string highlightedOwner = _filterManager.GetResolver(ContextManager.RoomContext.IsNull ? "Planning/IterationCommon/StandupDashboard/StoryBoard/Filter/HighlightOwner" : "TeamRoom/StoryBoard/Filter/HighlightOwner").LoadValue();
            ScriptSite.RegisterScript("V1Next.Common.Filters.UpdateHighlightFilterLookup(#,#)", ID, highlightedOwner);
        }
        private void ShowOnlyThresholdExceededCardsOnBoard() {
            // The threshold filter path follows the same room-or-planning rule. The card aging
            // flag goes with it so the client knows whether the filter applies.
            string thresholdExceeded = ContextManager.RoomContext.IsNull ? "Planning/IterationCommon/StandupDashboard/StoryBoard/Filter/ThresholdExceeded" : "TeamRoom/StoryBoard/Filter/ThresholdExceeded";
            string filterCardsThresholdExceeded = _filterManager.GetResolver(thresholdExceeded).LoadValue();
            ScriptSite.RegisterScript("V1Next.Gadgets.Storyboard.RegisterThresholdExceededFilter(#,#,#)", IsCardAgingEnabled, filterCardsThresholdExceeded, ID);
        }

        private string AddPolicyLink() {
            // An empty or missing policy gives an empty description; any other text is passed
            // through the rich text cleaner before display.
            string policy = _storyBoardService.PolicyDescription();
            PolicyViewModel model = new PolicyViewModel() { Description = !String.IsNullOrEmpty(policy) ? RichTextCleaner.CleanForDisplay(policy) : "", UserCanCustomize = _storyBoardService.CanMemberCustomizeBoard };
            ViewDataDictionary viewData = new ViewDataDictionary();
            viewData.Add("policy", model);
            // Renders the policy partial view to a string. ModifyTitleBar puts that string into
            // the title bar.
            string htmlForLink = RazorUtility.GetRazorViewAsString(viewData, "~/Views/StoryBoard/policy.cshtml");

            return htmlForLink;
        }
        protected override void DoOtherStuffWithDragAndDrop(GridTable table) {
            // These table-level handlers send drag marking and drop to the story board client
            // code.
            table.Attributes["ondragmarktarget"] = "V1Next.Gadgets.Storyboard.DragMarkTarget(marking, drag)";
            table.Attributes["ondragdrop"] = "V1Next.Gadgets.Storyboard.DragDrop(this,drag)";
        }

        /// <summary>
        /// The column pivot is whatever relation the story board service reports.
        /// </summary>
        protected override IAttributeDefinition ColumnByAttributeDefinition => _storyBoardService.PivotRelation;
        protected override IAttributeDefinition GroupByAttributeDefinition => _groupByAttributeDef ?? (_groupByAttributeDef = _storyBoardService.GroupByRelation);
        /// <summary>
        /// Cached after first read. IsEpicRollupGroupingStrategy depends on this value.
        /// </summary>
        protected Oid GroupByOid => _groupByOid ?? (_groupByOid = _storyBoardService.GroupByOid);
        protected override string BoardName => "StoryBoard";
        protected override bool HasMainCard => false;
        protected override bool HasRightSummary => false;

        IAssetType ColumnByAssetType => ColumnByAttributeDefinition.AssetType;
        IAssetType PrimaryWorkitemAssetType => _primaryWorkitemAssetType ?? (_primaryWorkitemAssetType = _meta.GetAssetType("PrimaryWorkitem"));
        /// <summary>
        /// The PrimaryWorkitem "Super" attribute. AddCellActions uses it as the row's initial value
        /// when rows are epics and no group-by attribute is set.
        /// </summary>
        IAttributeDefinition PrimaryWorkitemSuperDef => _primaryWorkitemSuperDef ?? PrimaryWorkitemAssetType.GetAttributeDefinition("Super");

        protected override String BoardResizeResolverPath {
            get {
                // Inside a room context the team room resize path is used; otherwise the planning
                // story board path.
                return (!ContextManager.RoomContext.IsNull) ? "TeamRoom/StoryBoard/Resize/" : "Planning/IterationCommon/StandupDashboard/StoryBoard/Resize/";
            }
        }

        protected override string GetColumnWidth(Oid oid, IList<Asset> relatedColumns) {
            // Every column gets an equal share, written as an invariant-culture percent with
            // spaces removed. For example, 4 columns give 0.25, formatted "25.00 %" and returned
            // as "25.00%".
            return (1f / relatedColumns.Count).ToString("P", System.Globalization.CultureInfo.InvariantCulture).Replace(" ", "");
        }

        /// <summary>
        /// Builds the title bar. It adds the filter panel and a menu with refresh, plus a customize
        /// action only when licensed. The title holds the localized name and a refresh icon. A
        /// full-screen button is added only in a room context. The menu and then the policy link go
        /// on the right.
        /// </summary>
        internal override void ModifyTitleBar(TitleBar titlebar) {
            AddFilterPanel(titlebar);
            FluffyActionMenu gadgetMenu = new FluffyActionMenu(ScriptSite) {
                MenuButtonType = ButtonClass.ButtonType.iconButton
            };

            gadgetMenu.AddAction(new RefreshGadgetAction(ID, _localizer));
            var isLicensed = LicensingSettings.IsLicensed(new LicenseQuery(LicenseDimension.Named, "StoryBoardCustomize"));
            if (isLicensed) {
                // Whether a member may actually customize comes from the service; the license
                // check above only decides whether the action is listed.
                gadgetMenu.AddAction(new MVCPagePopupAction("Customize", "StoryBoard", new Dictionary<string, object>(), _localizer.Resolve("Customize'Storyboard"), _storyBoardService.CanMemberCustomizeBoard, false, _localizer.Resolve("Storyboard'Customize'Header"), true, "preferences", true, true, ""));
            }
            V1Span refreshAction = new V1Span("iconButton standAlone");
            refreshAction.Attributes.Add("title", Global.Loc.Resolve("Tooltip'Refresh"));
            refreshAction.Attributes.Add("onclick", "V1.Gadgets.Refresh(event)");

            string title = _localizer.Resolve("Title'StoryBoard Status Summary");
            V1Svg svg = new V1Svg(new IconModel("refresh", _localizer.Resolve("Tooltip'Refresh"), "reload"));
            refreshAction.Add(svg);

            V1Span titleWrap = new V1Span { title };

            V1Span titleContainer = new V1Span();

            titleContainer.Add(titleWrap);
            titleContainer.Add(refreshAction);

            titlebar.Title = titleContainer;
            if (!ContextManager.RoomContext.IsNull)
                titleContainer.Add(AddFullScreenModeButton(titlebar.ID));
            titlebar.AddRight(gadgetMenu);

            titlebar.AddRight(AddPolicyLink());
        }
        protected override IQueryResult ExecuteQuery() {
            // The query comes from the saved settings and column selection. The lines below narrow
            // it and add selections before the grouping strategy runs it.
            IQuery2 query = QuerySettingsBuilder.BuildQuery(Settings.Query, Settings.Query.ColumnSelectionToken);
            // Only concrete subtypes of the pivot asset type that the visibility manager allows
            // are kept. They become an AssetType equality term.
            var types = ColumnByAssetType.ConcreteAssetTypes.Where(type => _visibilityManager.IsVisible(type)).ToList();
            query.Filter2.AddOperatorTerm(OpType.Equal, true, ColumnByAssetType.GetAttributeDefinition("AssetType"), types);
            SelectedNeededAttributes(query);
            _storyBoardColorService.AddColorByFieldTo(query);
            // The grouping strategy executes the query, so row grouping can shape the result.
            return MyGroupingStrategy.ExecuteQuery(query);
        }
        /// <summary>
        /// Selects what the board and its cards read. The pivot value and default order come first.
        /// A StoryStatus pivot also gets its RollupState, which the reporting-mode mapping in
        /// GetBoardTable reads.
        /// </summary>
        private void SelectedNeededAttributes(IQuery2 storyQuery) {
            storyQuery.Select(ColumnByAttributeDefinition);
            storyQuery.Select(ColumnByAssetType.DefaultOrderByAttribute);
            if (ColumnByAttributeDefinition.RelatedAssetType == _meta.GetAssetType("StoryStatus")) {
                storyQuery.Select(_meta.GetAttributeDefinition(ColumnByAttributeDefinition.Token + ".RollupState"));
            }
            storyQuery.Select(ColumnByAssetType.GetAttributeDefinition("Scope.Scheme"));

            // Column and cycle age attributes, and their cycle range context, are requested only
            // when card aging is on.
            if (IsCardAgingEnabled) {
                storyQuery.Select(CardAsset.ColumnAgeAttributeDefinition(ColumnByAttributeDefinition));
                SelectCycleAge(storyQuery);
            }
            // Card fields, including a count of blocking issues that are not Closed, and team
            // process data.
            storyQuery.Selection.Add(new AttributeSelection("Name,Owners,Number,BlockingIssues[AssetState!='Closed'].@Count,Team," +
                                                            "Team.HasProcess", ColumnByAssetType));

            AddSelectionsForCustomColumns(storyQuery, _storyBoardService);
        }

        /// <summary>
        /// Adds cycle age and in-cycle attributes and supplies the $CycleStart and $CycleEnd
        /// context values from the service's cycle range.
        /// </summary>
        private void SelectCycleAge(IQuery2 storyQuery) {
            storyQuery.Select(CardAsset.CycleAgeAttributeDefinition(ColumnByAttributeDefinition));
            storyQuery.Select(CardAsset.IsInCycleAttributeDefinition(ColumnByAttributeDefinition));

            ICycleRange cycleRange = _storyBoardService.CycleRange;
            storyQuery.FilterContext.Add("$CycleStart", cycleRange.Start);
            storyQuery.FilterContext.Add("$CycleEnd", cycleRange.End);
        }

        protected override Controls.IRenderable CreatePagerControl() {
            // An empty container, so the board shows no paging control.
            return new V1Container();
        }

        /// <summary>
        /// After base configuration, when filtering by workitem type is disabled: each filter
        /// applicator that accepts an AssetType-equals-PrimaryWorkitem term is checked. If its
        /// stored value differs from the pivot asset type's token, the term is saved to it.
        /// </summary>
        protected override void InternalConfigure() {
            base.InternalConfigure();
            bool isFilteringByWorkitemTypeDisabled = _storyBoardService.IsFilteringByWorkitemTypeDisabled();
            if (isFilteringByWorkitemTypeDisabled) {
                QueryFilter.Term testTerm = new QueryFilter.Term(PrimaryWorkitemAssetType.GetAttributeDefinition("AssetType"), true, PrimaryWorkitemAssetType);
                foreach (string key in Settings.Query.FilterApplicators) {
                    IFilterApplicator filterApplicator = _filterManager.GetFilterApplicator(key);
                    if (filterApplicator.CanApplyTerm(testTerm)) {
                        string resolverKey = filterApplicator.GetResolverKey(null);
                        IFilterResolver resolver = _filterManager.GetResolver(resolverKey);
                        string currentValue = resolver.LoadValue();

                        if (currentValue != ColumnByAttributeDefinition.AssetType.Token) {
                            filterApplicator.TryToSaveToResolver(testTerm);
                        }
                    }
                }
            }
        }

        protected override GridRow AddGroupByRowTo(GridTable gridTable, Asset rowAsset, int colspan) {
            // Row header rows are built by the current grouping strategy.
            return MyGroupingStrategy.AddGroupRow(gridTable, rowAsset, colspan);
        }

        protected override void CreateCards(V1Div cardsWrapper, AssetList list) {
            list.ForEach(item => {
                // Cards are added in list order, one per asset.
                cardsWrapper.AddControl(CreateCard(item, list));
            });
        }

        /// <summary>
        /// Each card is its own StoryBoardCardGadget, created through GadgetParameters with the
        /// story Oid, this board's ID and its name. The asset is then set directly, so the card has
        /// its data from the start.
        /// </summary>
        protected override object CreateCard(Asset item, AssetList siblings) {
            Hashtable gadgetSettings = new Hashtable() { { "StoryOid", item.Oid.Token }, { "BoardGadgetId", ID }, { "BoardName", BoardName } };
            var parameters = new GadgetParameters(gadgetSettings) { GadgetType = typeof(StoryBoardCardGadget) };
            StoryBoardCardGadget storyBoardCardGadget = (StoryBoardCardGadget)parameters.Gadget;
            storyBoardCardGadget.SetAsset(item);
            return storyBoardCardGadget;
        }

        protected override void AddRows(BoardTable taskBoardTable, IEnumerable<Asset> valuesInBoardItems) {
            // The grouping strategy chooses the row assets before the base board adds them.
            base.AddRows(taskBoardTable, MyGroupingStrategy.GetRowAssets(valuesInBoardItems));
        }

        protected override string GetColumnName(Asset columnKey) {
            // Made-up rollup columns show the localized rollup label. The none column has a null
            // Oid, so it keeps the base name.
            if (columnKey.AssetType == _meta.GetAssetType("StoryStatus") && IsReportingCategories && !columnKey.Oid.IsNull) {
                return _localizer.Resolve("RollupState'" + (columnKey.GetAttributeValue("RollupState"))?.ToString());
            }
            return base.GetColumnName(columnKey);
        }

        protected string GetGroupName(Asset groupKey) {
            // In reporting mode with StoryStatus grouping this is the localized rollup label;
            // otherwise it is the value of the asset's name attribute.
            if (GroupByAttributeDefinition.RelatedAssetType == _meta.GetAssetType("StoryStatus") && IsReportingCategories) {
                return _localizer.Resolve("RollupState'" + (groupKey.GetAttributeValue("RollupState"))?.ToString());
            }
            return groupKey.GetAttribute(groupKey.AssetType.NameAttribute).Value.ToString();
        }

        /// <summary>
        /// Adds add-story and add-defect links to a cell and sets the cell's hover and drag
        /// handlers. Each link carries, as preset values, the column's Oid for the pivot attribute
        /// and the row's Oid for the grouping attribute.
        /// </summary>
        protected override void AddCellActions(Asset rowAsset, Asset columnAsset, GridCell assetRowCell) {
            V1Div wrapper = new V1Div("asset-actions");
            // The project is the room context when there is one, else the default scope. With
            // Scope grouping the row's own Oid is used instead.
            Oid currentProjectOid = ContextManager.RoomContext.IsNull ? ContextManager.DefaultScope : ContextManager.RoomContext;
            if (GroupByAttributeDefinition != null && GroupByAttributeDefinition.RelatedAssetType == _meta.GetAssetType("Scope"))
                currentProjectOid = rowAsset.Oid;

            OidCollection filterBubbles = new OidCollection(FilterBubbleList.Oids);
            FilterBubbleContext filterBubbleContext = new FilterBubbleContext(FilterBubbleList);
            filterBubbleContext.AddInitialAttributeValue(new AssetInitialValue { AttributeDefinition = ColumnByAttributeDefinition, Value = columnAsset.Oid.Token });
            IAttributeDefinition groupingAttribute = GroupByAttributeDefinition;
            // Epic rows have no group-by attribute, so a real epic row falls back to the Super
            // attribute.
            if (GroupByAttributeDefinition == null && IsEpicRollupGroupingStrategy) {
                if (!rowAsset.Oid.IsNull) {
                    groupingAttribute = PrimaryWorkitemSuperDef;
                }
            }
            // The none row has a null Oid, so it adds no grouping preset.
            if (!rowAsset.Oid.IsNull && groupingAttribute != null) {
                filterBubbleContext.AddInitialAttributeValue(new AssetInitialValue { AttributeDefinition = groupingAttribute, Value = rowAsset.Oid.Token });
            }

            // The presets are serialized to JSON and URI-escaped, so they can go into the
            // data-href query string.
            string encodedAttributeValues = Uri.EscapeDataString(JsonConvert.SerializeObject(filterBubbleContext.GetInitialValuesTable()));
            string encodedModalConfig = Uri.EscapeDataString(DetailGadget.GetModalConfig("Title'Story", "new-story", _localizer, false));

            var itemIcon = Locator.Resolve<IAssetIconService>();
            var icon = itemIcon.GetAssetIcon("Story", null, null, _localizer.Resolve("Link'Add New Story"));
            V1Link newStoryAction = new V1Link("story");
            newStoryAction.Attributes.Add("_handler", "quick");
            newStoryAction.Attributes.Add("data-href", "contextmodal:Gadgets/AddNewAsset/DropDown/Controls/AddStoryTeamRoom?oid=" + currentProjectOid + "&ContextBubble=" + filterBubbles.ToString(",") + "&config=" + encodedModalConfig + "&FilterAttributeValues=" + encodedAttributeValues);
            newStoryAction.Add(icon);
            wrapper.Add(newStoryAction);

            // The defect link is added only when the Defect type is visible. It reuses the same
            // presets and context bubble.
            if (Visibility.VisibilityExtensions.IsAssetTypeVisible("Defect")) {
                var icon2 = itemIcon.GetAssetIcon("Defect", null, null, _localizer.Resolve("Link'Add New Defect"));
                string encodedModalConfigDefect = Uri.EscapeDataString(DetailGadget.GetModalConfig("Title'Defect", "new-defect", _localizer, false));
                V1Link newDefectAction = new V1Link("defect");
                newDefectAction.Attributes.Add("_handler", "quick");
                newDefectAction.Attributes.Add("data-href", "contextmodal:Gadgets/AddNewAsset/DropDown/Controls/AddDefectTeamRoom?oid=" + currentProjectOid + "&ContextBubble=" + filterBubbles.ToString(",") + "&config=" + encodedModalConfigDefect + "&FilterAttributeValues=" + encodedAttributeValues);
                newDefectAction.Add(icon2);
                wrapper.Add(newDefectAction);
            }

            // On the new board the hover handlers and a plus icon go on the action wrapper;
            // otherwise the handlers go on the whole cell.
            if (IsNewBoard) {
                V1Svg plus = new V1Svg(new IconModel("add"));
                wrapper.Add(plus);
                wrapper.Attributes.Add("onmouseover", "V1Next.Gadgets.Boards.ShowAssetActions(this)");
                wrapper.Attributes.Add("onmousedown", "V1Next.Gadgets.Boards.ShowAssetActions(this)");
                wrapper.Attributes.Add("onmouseout", "V1Next.Gadgets.Boards.HideAssetActions(this)");
            }
            else {
                assetRowCell.Attributes.Add("onmouseover", "V1Next.Gadgets.Boards.ShowAssetActions(this)");
                assetRowCell.Attributes.Add("onmousedown", "V1Next.Gadgets.Boards.ShowAssetActions(this)");
                assetRowCell.Attributes.Add("onmouseout", "V1Next.Gadgets.Boards.HideAssetActions(this)");
            }

            assetRowCell.Add(wrapper);

            // These drag handlers let the cell take dropped cards, sending marking and drop to the
            // story board client code.
            assetRowCell.Attributes.Add("data-trackingid", "story-board-column-dropzone");
            assetRowCell.Attributes.Add("ondragenter", "V1.Html.Drag.Enter(event, this, 'V1.Gadgets.TaskBoard.DragTarget(drag,bottomelement,this,pagex,pagey)', 'V1Next.Gadgets.Storyboard.DragMarkTarget(marking, drag)')");
            assetRowCell.Attributes.Add("ondragover", "V1.Html.Drag.Over(event, this, 'V1.Gadgets.TaskBoard.DragTarget(drag,bottomelement,this,pagex,pagey)', 'V1Next.Gadgets.Storyboard.DragMarkTarget(marking, drag)')");
            assetRowCell.Attributes.Add("ondragleave", "V1.Html.Drag.Leave(event, this)");
            assetRowCell.Attributes.Add("ondragend", "V1.Html.Drag.End(event, 'V1Next.Gadgets.Storyboard.DragMarkTarget(marking, drag)')");
            assetRowCell.Attributes.Add("ondrop", "V1.Html.Drag.Drop(event, 'V1Next.Gadgets.Storyboard.DragDrop(this,drag)', 'V1Next.Gadgets.Storyboard.DragMarkTarget(marking, drag)')");
        }
    }
}
