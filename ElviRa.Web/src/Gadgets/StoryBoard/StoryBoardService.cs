/*
 * Abstract base for the story board's server-side settings. It reads the board configuration
 * stored for the subclass's CustomizationKey and, when the current team has a process, overlays
 * that team's configuration on status-related settings. From this it builds the pivot lists: each
 * visible list-valued relation with its values, WIP limits, thresholds and cycle-range markers. It
 * also builds the group-by choices and WIP groupings, and counts open workitems per pivot value
 * through grouped queries. Configuration, the team flag, the team configuration and the pivot
 * lists are loaded lazily on first use and then reused for the life of the instance.
 */
using System.Collections.Generic;
using System.Linq;
using ElviRa.Meta;
using ElviRa.Utility;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Config;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Filters;
using ElviRa.Web.Gadgets.Boards;
using ElviRa.Web.Util;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.Gadgets.StoryBoard {
    /// <summary>
    /// Subclasses supply CurrentIteration, CurrentTeam, CustomizationKey and
    /// CanMemberCustomizeBoard. The cached fields are filled on first read and never cleared, so if
    /// the key or team changes on the same instance, the values already loaded are still used.
    /// </summary>
    public abstract class StoryBoardService: IStoryBoardService, IBasicBoardService, ICustomColumnConfiguration {
        private readonly IBoardConfigService _boardConfigService;
        protected readonly IMetaModel _meta;
        protected readonly IContextManager _contextManager;
        protected readonly IDataRetriever _services;
        protected readonly ISecurityProvider _securityProvider;
        protected readonly IFilterMeta _filterMeta;
        private readonly IColumnManager _columnManager;
        protected readonly ILocalizer _localizer;
        private readonly ISchemeService _schemeService;
        private readonly ITeamProcessService _teamProcessService;
        private readonly IVisibility<IAttributeDefinition> _attributeDefinitionVisibility;
        /// <summary>
        /// Lazily loaded board configuration; the Config property fills it.
        /// </summary>
        private StoryBoardConfig _config;
        /// <summary>
        /// Nullable so that a computed false is cached as well; null means HasProcess has not been
        /// asked yet.
        /// </summary>
        private bool? _usingTeamConfig;
        /// <summary>
        /// Lazily loaded configuration keyed by the current team's token; the TeamConfig property
        /// fills it.
        /// </summary>
        private StoryBoardConfig _teamConfig;
        /// <summary>
        /// Cache for WorkitemCountAttribute, resolved from a token that depends on PivotRelation at
        /// first access.
        /// </summary>
        private IAttributeDefinition _workitemCountAttribute;

        protected StoryBoardService(IBoardConfigService boardConfigService, IMetaModel meta, IContextManager context, IDataRetriever services,
            ISecurityProvider securityProvider, IFilterMeta filterManager, IColumnManager columnManager, ILocalizer localizer, 
                ISchemeService schemeService, ITeamProcessService teamProcessService, IVisibility<IAttributeDefinition> attributeDefinitionVisibility) {
            _localizer = localizer;
            _boardConfigService = boardConfigService;
            _meta = meta;
            _securityProvider = securityProvider;
            _filterMeta = filterManager;
            _contextManager = context;
            _services = services;
            _columnManager = columnManager;
            _schemeService = schemeService;
            _teamProcessService = teamProcessService;
            _attributeDefinitionVisibility = attributeDefinitionVisibility;
        }

        protected OidCollection ScopeContext {
            get { return _contextManager.ScopeContext; }
        }

        public Oid PrimaryScopeContext {
            get { return _contextManager.PrimaryScopeContext; }
        }

        /// <summary>
        /// A new ScopeAmbit over the primary scope on each read; every visibility check in this
        /// class (attributes, asset types, columns) is made against it.
        /// </summary>
        protected Ambit CustomizationAmbit {
            get { return new ScopeAmbit(PrimaryScopeContext); }
        }

        public BoardType BoardType {
            get { return BoardType.StoryBoard; }
        }

        public abstract Oid CurrentIteration { get; }

        public abstract Oid CurrentTeam { get; }

        public abstract bool CanMemberCustomizeBoard { get; }

        /// <summary>
        /// Loaded once per instance using CustomizationKey and the board type's name. Because of
        /// the ?? assignment, a null result is not cached and would be fetched again on the next
        /// read.
        /// </summary>
        protected StoryBoardConfig Config {
            get { return _config ?? (_config = _boardConfigService.GetConfigFor<StoryBoardConfig>(CustomizationKey, BoardType.StoryBoard.ToString())); }
        }

        /// <summary>
        /// True when the team service reports a process for CurrentTeam. Only then are TeamConfig
        /// values merged into WIP groupings, WIP limits for Status, thresholds and the Status cycle
        /// range.
        /// </summary>
        public bool UsingTeamConfig {
            get {
                if (!_usingTeamConfig.HasValue)
                    _usingTeamConfig = _teamProcessService.HasProcess(CurrentTeam);
                return _usingTeamConfig.Value;
            }
        }

        /// <summary>
        /// Dereferences CurrentTeam.Token, so it needs a non-null team. Every read of this property
        /// in this class is guarded by UsingTeamConfig.
        /// </summary>
        protected StoryBoardConfig TeamConfig {
            get { return _teamConfig ?? (_teamConfig = _boardConfigService.GetConfigFor<StoryBoardConfig>(CurrentTeam.Token, BoardType.StoryBoard.ToString())); }
        }

        /// <summary>
        /// Uses the configured pivot attribute if there is one; otherwise the board pivots on
        /// PrimaryWorkitem.Status.
        /// </summary>
        public IAttributeDefinition PivotRelation {
            get { return Config.PivotRelationAttribute ?? _meta.GetAttributeDefinition(StatusRelationship); }
        }
        
		/// <summary>
		/// Recomputed on each read through GetWipLimits, so team limits apply when the pivot is
		/// Status.
		/// </summary>
		public IDictionary<string,int> ActiveWipLimits {
            get { return GetWipLimits(PivotRelation); }
        }

        /// <summary>
        /// Returns null instead of the configured attribute when that attribute is hidden in the
        /// customization ambit, so hidden attributes are never offered as the current colour-by
        /// choice.
        /// </summary>
        public IAttributeDefinition ColorByRelation {
            get { return IsDefinitionVisible(Config.ColorByAttribute) ? Config.ColorByAttribute : null; }
        }

        public Oid GroupByOid {
            get { return Config.GroupByOid; }
        }

        /// <summary>
        /// Same visibility rule as ColorByRelation, applied to the configured group-by attribute.
        /// </summary>
        public IAttributeDefinition GroupByRelation {
            get { return IsDefinitionVisible(Config.GroupByAttribute) ? Config.GroupByAttribute : null; }
        }

        /// <summary>
        /// Left outer GroupJoin on Heading. Each available pivot list is kept. When an extra list
        /// has the same heading, its items are appended through Merge. Extra lists whose heading
        /// matches no pivot list are dropped. The extras use PrimaryWorkitem's display name as
        /// heading, so epics, epic types, themes, scope, team and release end up in the
        /// PrimaryWorkitem list after its list attributes.
        /// </summary>
        public IList<StoryBoardPivotList> GetAvailableGroupByRelations() {
            return GetAvailablePivotLists()
                .GroupJoin(GetExtraGroupByRelations(), a => a.Heading, b => b.Heading, (a, bs) => Merge(bs.FirstOrDefault(), a))
                .ToList();
        }

        /// <summary>
        /// Builds a new list object instead of changing a, so the cached pivot lists keep their
        /// original items. When b is null (no matching extra list), a is returned unchanged.
        /// </summary>
        private static StoryBoardPivotList Merge(StoryBoardPivotList b, StoryBoardPivotList a) {
            return b != null ? new StoryBoardPivotList {
                Heading = a.Heading,
                HeadingLocalized = a.HeadingLocalized,
                Items = a.Items.Concat(b.Items).ToList()
            } : a;
        }

        public bool ReverseOrder {
            get { return Config.GroupByOrder == Order.Descending; }
        }

        /// <summary>
        /// When unset, this follows the sort direction: a descending group-by puts the "none" group
        /// at the bottom, an ascending one puts it at the top.
        /// </summary>
        public bool IsNoneGroupedOnBottom {
            get { return Config.IsNoneGroupedOnBottom ?? ReverseOrder; }
        }

        /// <summary>
        /// The one pivot token for which team configuration can replace board configuration (WIP
        /// limits, WIP groupings, cycle range).
        /// </summary>
        private static readonly string StatusRelationship = "PrimaryWorkitem.Status";
        /// <summary>
        /// Compared with attribute Name rather than token, so a Status relation on any asset type
        /// is served from the scheme's status list.
        /// </summary>
        private static readonly string StatusRelationName = "Status";

        public IDictionary<string, string> LocalizedStaticValues {
            get { return GetLocalizedStaticValues(); }
        }

        /// <summary>
        /// Built fresh on each read; each client-side key maps to a resolved localized string.
        /// Dictionary.Add throws if a key is repeated.
        /// </summary>
        private IDictionary<string, string> GetLocalizedStaticValues() {            
            Dictionary<string, string> toolTips = new Dictionary<string, string>();

            toolTips.Add("Board'Customize'GroupBy", _localizer.Resolve("Storyboard'Customize'GroupBy"));
            toolTips.Add("Board'Customize'NoneGroupedOnBottom", _localizer.Resolve("Storyboard'Customize'NoneGroupedOnBottom"));
            toolTips.Add("Board'Customize'GroupByOrder", _localizer.Resolve("Storyboard'Customize'GroupByOrder"));
            toolTips.Add("Board'Customize'None", _localizer.Resolve("Storyboard'Customize'None"));
            toolTips.Add("Board'Customize'ListChooserPrompt", _localizer.Resolve("Storyboard'Customize'ListChooserPrompt"));
            toolTips.Add("Board'Customize'GroupByListType'Error", _localizer.Resolve("Storyboard'Customize'GroupByListTypeCustomize'GroupByListType'Error'Error"));
            toolTips.Add("Board'Customize'RelationListType'RollupState'Error", _localizer.Resolve("Storyboard'Customize'ColumnBy'RollupState"));
            toolTips.Add("RollupState'Label", _localizer.Resolve("RollupState'Label"));
            toolTips.Add("CardCount'Label", _localizer.Resolve("CardCount'Label"));

            return toolTips;
        }

        public WipLimitGroupingList WipLimitGroupings {
            get { return Config.WipLimitGroups; }
        }

        /// <summary>
        /// Starts from a copy of the board's groupings. If the team configuration has a grouping
        /// for the Status pivot, the board's Status groupings are removed and all team groupings
        /// are appended. For example, board [Status, Priority] and team [Status] give [Priority,
        /// Status(team)]. A team configuration without a Status entry changes nothing.
        /// </summary>
        public List<UIWipGrouping> WipLimitGroupConfigs {
            get {
                List<UIWipGrouping> configs = new List<UIWipGrouping>(Config.WipLimitGroupConfigs);
                if (UsingTeamConfig && !TeamConfig.WipLimitGroupConfigs.IsEmpty()) {
                    if(TeamConfig.WipLimitGroupConfigs.Exists(config => config.PivotName == StatusRelationship))
                        configs = configs.Where(config => config.PivotName != StatusRelationship).Concat(TeamConfig.WipLimitGroupConfigs).ToList();
                }
                return configs;
            }
        }

        /// <summary>
        /// Looks up the grouping for the current pivot token. With none, an empty list is returned;
        /// otherwise its groupings are prepared against the given column tokens.
        /// </summary>
        public List<WipLimitGrouping> ActiveWipGroup(List<string> columnList) {
            var activeGroupings = WipLimitGroupConfigs.ByPivotRelationToken(PivotRelation.Token);
            return activeGroupings == null ? new List<WipLimitGrouping>() : activeGroupings.Groupings.PrepareGroups(columnList);
        }

        /// <summary>
        /// Team limits are used only when the team has a process and the requested relation is
        /// Status; any other relation reads board limits. FirstOrDefault on a missing key gives a
        /// default pair whose Value is null, and that is replaced with an empty dictionary, so
        /// callers never receive null.
        /// </summary>
        public IDictionary<string, int> GetWipLimits(IAttributeDefinition pivotRelation) {
            var wipLimits = UsingTeamConfig && pivotRelation.Token == StatusRelationship
                                ? TeamConfig.WipLimits.FirstOrDefault(x => x.Key == pivotRelation.Token).Value
                                : Config.WipLimits.FirstOrDefault(x => x.Key == pivotRelation.Token).Value;
            if (wipLimits == null)
                wipLimits = new Dictionary<string, int>();
            return wipLimits;
        }

        /// <summary>
        /// Copies the board thresholds, then overwrites them key by key with every team threshold,
        /// not only those for Status. For example, board {A:3, B:5} and team {B:2, C:4} give {A:3,
        /// B:2, C:4}.
        /// </summary>
        public IDictionary<string, int> Thresholds {
            get {
                Dictionary<string, int> threshholds = new Dictionary<string, int>(Config.Thresholds);
                if (UsingTeamConfig && !TeamConfig.Thresholds.IsEmpty())
                    foreach (KeyValuePair<string, int> kvp in TeamConfig.Thresholds)
                        threshholds[kvp.Key] = kvp.Value;
                return threshholds;
            }
        }

        public bool IsRollupState {
            get {
                return Config.IsRollupState;
            }
        }

        public bool IsCardCountEnabled {
            get {
                return Config.IsCardCountEnabled;
            }
        }

        /// <summary>
        /// An unset value counts as disabled.
        /// </summary>
        public bool IsCardAgingEnabled {
            get {
                return Config.IsCardAgingEnabled ?? false;
            }
        }

        public string PolicyDescription() {
            return Config.PolicyDescription;
        }

        /// <summary>
        /// Runs a new grouped query on every read, limited to CurrentIteration when there is one;
        /// results are not cached.
        /// </summary>
        public IDictionary<string, int> WorkitemCounts {
            get { return GetWorkitemCountsQueryResult(WorkitemCountsQuery); }
        }

        /// <summary>
        /// Same grouping and filters as WorkitemCounts, but $Timebox is left out of the filter
        /// context.
        /// </summary>
        public IDictionary<string, int> IterationlessWorkitemCounts {
            get { return GetWorkitemCountsQueryResult(IterationlessWorkitemCountsQuery); }
        }

        protected IAttributeDefinition WorkitemCountAttribute {
            get { return _workitemCountAttribute ?? (_workitemCountAttribute = _meta.GetAttributeDefinition(WorkitemCountAttributeDefinitionToken)); }
        }

        private string WorkitemCountAttributeDefinitionToken {
            get {
                return PivotRelation.ReciprocalRelation.Token + 
                    "[Scope=$ScopeContext;Timebox=$Timebox;AssetState!='Closed';AssetType=$LicensedAssetTypes;Team=$Team].@Count";
            }
        }
        public abstract string CustomizationKey { get; }

        protected virtual Query2 IterationlessWorkitemCountsQuery {
            get { return GetWorkitemCountsQuery(); }
        }

        /// <summary>
        /// The $Timebox key is set only when CurrentIteration is non-null, because
        /// SetQueryFilterContext skips null values.
        /// </summary>
        protected virtual Query2 WorkitemCountsQuery {
            get {
                Query2 query = GetWorkitemCountsQuery();
                SetQueryFilterContext(query, "$Timebox", CurrentIteration);
                return query;
            }
        }

        /// <summary>
        /// A null value leaves the key unset instead of storing null in the filter context.
        /// </summary>
        protected static void SetQueryFilterContext(IQuery2 query, string key, object value) {
            if(value != null)
                query.FilterContext[key] = value;
        }

        /// <summary>
        /// True only when the pivot relation is not derived from a base definition and its owning
        /// asset type reports no sub-types.
        /// </summary>
        public bool IsFilteringByWorkitemTypeDisabled() {
            return PivotRelation.Base == null && !PivotRelation.AssetType.HasTypes;
        }

        /// <summary>
        /// Built once and stored in the public _listOfPivotLists; setting that property to null
        /// forces a rebuild. There is one list per asset type: PrimaryWorkitem first, then each
        /// type in its AssetTypes.
        /// </summary>
        public IList<StoryBoardPivotList> GetAvailablePivotLists() {
            if (_listOfPivotLists == null)
                _listOfPivotLists = new List<IAssetType>(AssetTypesMeAndDownOnce(PrimaryWorkitemAsset))
                    .Select(RetrieveVisibleListsAndValuesFor)
                    .ToList();
            return _listOfPivotLists;
        }

        /// <summary>
        /// Produces a single list under PrimaryWorkitem's display name, with items in this order:
        /// epics, every open epic category, themes, scope, team, release. Only the epic category
        /// items come from a query; the others carry no values.
        /// </summary>
        public IList<StoryBoardPivotList> GetExtraGroupByRelations() {
            List<StoryBoardPivotListItem> items = new List<StoryBoardPivotListItem>();
            items.Add(RetrieveEpics());
            items.AddRange(RetrieveEpicTypes());
            items.Add(RetrieveThemes());
            items.Add(RetrieveScopes());
            items.Add(RetrieveTeam());
            items.Add(RetrieveRelease());
            StoryBoardPivotList pivotList = new StoryBoardPivotList() {
                Heading = PrimaryWorkitemAsset.DisplayName,
                HeadingLocalized = _localizer.Resolve(PrimaryWorkitemAsset.DisplayName),
                Items = items,
            };
            return new List<StoryBoardPivotList> {pivotList};
        }

        /// <summary>
        /// The given type followed by the types in its AssetTypes collection; that collection is
        /// not searched further.
        /// </summary>
        private IEnumerable<IAssetType> AssetTypesMeAndDownOnce(IAssetType assetType) {
            return assetType.Concat(assetType.AssetTypes);
        }

        /// <summary>
        /// Copy of the board's cycle ranges. Only the Status entry is replaced, and only when the
        /// team configuration defines one.
        /// </summary>
        public IDictionary<string, CycleRange> AvailableCycleRanges {
            get {
                Dictionary<string, CycleRange> ranges = new Dictionary<string, CycleRange>(Config.CycleRanges);
                if (UsingTeamConfig && !TeamConfig.CycleRanges.IsEmpty() && TeamConfig.CycleRanges.ContainsKey(StatusRelationship))
                    ranges[StatusRelationship] = TeamConfig.CycleRanges[StatusRelationship];
                return ranges;
            }
        }

        /// <summary>
        /// Falls back to a range whose start and end are both the null oid's token, so no real
        /// value compares equal to either end.
        /// </summary>
        public ICycleRange CycleRange {
            get {
                var cycleRange = AvailableCycleRanges.FirstOrDefault(x => x.Key == PivotRelation.Token).Value;
                return cycleRange ?? new CycleRange(Oid.Null.Token, Oid.Null.Token, 0);
            }
        }

        private IAssetType PrimaryWorkitemAsset {
            get { return _meta.GetAssetType("PrimaryWorkitem"); }
        }

        private IAssetType ListAsset {
            get { return _meta.GetAssetType("List"); }
        }

        /// <summary>
        /// Makes one item for each pivotable, visible list attribute on the type. Every item marks
        /// cycle start and end using the range configured for the current PivotRelation. Selected,
        /// colour-by and group-by flags come from comparing each definition with the current
        /// choices.
        /// </summary>
        private StoryBoardPivotList RetrieveVisibleListsAndValuesFor(IAssetType assetType) {
            var allCycleRanges = AvailableCycleRanges;            
            var listAttributes = RetrieveAllVisibleListAttributesOn(assetType);
            var pivotListItems = listAttributes.Select(relationDef => {
                var listValues = RetrieveValuesDefinedIn(
                    relationDef, 
                    allCycleRanges.FirstOrDefault(x => x.Key == PivotRelation.Token).Value);

                // Without a current team, a Status list that contains team-specific values is cut
                // down to values with a null Team, and the item is flagged as a team-on-board
                // item. For example, statuses {Open, Done, TeamX:Review} give {Open, Done} with
                // IsTeamOnBoard true.
                bool isTeamOnBoard = false;
                if (relationDef.Name == StatusRelationName && CurrentTeam == null) {
                    if (listValues.Any(value => !value.Team.IsNull)) {
                        listValues = listValues.Where(value => value.Team.IsNull);
                        isTeamOnBoard = true;
                    }
                }

                string columnName = Helper.ColumnName(relationDef);
                return new StoryBoardPivotListItem {
                    DisplayName = columnName,
                    DisplayNameLocalized = _localizer.Resolve(columnName),
                    Relation = relationDef.Token,
                    Values = listValues,
                    Selected = relationDef == PivotRelation,
                    IsColorBy = relationDef == ColorByRelation,
                    IsGroupBy = relationDef == GroupByRelation,
                    IsTeamOnBoard = isTeamOnBoard,
                    ShowNone = true
                };
            }).ToList();

            return new StoryBoardPivotList {
                Heading = assetType.DisplayName,
                HeadingLocalized = _localizer.Resolve(assetType.DisplayName),
                Items = pivotListItems
            };
        }

        /// <summary>
        /// Epic pivot through the Super relation. It has no values, and unlike the theme, scope,
        /// release and team items it can be flagged as the colour-by choice.
        /// </summary>
        private StoryBoardPivotListItem RetrieveEpics() {
            var epicAttribute = PrimaryWorkitemAsset.GetAttributeDefinition("Super");
            return new StoryBoardPivotListItem {
                DisplayName = epicAttribute.DisplayName,
                DisplayNameLocalized = _localizer.Resolve(epicAttribute.DisplayName),
                Relation = epicAttribute.Token,
                Values = new List<StoryBoardPivotListValue>(),
                Selected = epicAttribute == PivotRelation,
                IsColorBy = epicAttribute == ColorByRelation,
                IsGroupBy = epicAttribute == GroupByRelation,
                ShowNone = true
            };
        }

        /// <summary>
        /// Queries open List assets of type EpicCategory that are selected in schemes of the
        /// primary scope only, sorted ascending by default order. Each becomes an item whose
        /// Relation is the asset's oid token. Such an item is never selected or colour-by, and is
        /// group-by only when its oid equals GroupByOid.
        /// </summary>
        private IEnumerable<StoryBoardPivotListItem> RetrieveEpicTypes() {
            List<StoryBoardPivotListItem> epicTypes = new List<StoryBoardPivotListItem>();
            Query2 query = new Query2(ListAsset) {
                Selection = new AttributeSelection { ListAsset.NameAttribute, ListAsset.IDAttribute },
                OrderBy = new OrderBy(ListAsset.DefaultOrderByAttribute, Order.Ascending)
            };
            query.Filter2.AddOperatorTerm(OpType.Equal, true, ListAsset.GetAttributeDefinition("AssetType"), _meta.GetAssetType("EpicCategory"));
            query.Filter2.AddOperatorTerm(OpType.Equal, false, ListAsset.GetAttributeDefinition("AssetState"), AssetState.Closed);
            query.Filter2.AddOperatorTerm(OpType.Equal, true, ListAsset.GetAttributeDefinition("SelectedInSchemes.Scopes"), PrimaryScopeContext);

            var response = _services.Retrieve(query);
            var assets = response.Assets;

            foreach (Asset asset in assets) {
                // The asset name is used as is for both display fields, without going through the
                // localizer.
                var item = new StoryBoardPivotListItem {
                    DisplayName = asset.GetAttributeValue("Name").ToString(),
                    DisplayNameLocalized = asset.GetAttributeValue("Name").ToString(),
                    Relation = asset.Oid.Token,
                    Values = new List<StoryBoardPivotListValue>(),
                    Selected = false,
                    IsColorBy = false,
                    IsGroupBy = asset.Oid == GroupByOid,
                    ShowNone = true
                };
                epicTypes.Add(item);
            }
            return epicTypes;
        }

        /// <summary>
        /// Theme pivot through the Parent relation. IsColorBy is left at its default.
        /// </summary>
        private StoryBoardPivotListItem RetrieveThemes() {
            var themeAttribute = PrimaryWorkitemAsset.GetAttributeDefinition("Parent");
            return new StoryBoardPivotListItem {
                DisplayName = themeAttribute.DisplayName,
                DisplayNameLocalized = _localizer.Resolve(themeAttribute.DisplayName),
                Relation = themeAttribute.Token,
                Values = new List<StoryBoardPivotListValue>(),
                Selected = themeAttribute == PivotRelation,
                IsGroupBy = themeAttribute == GroupByRelation,
                ShowNone = true
            };
        }

        /// <summary>
        /// Scope pivot. ShowNone and IsColorBy are left at their defaults, unlike the epic, theme
        /// and team items, which set ShowNone to true.
        /// </summary>
        private StoryBoardPivotListItem RetrieveScopes()
        {
            var scopeAttribute = PrimaryWorkitemAsset.GetAttributeDefinition("Scope");
            return new StoryBoardPivotListItem {
                DisplayName = scopeAttribute.DisplayName,
                DisplayNameLocalized = _localizer.Resolve(scopeAttribute.DisplayName),
                Relation = scopeAttribute.Token,
                Values = new List<StoryBoardPivotListValue>(),
                Selected = scopeAttribute == PivotRelation,
                IsGroupBy = scopeAttribute == GroupByRelation
            };
        }

        /// <summary>
        /// Release pivot. Like the scope item, it leaves ShowNone and IsColorBy at their defaults.
        /// </summary>
        private StoryBoardPivotListItem RetrieveRelease()
        {
            var releaseAttribute = PrimaryWorkitemAsset.GetAttributeDefinition("Release");
            return new StoryBoardPivotListItem
            {
                DisplayName = releaseAttribute.DisplayName,
                DisplayNameLocalized = _localizer.Resolve(releaseAttribute.DisplayName),
                Relation = releaseAttribute.Token,
                Values = new List<StoryBoardPivotListValue>(),
                Selected = releaseAttribute == PivotRelation,
                IsGroupBy = releaseAttribute == GroupByRelation
            };
        }

        /// <summary>
        /// Team pivot. It shows the "none" option but is never flagged as colour-by.
        /// </summary>
        private StoryBoardPivotListItem RetrieveTeam()
        {
            var teamAttribute = PrimaryWorkitemAsset.GetAttributeDefinition("Team");
            return new StoryBoardPivotListItem {
                DisplayName = teamAttribute.DisplayName,
                DisplayNameLocalized = _localizer.Resolve(teamAttribute.DisplayName),
                Relation = teamAttribute.Token,
                Values = new List<StoryBoardPivotListValue>(),
                Selected = teamAttribute == PivotRelation,
                IsGroupBy = teamAttribute == GroupByRelation,
                ShowNone = true
            };
        }

        /// <summary>
        /// Flattens all pivot items into relation token → value oid tokens. ToDictionary throws if
        /// a relation token appears in two pivot lists. Each pivot gets its stored grouping
        /// prepared against those tokens, or an empty group per value when nothing is stored.
        /// </summary>
        public List<UIWipGrouping> UiWipGrouping() {
            var avlPivots = GetAvailablePivotLists().SelectMany(x => x.Items).ToDictionary(x => x.Relation, y => y.Values.Select(x => x.Oid.Token).ToList());
            var pivots = avlPivots.ToList();
            List<UIWipGrouping> uiGroups = new List<UIWipGrouping>();
            pivots.ForEach(pivot => {
                var config = WipLimitGroupConfigs.ByPivotRelationToken(pivot.Key);
                if (config == null) {
                    uiGroups.Add(CreateEmptyGrouping(pivot.Key, pivot.Value));
                }
                else {
                    uiGroups.Add(new UIWipGrouping {
                        PivotName = pivot.Key,
                        Groupings = new WipLimitGroupingList(config.Groupings).PrepareGroups(pivot.Value)
                    });
                }
            });
            return uiGroups;
        }

        /// <summary>
        /// One empty WIP group per oid, in the order of oidList; an empty list gives an empty
        /// grouping.
        /// </summary>
        private UIWipGrouping CreateEmptyGrouping(string pivotName, List<string> oidList) {
            WipLimitGroupingList wips = new WipLimitGroupingList();
            oidList.ForEach(oid => wips.Add(WipLimitGrouping.EmptyWipLimitGroup(oid)));
            return new UIWipGrouping {
                PivotName = pivotName,
                Groupings = wips
            };
        }

        /// <summary>
        /// A null cycle range is replaced by the null-oid range, so no value gets flagged as a
        /// cycle start or end.
        /// </summary>
        private IEnumerable<StoryBoardPivotListValue> RetrieveValuesDefinedIn(IAttributeDefinition relation, CycleRange cycleRange) {
            if (cycleRange == null)
                cycleRange = new CycleRange(Oid.Null.Token, Oid.Null.Token, 0);

            IEnumerable<Asset> listValues = null;
            // Status values come from the scheme service for the whole scope context and the
            // current team. A null answer yields an empty value list.
            if (relation.Name == StatusRelationName) {
                listValues = _schemeService.GetContextStatusList(ScopeContext, CurrentTeam);
                if (listValues == null)
                    return new List<StoryBoardPivotListValue>();
            }
            else {
                // Every other relation reads open List assets of the relation's related type that
                // are selected in schemes of any scope in the context, sorted ascending by default
                // order.
                IAssetType listAssetType = ListAsset;
                Query2 query = new Query2(listAssetType) {
                    Selection = new AttributeSelection { listAssetType.NameAttribute },
                    OrderBy = new OrderBy(listAssetType.DefaultOrderByAttribute, Order.Ascending)
                };
                query.Filter2.AddOperatorTerm(OpType.Equal, true, listAssetType.GetAttributeDefinition("AssetType"), relation.RelatedAssetType);
                query.Filter2.AddOperatorTerm(OpType.Equal, false, listAssetType.GetAttributeDefinition("AssetState"), AssetState.Closed);
                query.Filter2.AddOperatorTerm(OpType.Equal, true, listAssetType.GetAttributeDefinition("SelectedInSchemes.Scopes"), ScopeContext);

                var response = _services.Retrieve(query);
                listValues = response.Assets;
            }

            // Both sources are narrowed to assets for which
            // AssetType.Is(relation.RelatedAssetType) holds, and the result is materialized once
            // before the loop.
            var safeListValues = new List<Asset>(listValues.Where(a => a.AssetType.Is(relation.RelatedAssetType)));
            var wips = GetWipLimits(relation);
            var listPivotValues = new List<StoryBoardPivotListValue>();

            foreach (Asset value in safeListValues) {
                // An empty string means no WIP limit for this value; otherwise it is the limit as
                // text, for example 5 becomes "5".
                var wip = string.Empty;
                if (wips != null && wips.ContainsKey(value.Oid.Token)) {
                    wip = wips[value.Oid.Token].ToString();
                }
                int threshold;
                // Thresholds rebuilds the merged dictionary on each read. A value with no
                // threshold leaves threshold at 0 because TryGetValue fails.
                Thresholds.TryGetValue(value.Oid.Token, out threshold);
                listPivotValues.Add(new StoryBoardPivotListValue {
                    DisplayName = value.GetAttributeValue(value.AssetType.NameAttribute).ToString(),
                    Oid = value.Oid,
                    WipLimit = wip,
                    Threshold = threshold,
                    IsCycleStart = value.Oid.Token == cycleRange.Start,
                    IsCycleEnd = value.Oid.Token == cycleRange.End,
                    Team = value.GetAttributeValueOrDefault("Team", Oid.Null)
                });
            }
            return listPivotValues;
        }

        private IEnumerable<IAttributeDefinition> RetrieveAllVisibleListAttributesOn(IAssetType assetType) {
            return assetType.GetAllAttributeDefinitions()
                .Where(IsPivotableListAttribute)
                .Where(IsVisibleListAttribute);
        }

        /// <summary>
        /// A pivot must be a single-valued relation to a List type and must not be derived from a
        /// base definition.
        /// </summary>
        private bool IsPivotableListAttribute(IAttributeDefinition definition) {
            return (definition.AttributeType == AttributeType.Relation &&
                definition.RelatedAssetType.Is(ListAsset) &&
                !definition.IsMultivalue &&
                definition.Base == null);
        }

        private bool IsVisibleListAttribute(IAttributeDefinition definition) {
            return IsDefinitionVisible(definition) && HasNoDerivedDefinitionsOrSomeAreVisible(definition);
        }

        /// <summary>
        /// A definition with derived definitions counts as visible only if at least one derived
        /// definition is visible in the ambit.
        /// </summary>
        private bool HasNoDerivedDefinitionsOrSomeAreVisible(IAttributeDefinition definition) {
           var derivedDefinitions = definition.DerivedDefinitions();
           return !derivedDefinitions.Any() || derivedDefinitions.Any(IsDefinitionVisible);
        }

        private bool IsDefinitionVisible(IAttributeDefinition definition) {
           return _attributeDefinitionVisibility.IsVisible(definition, CustomizationAmbit);
        }

        /// <summary>
        /// This and the next three getters return the configured column name when set; otherwise
        /// Owner, Estimate, ID, or null for the tab.
        /// </summary>
        public string GetLeftSideColumnName() {
            return Config.LeftSideColumnName ?? _defaultLeftColumnName;
        }

        public string GetRightSideColumnName() {
            return Config.RightSideColumnName ?? _defaultRightColumnName;
        }

        public string GetCardHeaderColumnName() {
            return Config.CardHeaderColumnName ?? _defaultCardHeaderColumnName;
        }

        public string GetTabColumnName() {
           return Config.TabColumnName ?? _defaultTabColumnName;
        }

        private string _defaultLeftColumnName {
            get { return "Owner"; }
        }

        private string _defaultRightColumnName {
            get { return "Estimate"; }
        }

        private string _defaultCardHeaderColumnName
        {
            get { return "ID"; }
        }

        private string _defaultTabColumnName {
            get { return null; }
        }

        /// <summary>
        /// A column qualifies only if it has no LongText attribute and is visible both for this
        /// asset type and in general within the customization ambit.
        /// </summary>
        public bool ColumnVisibleForAssetType(IAssetType assetType, IColumnManagerColumn column) {
            return (!HasLongTextAttr(column) && column[assetType].IsVisible(CustomizationAmbit) && column.IsVisible(CustomizationAmbit));
        }

        private bool HasLongTextAttr(IColumnManagerColumn column) {
            return column.Attributes.Any(attr => attr.AttributeType == AttributeType.LongText);
        }

        /// <summary>
        /// True if the column qualifies for at least one of the types; false for an empty sequence.
        /// </summary>
        public bool ColumnVisibleForAssetType(IEnumerable<IAssetType> assetTypes, IColumnManagerColumn column) {
            return assetTypes.Any(t => ColumnVisibleForAssetType(t, column));
        }

        /// <summary>
        /// A lazy iterator that yields (localized heading, column name) pairs. Always-editable
        /// columns and the Order column are skipped.
        /// </summary>
        public IEnumerable<KeyValuePair<string, string>> GetVisibleColumnsForCustomizationDropdown(params string[] assetTypeNames) {
            var assetTypes = Helper.ToAssetTypes(assetTypeNames);
            foreach (var column in _columnManager.GetAnyColumn(assetTypes))
                if(ColumnVisibleForAssetType(assetTypes, column) && !column.IsAlwaysEditable && !column.Name.Equals("Order"))
                    yield return new KeyValuePair<string, string>(_localizer.Resolve(column.Heading), column.Name);               
        }

        /// <summary>
        /// Collects columns for the Story, Defect and TestSet types, sorts them by localized
        /// heading, removes pairs equal in both heading and name, and materializes the result.
        /// </summary>
        public IEnumerable<KeyValuePair<string, string>> GetColumnNamesForCardCustomization() {
            var generalColumns = GetVisibleColumnsForCustomizationDropdown("Story", "Defect", "TestSet");
            return generalColumns.OrderAlphabeticallyBy(coldata => coldata.Key).Distinct().ToList();
        }

        protected IAttributeDefinition SelectedInSchemes {
            get { return PivotRelation.RelatedAssetType.GetAttributeDefinition("SelectedInSchemes"); }
        }

        /// <summary>
        /// Backing cache for GetAvailablePivotLists; null means it has not been built yet.
        /// </summary>
        public IList<StoryBoardPivotList> _listOfPivotLists { get; set; }

        /// <summary>
        /// Queries the asset type that owns the pivot relation, grouped by that relation, so each
        /// returned asset is a group whose Children are the matching workitems. $LicensedAssetTypes
        /// gets the concrete PrimaryWorkitem types visible in the ambit. With rollup enabled, the
        /// status rollup state is selected as well.
        /// </summary>
        private Query2 GetWorkitemCountsQuery() {
            Query2 query = new Query2(PivotRelation.AssetType) { GroupBy = new GroupBy(PivotRelation, Order.Ascending) };

            if (IsRollupState) {
                query.Selection.Add(_meta.GetAttributeDefinition("PrimaryWorkitem.Status.RollupState"));
            }

            var assetTypeNames = _meta.GetAssetType("PrimaryWorkitem").ConcreteAssetTypes.Where(type => type.IsVisible(CustomizationAmbit)).ToList();            
            query.Filter2.FromToken("Scope=$ScopeContext;Timebox=$Timebox;AssetState!='Closed';AssetType=$LicensedAssetTypes;Team=$Team", PivotRelation.AssetType);
            SetQueryFilterContext(query, "$ScopeContext", ScopeContext);
            SetQueryFilterContext(query, "$LicensedAssetTypes", assetTypeNames);
            return query;
        }

        /// <summary>
        /// Normally each group's oid token maps to its child count. When rollup is on and the pivot
        /// is Status, counts are summed per rollup state instead.
        /// </summary>
        private Dictionary<string, int> GetWorkitemCountsQueryResult(Query2 query) {
            QueryResult result = _services.Retrieve(query);
            AssetList assets = result.Assets;
            Dictionary<string, int> counts = new Dictionary<string, int>();

            if (IsRollupState && PivotRelation == _meta.GetAttributeDefinition(StatusRelationship)) {
                IAssetType storyStaus = _meta.GetAssetType("StoryStatus");
                Dictionary<string, int> rollupStateList = RollupSateColumnList;
                foreach (Asset asset in assets) {
                    object assetValue = asset.GetAttributeValue(_meta.GetAttributeDefinition("PrimaryWorkitem.Status.RollupState"));
                    // A database null counts as rollup state 0. Otherwise the value becomes the
                    // StoryStatus oid for that state; if that token is not among the RollupState
                    // keys, the indexer throws. For example, two status groups in state 1 with 3
                    // and 2 children give 5 under the token of Oid(StoryStatus, 1).
                    Oid oid = System.DBNull.Value.Equals(assetValue) ? new Oid(storyStaus, 0) : new Oid(storyStaus, (byte)assetValue);
                    rollupStateList[oid.Token] = rollupStateList[oid.Token] + (asset.Children).Count;
                }
                counts = rollupStateList;
            }
            else {
                foreach (Asset asset in assets)
                    counts[asset.Oid.Token] = asset.Children.Count;
            }

            return counts;
        }

        /// <summary>
        /// New on each read: one entry with count 0 for each RollupState value, keyed by the
        /// StoryStatus oid token built from that value, so states without workitems still report 0.
        /// </summary>
        private Dictionary<string, int> RollupSateColumnList {
            get {
                var rollupStateList = new Dictionary<string, int>();
                IAssetType storyStaus = _meta.GetAssetType("StoryStatus");
                foreach (object status in System.Enum.GetValues(typeof(RollupState))) {
                    rollupStateList.Add(new Oid(storyStaus, (byte) status).Token, 0);
                }
                return rollupStateList;
            }
        }

        /// <summary>
        /// Always false for this board.
        /// </summary>
        public bool IsAssetIDEnabled {
            get { return false; }
        }

        /// <summary>
        /// Never assigned here, so it is null unless a subclass overrides it.
        /// </summary>
        public virtual string GroupByLabelLocalized { get; }
    }
}
