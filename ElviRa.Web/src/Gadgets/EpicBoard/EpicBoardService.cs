/*
 * Reads and saves the epic board's configuration and builds the pivot columns, WIP limits,
 * thresholds and per-column counts and sums that the board displays. Configuration is loaded
 * lazily, once per instance, under CustomizationKey: the panel id when one is set, otherwise the
 * primary scope token. ForInstance returns a copy bound to a panel id; with a room context and a
 * panel id, scope comes from the planning room panel's perspective rather than from the context.
 * Count and sum queries are grouped by the pivot relation, then ExecuteWorkitemSumQuery maps them
 * to one value per group or one value per rollup state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Meta;
using ElviRa.ServiceLocator;
using ElviRa.StructuredQuery;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Config;
using ElviRa.Web.Filters;
using ElviRa.Web.Gadgets.Boards;
using ElviRa.Web.Gadgets.StoryBoard;
using ElviRa.Web.Models;
using ElviRa.Web.Settings;
using ElviRa.Web.Util;
using ElviRa.Web.Visibility;
using ElviRa.Web.DomainServices;
using System.Collections;

namespace ElviRa.Web.Gadgets.EpicBoard
{
    /// <summary>
    /// Serves one board; an instance built by the public constructor has no panel id and is keyed
    /// by the primary scope.
    /// </summary>
    public class EpicBoardService : IEpicBoardService, ICustomColumnConfiguration, IBasicBoardService
    {      
        /// <summary>
        /// Null unless the instance came from ForInstance with a panel id; it changes both
        /// CustomizationKey and how scope is resolved.
        /// </summary>
        private readonly string _panelId;
        private readonly IBoardConfigService _boardConfigService;
        private readonly IMetaModel _meta;
        private readonly IContextManager _context;
        private readonly IRetrieveData _services;
        private readonly ISecurityProvider _securityProvider;
        private readonly IColumnManager _columnManager;
        /// <summary>
        /// Lazy so the config is not read until Config is first used. By then the private
        /// constructor has already set _panelId, so LoadConfig uses the right key.
        /// </summary>
        private readonly Lazy<EpicBoardConfig> _config;
        private readonly ILocalizer _localizer;
        private readonly IScopeContextResolver _scopeResolver;
        private readonly IPlanningRoomService _planningRoomService;
        private readonly DocumentStorage.IConfigRepository _configRepository;
        /// <summary>
        /// Resolved through the service locator on first use, not injected, so it is never resolved
        /// when no filter or query settings are applied.
        /// </summary>
        private readonly Lazy<IFilterMeta> _filterMeta;

        public EpicBoardService(IBoardConfigService boardConfigService, IMetaModel meta, IContextManager context,
            DocumentStorage.IConfigRepository configRepository, IRetrieveData services,
            ISecurityProvider securityProvider, IColumnManager columnManager, ILocalizer localizer,
            IScopeContextResolver scopeResolver, IPlanningRoomService planningRoomService)
        {
            _boardConfigService = boardConfigService;
            _meta = meta;
            _securityProvider = securityProvider;
            _columnManager = columnManager;
            _localizer = localizer;
            _scopeResolver = scopeResolver;
            _planningRoomService = planningRoomService;
            _context = context;
            _services = services;
            // LoadConfig runs later, not here, because it depends on CustomizationKey and _panelId
            // is not set yet.
            _config = new Lazy<EpicBoardConfig>(LoadConfig);
            _configRepository = configRepository;
            _filterMeta = new Lazy<IFilterMeta>(Locator.Resolve<IFilterMeta>);
        }

        /// <summary>
        /// Chains to the public constructor and then sets the panel id; this is only safe because
        /// Config is still unloaded at this point.
        /// </summary>
        private EpicBoardService(IBoardConfigService boardConfigService, IMetaModel meta, IContextManager context,
            DocumentStorage.IConfigRepository configRepository,IRetrieveData services, ISecurityProvider securityProvider,
            IColumnManager columnManager, ILocalizer localizer, IScopeContextResolver scopeResolver,
            IPlanningRoomService planningRoomService, string panelId)
            : this(boardConfigService, meta, context, configRepository, services, securityProvider, columnManager, localizer, scopeResolver, planningRoomService)
        {
            _configRepository = configRepository;
            _panelId = panelId;
        }
        /// <summary>
        /// Picks the filter resolver path by whether the room context is null, so planning-room
        /// boards and workitem-planning boards keep separate filter values.
        /// </summary>
        private string ThresholdExceededResolverPath =>
            !_context.RoomContext.IsNull
            ? "PlanningRoom/EpicBoard/Filter/ThresholdExceeded"
            : "Planning/WorkitemPlanning/EpicBoard/Filter/ThresholdExceeded";

        /// <summary>
        /// True only when card aging is on and the stored value parses as boolean true; a missing
        /// or unparsable value gives false. With aging off, short-circuiting means the filter meta
        /// is never resolved.
        /// </summary>
        public bool IsThresholdExceededFilterApplied =>
            IsCardAgingEnabled && bool.TryParse(_filterMeta.Value.GetResolver(ThresholdExceededResolverPath).LoadValue(), out var result) && result;

        /// <summary>
        /// Builds a fresh instance with the same dependencies and its own lazily loaded config;
        /// passing null gives an instance keyed by scope, like one from the public constructor.
        /// </summary>
        public IEpicBoardService ForInstance(string panelId = null)
        {
            return new EpicBoardService(_boardConfigService, _meta, _context, _configRepository, _services, _securityProvider,_columnManager, _localizer,
                _scopeResolver, _planningRoomService, panelId);
        }

        /// <summary>
        /// Writes under the same key and board type name that LoadConfig reads. This instance's
        /// cached Config is not reloaded by the call.
        /// </summary>
        public void SaveConfig(EpicBoardConfig epicBoardConfig)
        {
            _boardConfigService.SaveConfig(CustomizationKey, BoardType.ToString(), epicBoardConfig);
        }

        /// <summary>
        /// In a planning room with a panel, scope assets come from the panel's perspective,
        /// expanded or kept to one level according to the panel's isSingleLevel flag. Guid.Parse
        /// throws if the panel id is not a GUID.
        /// </summary>
        public OidCollection GetScopeContext()
        {
            if (_context.RoomContext != null && _panelId != null)
            {
                var singleLevel = _planningRoomService.GetPanel(_context.RoomContext.Token, Guid.Parse(_panelId)).PanelConfig.isSingleLevel;
                var perspective = _planningRoomService.PanelPerspective(_context.RoomContext.Token,Guid.Parse(_panelId));
                return _scopeResolver.QueryScopeContextAssets(perspective, singleLevel).AsOidCollection();
            }
            return _context.ScopeContext;
        }

        /// <summary>
        /// Inside a panel, the primary scope is the project of the panel perspective rather than
        /// the context's primary scope.
        /// </summary>
        public Oid GetPrimaryScopeContext()
        {
            if (_context.RoomContext != null && _panelId != null)
            {
                var perspective = _planningRoomService.PanelPerspective(_context.RoomContext.Token, Guid.Parse(_panelId));
                return perspective.Project.ToOid();
            }
            return _context.PrimaryScopeContext;
        }

        private EpicBoardConfig LoadConfig()
        {
            return _boardConfigService.GetConfigFor<EpicBoardConfig>(CustomizationKey, BoardType.ToString());
        }

        protected EpicBoardConfig Config
        {
            get { return _config.Value; }
        }

        public BoardType BoardType
        {
            get { return BoardType.EpicBoard; }
        }

        /// <summary>
        /// Panel id "p1" gives key "p1"; with no panel id, the key is the token of
        /// GetPrimaryScopeContext(), so every board for the same scope shares one config.
        /// </summary>
        public string CustomizationKey
        {
            get { return _panelId ?? GetPrimaryScopeContext().Token; }
        }

        /// <summary>
        /// A null flag in the saved config counts as false.
        /// </summary>
        public bool IsRollupState
        {
            get { return Config.IsRollupState.GetValueOrDefault(); }
        }

        /// <summary>
        /// Also gates IsThresholdExceededFilterApplied.
        /// </summary>
        public bool IsCardAgingEnabled
        {
            get { return Config.IsCardAgingEnabled.GetValueOrDefault(); }
        }

        public SumOfCardsByOption SumOfCardsBy
        {
            get { return Config.SumOfCardsBy; }
        }

        /// <summary>
        /// With no pivot relation saved, the board pivots on Epic.Status.
        /// </summary>
        public IAttributeDefinition CurrentProjectPivotRelation
        {
            get { return _meta.GetAttributeDefinition(Config.PivotRelation ?? "Epic.Status"); }
        }

        public IDictionary<string, int> ActiveWipLimitsForCurrentProject
        {
            get { return GetWipLimits(CurrentProjectPivotRelation); }
        }

        /// <summary>
        /// WipLimits is keyed first by pivot relation token, then by list value token. A missing
        /// relation returns a new empty dictionary, so anything written to that result is not
        /// stored in the config.
        /// </summary>
        public IDictionary<string, int> GetWipLimits(IAttributeDefinition pivotRelation)
        {
            IDictionary<string, int> wipLimits;
            return Config.WipLimits.TryGetValue(pivotRelation.Token, out wipLimits) ? wipLimits : new Dictionary<string, int>();
        }

        /// <summary>
        /// Counts the children of each pivot group among the given oids, after ModifyFullQuery
        /// applies the query settings. The keys are group tokens, or status tokens per rollup state
        /// when rollup is on.
        /// </summary>
        public IDictionary<string, int> FilteredWorkItemCounts(IQuerySettings qs, OidCollection oids)
        {
            var query = new Query2(CurrentProjectPivotRelation.AssetType)
            {
                GroupBy = new GroupBy(CurrentProjectPivotRelation, Order.Descending),  
            };
            query.Filter.Include(CurrentProjectPivotRelation.AssetType.IDAttribute, oids);
            // The rollup state must be selected, because ExecuteWorkitemSumQuery reads it from
            // each group to fold groups together.
            if (IsRollupState)
            {
                    query.Selection.Add(_meta.GetAttributeDefinition("Epic.Status.RollupState"));
            }

            QuerySettingsBuilder.ModifyFullQuery(query, qs, _filterMeta.Value);
            return ExecuteWorkitemSumQuery(_services.Retrieve(query).Assets, group => group.Children.Count, Enumerable.Sum);
        }

        public IDictionary<string, double> WorkItemSwags(IQuerySettings qs, OidCollection oids)
        {
            IAttributeDefinition attrDef = _meta.GetAttributeDefinition("Epic.Swag");
            return WorkItemSum(qs, attrDef, oids);
        }

        public IDictionary<string, double> WorkItemEstimatePts(IQuerySettings qs, OidCollection oids)
        {
            // The attribute path totals the Estimate of primary workitems under the epic and its
            // descendants, skipping those in the Dead state.
            IAttributeDefinition attrDef = _meta.GetAttributeDefinition("Epic.SubsAndDown:PrimaryWorkitem[AssetState!=\"Dead\"].Estimate.@Sum");
            return WorkItemSum(qs, attrDef, oids);
        }

        /// <summary>
        /// Same grouping and filtering as FilteredWorkItemCounts, but each group's value is the
        /// selected attribute, with 0 when the attribute is absent.
        /// </summary>
        private IDictionary<string, double> WorkItemSum(IQuerySettings qs, IAttributeDefinition attrDef, OidCollection oids)
        {
            var query = new Query2(CurrentProjectPivotRelation.AssetType)
            {
                GroupBy = new GroupBy(CurrentProjectPivotRelation, Order.Descending),
            };
            query.Selection.Add(attrDef);
            query.Filter.Include(CurrentProjectPivotRelation.AssetType.IDAttribute, oids);
            if (IsRollupState)
            {
                query.Selection.Add(_meta.GetAttributeDefinition("Epic.Status.RollupState"));
            }

            QuerySettingsBuilder.ModifyFullQuery(query, qs, _filterMeta.Value);
            return ExecuteWorkitemSumQuery(
                _services.Retrieve(query).Assets,
                group => group.GetAttributeValueOrDefault<double>(attrDef, 0),
                Enumerable.Sum);
        }

        /// <summary>
        /// Counts epics per pivot value across the whole scope, not a given oid set. It also drops
        /// epics that have an ancestor matching the $Scope-bound SuperAndUp filter and keeps only
        /// visible concrete epic types.
        /// </summary>
        public IDictionary<string, int> WorkitemCountsForCurrentProject
        {
            get
            {
                var query = new Query2(CurrentProjectPivotRelation.AssetType)
                {
                    GroupBy = new GroupBy(CurrentProjectPivotRelation, Order.Descending)
                };
                if (IsRollupState)
                {
                   query.Selection.Add(_meta.GetAttributeDefinition("Epic.Status.RollupState"));
                }
               
               
                query.Filter2.AddOperatorTerm(OpType.Equals, true, _meta.GetAttributeDefinition("Epic.Scope"), GetScopeContext());
                query.Filter2.AddOperatorTerm(OpType.Equals, false, _meta.GetAttributeDefinition("Epic.AssetState"), AssetState.Closed);
                // $Scope in the attribute path is bound on the next line to the same scope context
                // that the Scope term uses.
                query.Filter.NotExists(_meta.GetAttributeDefinition("Epic.SuperAndUp[Scope=$Scope;Super=$Super]"));
                query.FilterContext.Add("$Scope",GetScopeContext());
                var epicType = _meta.GetAssetType("Epic");
                var visibleEpicTypes = new List<IAssetType>();
                // Only concrete epic types visible in the primary scope's ambit are kept; if none
                // are visible, the EqualsOr term gets an empty list.
                foreach (var type in epicType.ConcreteAssetTypes)
                {
                    if (VisibilityExtensions.IsVisible(type, Ambit))
                    {
                        visibleEpicTypes.Add(type);
                    }
                }
                query.Filter2.AddOperatorTerm(OpType.EqualsOr, true, _meta.GetAttributeDefinition("Epic.AssetType"), visibleEpicTypes);
                return ExecuteWorkitemSumQuery(_services.Retrieve(query).Assets, group => group.Children.Count, Enumerable.Sum);
            }
        }

        /// <summary>
        /// Without rollup, each group asset becomes one entry keyed by its Oid token; ToDictionary
        /// throws if two groups share a token. With rollup, every RollupState value becomes a key,
        /// even one with no groups. Example: groups A (state 0, count 3), B (state 0, count 2) and
        /// C (state 1, count 4) give state 0 = 5 and state 1 = 4; any other state gets Sum of an
        /// empty set, which is 0.
        /// </summary>
        private IDictionary<string, T> ExecuteWorkitemSumQuery<T>(AssetList listValues, Func<Asset, T> valueExtractor, Func<IEnumerable<T>, T> Sum)
        {
            if (!IsRollupState)
            {
                return listValues.ToDictionary(asset => asset.Oid.Token, valueExtractor);
            }
            var statusType = _meta.GetAssetType("EpicStatus");
            var rollupStateDef = _meta.GetAttributeDefinition("Epic.Status.RollupState");

            // Cast<byte>() requires RollupState's underlying type to be byte; otherwise
            // enumeration throws InvalidCastException.
            return Enum.GetValues(typeof(RollupState)).Cast<byte>()
            .GroupJoin(
                listValues, state => state,
                asset => asset.GetAttributeValue(rollupStateDef).OrElse(default(byte)),
                (state, assets) => new KeyValuePair<string, T>(new Oid(statusType, state).Token, Sum(assets.Select(valueExtractor))))
            .ToDictionary();
        }

        /// <summary>
        /// Type filtering is disabled only when the pivot relation is not derived from a base
        /// definition and its asset type has no types.
        /// </summary>
        public bool DisableFilteringByWorkitemType()
        {
            IAttributeDefinition currentProjectPivotRelation = CurrentProjectPivotRelation;
            return currentProjectPivotRelation.Base == null && !currentProjectPivotRelation.AssetType.HasTypes;
        }

        /// <summary>
        /// Returns false without a primary project; otherwise requires the EditScope right on that
        /// project.
        /// </summary>
        public bool CanMemberCustomizeBoard
        {
            get
            {
                if (CurrentProjectOid == Oid.Null)
                    return false;

                var assetRights = _securityProvider.GetEffectiveRights(CurrentProjectOid);
                return assetRights.Has("EditScope");
            }
        }
        
        public string PolicyDescription()
        {
            return Config.PolicyDescription;
        }

        /// <summary>
        /// Offers every candidate pivot attribute, including custom multivalue relations, strategic
        /// themes and the fixed defaults, and marks the group-by one.
        /// </summary>
        public EpicBoardPivotList GetAllListsAndValues()
        {
            var epicType = _meta.GetAssetType("Epic");
            return RetrieveVisibleListsAndValuesFor(epicType, CurrentProjectCycleRange);
        }

        /// <summary>
        /// Narrower than GetAllListsAndValues: only single-valued, visible list attributes that
        /// don't point to EpicStatus, and it marks the color-by relation instead of the group-by
        /// one.
        /// </summary>
        public EpicBoardPivotList GetListTypesAndValues()
        {
            var epicType = _meta.GetAssetType("Epic");
            IEnumerable<IAttributeDefinition> visibleListAttributes = epicType.GetAllAttributeDefinitions().Where(IsPivotableListAttribute).Where(IsVisibleListAttribute).Where(IsNotEpicStatusAssetType);
                var results = visibleListAttributes.Select(relationDef =>
                {
                    var displayName = relationDef.ColumnName();
                    return new EpicBoardPivotListItem
                    {
                        DisplayName = displayName,
                        DisplayNameLocalized = _localizer.Resolve(displayName),
                        Relation = relationDef.Token,
                        Values = RetrieveValuesDefinedIn(relationDef, CurrentProjectCycleRange),
                        Selected = (relationDef == CurrentProjectPivotRelation),
                        IsColorBy = (relationDef == ColorByRelation)
                    };
                }).ToList();

            return new EpicBoardPivotList
            {
                Heading = epicType.DisplayName,
                HeadingLocalized = _localizer.Resolve(epicType.DisplayName),
                Items = results
            };
        }

        /// <summary>
        /// The status column is built separately because the list attribute filters above leave out
        /// relations to EpicStatus.
        /// </summary>
        public EpicBoardPivotListItem GetStatusListValues()
        {
            var attributeDef = _meta.GetAttributeDefinition("Epic.Status");
            return new EpicBoardPivotListItem
            {
                DisplayName = attributeDef.ColumnName(),
                DisplayNameLocalized = _localizer.Resolve(attributeDef.ColumnName()),
                Relation = attributeDef.Token,
                Values = RetrieveValuesDefinedIn(attributeDef, CurrentProjectCycleRange),
                Selected = (attributeDef == CurrentProjectPivotRelation)
            };
        }

        public IDictionary<string, CycleRange> AllCycleRangesForCurrentProject => Config.CycleRanges;

        /// <summary>
        /// Looks up the range saved for the current pivot relation's token; null when none is
        /// saved, which RetrieveValuesDefinedIn replaces with an empty range.
        /// </summary>
        public CycleRange CurrentProjectCycleRange
        {
            get
            {
                CycleRange cycleRange;
                return AllCycleRangesForCurrentProject.TryGetValue(CurrentProjectPivotRelation.Token, out cycleRange) ? cycleRange : null;
            }
        }

        private IAssetType ListAsset
        {
            get { return _meta.GetAssetType("List"); }
        }

        /// <summary>
        /// Recomputed on each access, which may call the planning room service again.
        /// </summary>
        public Oid CurrentProjectOid
        {
            get { return GetPrimaryScopeContext(); }
        }

        public IAttributeDefinition GroupByRelation => Config.GroupByAttribute;

        public IAttributeDefinition ColorByRelation => Config.ColorByAttribute;

        public IDictionary<string, int> Thresholds => Config.Thresholds;

        public bool ReverseOrder => Config.GroupByOrder == Order.Descending;

        /// <summary>
        /// When unset, this follows ReverseOrder: a descending group-by order puts the none group
        /// at the bottom.
        /// </summary>
        public bool IsNoneGroupedOnBottom => Config.IsNoneGroupedOnBottom ?? ReverseOrder;

        /// <summary>
        /// Saved column names override the defaults below, which apply when the config has no
        /// value.
        /// </summary>
        public string GetLeftSideColumnName() => Config.LeftSideColumnName ?? _defaultLeftColumnName;

        public string GetRightSideColumnName() => Config.RightSideColumnName ?? _defaultRightColumnName;

        public string GetTabColumnName() => Config.TabColumnName ?? _defaultTabColumnName;

        public string GetCardHeaderColumnName()
        {
            return "ID";
        }

        private string _defaultLeftColumnName => "Owner";

        private string _defaultRightColumnName => "Swag";

        private string _defaultTabColumnName => "EpicRoot";

        /// <summary>
        /// The scope ambit is built from the current project, so visibility reflects that project's
        /// settings.
        /// </summary>
        public IEnumerable<EpicBoardCustomizerViewModel.Column> GetColumnNamesForCardCustomization()
        {
            var scopeAmbit = new ScopeAmbit(CurrentProjectOid);
            var assetType = _meta.GetAssetType("Epic");

            // Long-text columns and the Order column are not offered for card layout, and a
            // column must be visible both for the epic type and in the scope.
            var columns = _columnManager.GetAnyColumn(new[] { assetType })
                .Where(c => c.Attributes.All(a => a.AttributeType != AttributeType.LongText))
                .Where(c => c[assetType].IsVisible(scopeAmbit) && c.IsVisible(scopeAmbit) && !c.Name.Equals("Order"))
                .Select(c => new EpicBoardCustomizerViewModel.Column() {Text = _localizer.Resolve(c.Heading), Value = c.Name});

            // Sorted by the localized heading, so the order depends on the user's language.
            return columns.OrderAlphabeticallyBy(option => option.Text).ToList();
        }

        /// <summary>
        /// Built on each access with localized labels; the EstimatePts label uses its own resource
        /// key.
        /// </summary>
        public IDictionary<SumOfCardsByOption, string> SumOfCardsByOptions
        {
            get
            {
                return new Dictionary<SumOfCardsByOption, string>
                {
                    {SumOfCardsByOption.None, _localizer.Resolve("None")},
                    {SumOfCardsByOption.Count, _localizer.Resolve("Count")},
                    {SumOfCardsByOption.Swag, _localizer.Resolve("Swag")},
                    {SumOfCardsByOption.EstimatePts, _localizer.Resolve("Epicboard'SumOfEstimate")}
                };
            }
        }

        /// <summary>
        /// Returns an empty list unless the relation points to a List type. For list relations it
        /// returns the scope's open list values in default order, each carrying its saved WIP
        /// limit, threshold and cycle markers.
        /// </summary>
        private List<EpicBoardPivotListValue> RetrieveValuesDefinedIn(IAttributeDefinition relation, CycleRange cycleRange)
        {
            var listAssetType = ListAsset;
            var results = new List<EpicBoardPivotListValue>();

            if (relation.RelatedAssetType.Is(listAssetType))
            {
                // A range of Null tokens flags no retrieved value as the cycle start or end.
                if (cycleRange == null)
                {
                    cycleRange = new CycleRange(Oid.Null.Token, Oid.Null.Token, 0);
                }

                var query = new Query2(listAssetType)
                {
                    Selection = new AttributeSelection {listAssetType.NameAttribute},
                    OrderBy = new OrderBy(listAssetType.DefaultOrderByAttribute, Order.Ascending),
                };

                query.Filter2.AddOperatorTerm(OpType.Equals, true, listAssetType.GetAttributeDefinition("AssetType"), relation.RelatedAssetType);
                query.Filter2.AddOperatorTerm(OpType.Equals, false, listAssetType.GetAttributeDefinition("AssetState"), AssetState.Closed);
                // Keeps only list values selected in a scheme used by the current project.
                query.Filter2.AddOperatorTerm(OpType.Equals, true, listAssetType.GetAttributeDefinition("SelectedInSchemes.Scopes"), CurrentProjectOid);

                var allListsForRelationAssetType = _services.Retrieve(query).Assets;
                // Keeps assets whose type is the relation's related type or a type derived from
                // it.
                var visibleListsForRelationAssetTypeOnly = allListsForRelationAssetType.Where(a => a.AssetType.Is(relation.RelatedAssetType)).ToList();

                var wipLimits = GetWipLimits(relation);

                foreach (var valueAsset in visibleListsForRelationAssetTypeOnly)
                {
                    // An empty string means no WIP limit; a saved limit of 3 becomes "3".
                    var savedWipLimit = String.Empty;
                    if (wipLimits.ContainsKey(valueAsset.Oid.Token))
                    {
                        savedWipLimit = wipLimits[valueAsset.Oid.Token].ToString();
                    }
                    int savedThreshold;
                    // TryGetValue leaves 0 when no threshold is saved, so 0 also means no
                    // threshold.
                    Thresholds.TryGetValue(valueAsset.Oid.Token, out savedThreshold);
                        
                    results.Add(new EpicBoardPivotListValue
                    {
                        DisplayName = valueAsset.GetAttributeValue(valueAsset.AssetType.NameAttribute).ToString(),
                        Oid = valueAsset.Oid,
                        WipLimit = savedWipLimit,
                        Threshold = savedThreshold,
                        IsCycleStart = valueAsset.Oid.Token == cycleRange.Start,
                        IsCycleEnd = valueAsset.Oid.Token == cycleRange.End
                    });
                }
            }
            return results;
        }

        /// <summary>
        /// Shared by GetAllListsAndValues; each item gets its values for the given cycle range and
        /// is flagged when it is the current pivot or the group-by relation.
        /// </summary>
        private EpicBoardPivotList RetrieveVisibleListsAndValuesFor(IAssetType assetType, CycleRange cycleRange)
        {
            IEnumerable<IAttributeDefinition> visibleListAttributes = RetrieveAllVisibleListAttributesOn(assetType);
            var results = visibleListAttributes.Select(relationDef =>
            {
                var displayName = relationDef.ColumnName();
                return new EpicBoardPivotListItem
                {
                    DisplayName = displayName,
                    DisplayNameLocalized = _localizer.Resolve(displayName),
                    Relation = relationDef.Token,
                    Values = RetrieveValuesDefinedIn(relationDef, cycleRange),
                    Selected = (relationDef == CurrentProjectPivotRelation),
                    IsGroupBy = (relationDef == GroupByRelation),
                };
            }).ToList();

            return new EpicBoardPivotList
            {
                Heading = assetType.DisplayName,
                HeadingLocalized = _localizer.Resolve(assetType.DisplayName),
                Items = results
            };
        }

        /// <summary>
        /// Only the single-valued list attributes go through the visibility and EpicStatus checks.
        /// Custom multivalue relations, strategic themes and the four default relations are
        /// appended as they are.
        /// </summary>
        private IEnumerable<IAttributeDefinition> RetrieveAllVisibleListAttributesOn(IAssetType assetType)
        {
            var allAttributes = assetType.GetAllAttributeDefinitions();
            var singleValueListAttributes = allAttributes.Where(IsPivotableListAttribute).Where(IsVisibleListAttribute).Where(IsNotEpicStatusAssetType);
            var multiValueListAttributes = allAttributes.Where(attrDef => attrDef.AttributeType == AttributeType.Relation && attrDef.IsCustom && attrDef.IsMultivalue);
            var knownValueListAttributes = new[] { _meta.GetAttributeDefinition("Epic.StrategicThemes") };
            var defaultValueListAttributes = new[]
                                                 {
                                                     _meta.GetAttributeDefinition("Epic.Super"),
                                                     _meta.GetAttributeDefinition("Epic.Scope"),
                                                     _meta.GetAttributeDefinition("Epic.Team"),
                                                     _meta.GetAttributeDefinition("Epic.PlannedRelease")
                                                 };
            return singleValueListAttributes.Concat(multiValueListAttributes).Concat(knownValueListAttributes).Concat(defaultValueListAttributes);
        }

        /// <summary>
        /// Pivotable means a single-valued relation to a List type that is not derived from a base
        /// definition.
        /// </summary>
        private bool IsPivotableListAttribute(IAttributeDefinition definition)
        {
            var listAssetType = ListAsset;
            return definition.AttributeType == AttributeType.Relation
                   && definition.RelatedAssetType.Is(listAssetType)
                   && !definition.IsMultivalue
                   && definition.Base == null;
        }

        private bool IsNotEpicStatusAssetType(IAttributeDefinition definition)
        {
            return !definition.RelatedAssetType.Is(_meta.GetAssetType("EpicStatus"));
        }

        private bool IsVisibleListAttribute(IAttributeDefinition definition)
        {
            return IsDefinitionVisible(definition) && HasNoDerivedDefinitionsOrSomeAreVisible(definition);
        }

        /// <summary>
        /// An attribute with derived definitions stays visible if at least one of them is visible
        /// in the ambit.
        /// </summary>
        private bool HasNoDerivedDefinitionsOrSomeAreVisible(IAttributeDefinition definition)
        {
            var derivedDefs = definition.DerivedDefinitions();
            return !(derivedDefs.Any()) || derivedDefs.Any(IsDefinitionVisible);
        }

        private bool IsDefinitionVisible(IAttributeDefinition definition)
        {
            return definition.IsVisible(Ambit);
        }

        /// <summary>
        /// A new ambit is built on each access from the primary scope, which may be the panel
        /// project.
        /// </summary>
        private ScopeAmbit Ambit
        {
            get { return new ScopeAmbit(GetPrimaryScopeContext()); }
        }

        public IDictionary<string, string> LocalizedStaticValues
        {
            get { return GetLocalizedStaticValues(); }
        }

        /// <summary>
        /// True only when cards are summed by count.
        /// </summary>
        public bool IsCardCountEnabled
        {
            get { return SumOfCardsBy == SumOfCardsByOption.Count; }
        }

        public bool IsAssetIDEnabled
        {
            get { return false; }
        }

        /// <summary>
        /// Maps the shared Board' keys to epic board resources, or to story board resources where
        /// those are reused. The group-by list type error resolves to an empty string.
        /// </summary>
        private IDictionary<string, string> GetLocalizedStaticValues()
        {
            var localizedValues = new Dictionary<string, string>();
            localizedValues.Add("Board'Customize'GroupBy", _localizer.Resolve("Epicboard'Customize'GroupBy"));
            localizedValues.Add("Board'Customize'NoneGroupedOnBottom", _localizer.Resolve("Storyboard'Customize'NoneGroupedOnBottom"));
            localizedValues.Add("Board'Customize'GroupByOrder", _localizer.Resolve("Epicboard'Customize'GroupByOrder"));
            localizedValues.Add("Board'Customize'None", _localizer.Resolve("Storyboard'Customize'None"));
            localizedValues.Add("Board'Customize'ListChooserPrompt", _localizer.Resolve("Epicboard'Customize'ListChooserPrompt"));
            localizedValues.Add("Board'Customize'GroupByListType'Error", string.Empty);
            return localizedValues;
        }
    }

    static class AttributeDefinitionExtensions
    {
        /// <summary>
        /// Yields the same-named attribute definition from each asset type in the definition's
        /// AssetType.AssetTypes, lazily and in that order.
        /// </summary>
        public static IEnumerable<IAttributeDefinition> DerivedDefinitions(this IAttributeDefinition definition)
        {
            var name = definition.Name;
            foreach (var type in definition.AssetType.AssetTypes)
            {
                yield return type.GetAttributeDefinition(name);
            }
        }


    }
}
