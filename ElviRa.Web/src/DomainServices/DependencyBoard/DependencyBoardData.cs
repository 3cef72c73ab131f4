/*
 * Builds the data behind the dependency board and the iteration planning board: epics, backlog
 * items (primary workitems), timeboxes with planned and target estimates, and the filter settings
 * shown in the board's filter panel. Each query is built with the mapping builder, which combines
 * filter tokens, `$` filter-context values, the filter panel chosen for the current room, and a
 * per-user query-settings modification before retrieving models. After retrieval, the `MapGroupBy`
 * overloads give items that have no group a placeholder group. The `Get...GroupByAssets` methods
 * then build the matching list of group rows. The group-by choice comes either from the user's
 * filter resolver or from the room's iteration planning board config, so both calls must read the
 * same source for item groups and row Ids to line up.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Meta;
using ElviRa.Retrieval;
using ElviRa.ServiceLocator;
using ElviRa.Web.Config;
using ElviRa.Web.Config.Profile;
using ElviRa.Web.ConfigFilters;
using ElviRa.Web.ControlManager;
using ElviRa.Web.DomainServices.IterationScheduling;
using ElviRa.Web.Extensions;
using ElviRa.Web.Filters;
using ElviRa.Web.Models;
using ElviRa.Web.Settings;
using ElviRa.Web.Util;
using ElviRa.Web.Util.ColumnSelection;
using ElviRa.Web.Visibility;
using DB = ElviRa.DB;
using ElviRa.DocumentStorage;
using ElviRa.Utility.Extensions;
using System.Web;
using ElviRa.Data;

namespace ElviRa.Web.DomainServices.DependencyBoard
{
    /// <summary>
    /// Room detection (`IsPlanningRoom`, `IsTeamRoom`, `IsIterationTeamRoom`) is read from the
    /// context manager on every call rather than cached. The gadget paths, the team token and the
    /// group-by choice therefore follow whatever room context is current when a method runs.
    /// </summary>
    public class DependencyBoardData : IDependencyBoardData
    {
        private readonly IContextManager _contextManager;
        private readonly IMappingBuilder _mappingBuilder;
        private readonly IDataRetriever _dataRetriever;
        private readonly ILocalizer _localizer;
        /// <summary>
        /// Wrapped in `Lazy` so the filter meta is resolved from the service locator only when a
        /// resolver value or the filter context is first needed, not when the class is constructed.
        /// </summary>
        private readonly Lazy<IFilterMeta> _filterMeta;
        private readonly IMetaModel _meta;
        private readonly IColumnNameService _columnNameService;
        private readonly IUserSettingsService _userSettingsService;
        private readonly IConfigRepository _configRepository;
        private readonly IIterationSchedulingService _iterationSchedulingService;
        private readonly IConfigFilterService _configFilterService;
        /// <summary>
        /// Holds per-gadget-path user settings; `GetQuerySettings` reads its "Query" entry to build
        /// the custom query modification for each filter panel.
        /// </summary>
        private readonly UserProfile _userProfile;
        /// <summary>
        /// Protected, unlike the other fields. `AddAttributesForCustomizedCard` and
        /// `CardColumnMappingDataSource` use the column manager to look up card columns, and
        /// `AddAttributesForCustomizedCard` passes the control manager to each column term.
        /// </summary>
        protected readonly IColumnManager _columnManager;
        protected readonly IControlManager _controlManager;

        /// <summary>
        /// Unlike the two dependency board paths below, this one does not vary by room, so
        /// iteration board queries always apply the same filter panel settings.
        /// </summary>
        private string IterationPlanningBoardFilterPanelGadgetPath
        {
            get
            {
                return "/Gadgets/TeamRoom/IterationPlanningBoard/FilterPanel";
            }
        }
        /// <summary>
        /// Chooses the epic filter panel by room: a planning room is checked first, then a team
        /// room, and any other context (including no room) falls back to the product planning path.
        /// </summary>
        private string DependencyBoardEpicFilterPanelGadgetPath
        {
            get
            {
                if (IsPlanningRoom())
                {
                    return "/Gadgets/PlanningRoom/DependencyBoard/Epic/FilterPanel";
                }
                else if (IsTeamRoom())
                {
                    return "/Gadgets/TeamRoom/DependencyBoard/Epic/FilterPanel";
                }
                else
                {
                    return "/Gadgets/ProductPlanning/DependencyBoard/Epic/FilterPanel";
                }

            }
        }
        /// <summary>
        /// Uses the same room order as the epic path. `GetPrimaryWorkitems` uses this path three
        /// times: for the applicator, for the find filter and for the user's query settings.
        /// </summary>
        private string DependencyBoardBacklogFilterPanelGadgetPath
        {
            get
            {
                if (IsPlanningRoom())
                {
                    return "/Gadgets/PlanningRoom/DependencyBoard/BackLog/FilterPanel";
                }
                else if (IsTeamRoom())
                {
                    return "/Gadgets/TeamRoom/DependencyBoard/BackLog/FilterPanel";
                }
                else
                {
                    return "/Gadgets/ProductPlanning/DependencyBoard/BackLog/FilterPanel";

                }
            }
        }
        /// <summary>
        /// `GetResolverPath` appends an item name to this prefix, so every filter resolver lives
        /// under it whatever room the board is shown in.
        /// </summary>
        private const string ResolverPrefix = "PlanningRoom/DependencyBoard/Filter/";
        /// <summary>
        /// A marker group-by value meaning "group by asset type". It is compared against the
        /// resolver or config value, and the mapping sources and group lists treat it specially
        /// instead of looking it up as an attribute.
        /// </summary>
        private const string PrimaryWorkitemType = "PrimaryWorkitemType";
        /// <summary>
        /// Column names used for the card's bottom-left, bottom-right, header and tab slots when
        /// the room has no iteration planning board config or the config leaves the slot null.
        /// </summary>
        private string _defaultLeftColumnName
        {
            get
            {
                return "Owner";

            }
        }
        private string _defaultRightColumnName
        {
            get
            {
                return "Estimate";
            }
        }
        private string _defaultCardHeaderColumnName
        {
            get
            {
                return "ID";
            }
        }
        /// <summary>
        /// An empty default means no tab column: `AddAttributesForCustomizedCard` skips blank
        /// names, and `CardColumnMappingDataSource` renders an empty result for them.
        /// </summary>
        private string _defaultTabColumnName
        {
            get
            {
                return "";
            }
        }
        private IFilterMeta FilterMeta
        {
            get
            {
                return _filterMeta.Value;
            }
        }

        public DependencyBoardData(IContextManager contextManager, IMappingBuilder mappingBuilder,
            IDataRetriever dataRetriever, ILocalizer localizer, IMetaModel meta, IColumnNameService columnNameService,
            IUserSettingsService userSettingsService, IConfigRepository configRepository, IIterationSchedulingService iterationSchedulingService,
            IConfigFilterService configFilterService, UserProfile userProfile, IColumnManager columnManager, IControlManager controlManager)
        {
            _contextManager = contextManager;
            _mappingBuilder = mappingBuilder;
            _dataRetriever = dataRetriever;
            _localizer = localizer;
            _meta = meta;
            _columnNameService = columnNameService;
            _userSettingsService = userSettingsService;
            _configRepository = configRepository;
            // Only the method group is captured here; `Locator.Resolve` runs on the first access
            // to `FilterMeta.Value`.
            _filterMeta = new Lazy<IFilterMeta>(Locator.Resolve<IFilterMeta>);
            _iterationSchedulingService = iterationSchedulingService;
            _configFilterService = configFilterService;
            _userProfile = userProfile;
            _columnManager = columnManager;
            _controlManager = controlManager;
        }

        /// <summary>
        /// A new `ScopeAmbit` is built on each access from the primary scope context, so the
        /// visibility checks for customization columns use the scope that is current at call time.
        /// </summary>
        private Ambit CustomizationAmbit
        {
            get
            {
                return new ScopeAmbit(_contextManager.PrimaryScopeContext);
            }
        }

        /// <summary>
        /// Returns extra filter tokens for `GetTrackedEpics`. Each token is added only when its `$`
        /// context value will also be supplied, so `$StartDate` and `$DefaultTeam` are never
        /// referenced without a value.
        /// </summary>
        private List<string> BuildDateAndTeamFilters(DateTime? startDate, string team)
        {
            var tokenFilter = new List<string>();

            if (startDate != null)
            {
                // Keeps an epic when its planned end is after the start date, or when it has no
                // planned end and its scope ends after the start date, or when neither date is
                // set.
                tokenFilter.Add("(Epic.PlannedEnd>$StartDate|(-Epic.PlannedEnd;Epic.Scope.EndDate>$StartDate)|(-Epic.PlannedEnd;-Epic.Scope.EndDate))");
            }
            if (!string.IsNullOrEmpty(team))
            {
                // Keeps an epic when it belongs to the team, or when any of its dependants or
                // dependencies is both not closed and owned by the team. Cross-team dependencies
                // therefore still show on a team's board.
                tokenFilter.Add("(Epic.Team=$DefaultTeam|Epic.Dependants[AssetState!='Closed';Team=$DefaultTeam].@Count>'0'|Epic.Dependencies[AssetState!='Closed';Team=$DefaultTeam].@Count>'0')");

            }
            return tokenFilter;
        }

        /// <summary>
        /// Loads the epics for the dependency board. The date and team tokens are passed to
        /// `Filter2TokenFromGadgetPath` together with the epic filter panel's own filter. The
        /// panel's applicator, find filter and the user's stored query settings then narrow the
        /// query further, and dead epics are excluded.
        /// </summary>
        public IEnumerable<EpicModel> GetTrackedEpics(DateTime? startDate)
        {

            var team = GetTeam();
            var additionalFilters = BuildDateAndTeamFilters(startDate, team);

            // The group-by mapping source is chosen before retrieval, so each epic's `GroupBy` is
            // filled from the selected relation during the same query. A null strategic theme adds
            // no `$DefaultStrategicTheme` context.
            IList<EpicModel> epics = _mappingBuilder.For<EpicModel>()
                .Map<IEnumerable<GroupByItem>>(GetGroupByMappingDataSource(), (model, value) => model.GroupBy = value)
                .If(startDate.HasValue)
                    .WithFilterContext("$StartDate", startDate)
                .If(!string.IsNullOrEmpty(team))
                    .WithFilterContext("$DefaultTeam", team)
                .If(!_contextManager.UserSelectedStrategicTheme.IsNull)
                    .WithFilterContext("$DefaultStrategicTheme", _contextManager.UserSelectedStrategicTheme)
                .Filter2TokenFromGadgetPath(DependencyBoardEpicFilterPanelGadgetPath, additionalFilters)
                .WithApplicator(DependencyBoardEpicFilterPanelGadgetPath)
                .ApplyFindFilter(DependencyBoardEpicFilterPanelGadgetPath)
                .WithCustomQueryModification(query => _configFilterService.Apply(FilterMeta.Context, GetQuerySettings(DependencyBoardEpicFilterPanelGadgetPath), query))
                .WhereNotDead()
                .Retrieve();

            // Must run after retrieval: it only replaces empty groups for epics whose parent
            // exists but came back as a null token, marking them AccessRestricted.
            MapGroupBy(epics);
            return epics;
        }

        /// <summary>
        /// Reloads specific epics by ID. When a team is in context, only those tied to the team
        /// directly or through a dependant or dependency are kept. Unlike `GetTrackedEpics`, this
        /// team token does not exclude closed dependants or dependencies, and no filter panel
        /// settings are applied.
        /// </summary>
        public IEnumerable<EpicModel> GetEpics(IEnumerable<Oid> epicOids)
        {
            string team = GetTeam();
            // Each `If` precedes a single step, so the team condition is written once for the
            // filter token and again for the `$Team` value it refers to.
            IList<EpicModel> epics = _mappingBuilder.For<EpicModel>()
                .Map<IEnumerable<GroupByItem>>(GetGroupByMappingDataSource(), (model, value) => model.GroupBy = value)
                .Where("ID", epicOids.ToList())
                .If(team != "")
                    .Filter2Token("(Epic.Team=$Team|Epic.Dependants[Team=$Team].@Count>'0'|Epic.Dependencies[Team=$Team].@Count>'0')")
                .If(team != "")
                    .WithFilterContext("$Team", team)
                .Retrieve();

            MapGroupBy(epics);
            return epics;
        }

        /// <summary>
        /// Loads backlog items for the iteration planning board. It differs from
        /// `GetPrimaryWorkitems` in three ways: group-by comes from the room config, not the user
        /// resolver; it uses the fixed iteration board filter panel; and it maps four rendered card
        /// slots onto each model.
        /// </summary>
        public IEnumerable<IterationBoardPrimaryWorkitemModel> GetIterationBoardPrimaryWorkitems(DateTime? startDate)
        {
            var groupByRelation = GetIterationPlanningBoardGroupBy();
            var team = GetTeam();
            var additionalFilters = GetPrimaryWorkitemsInActiveTimeboxToken(startDate, team);
            var cardHeaderColumnName = GetCardHeaderColumnName();
            var leftSideColumnName = GetLeftSideColumnName();
            var rightSideColumnName = GetRightSideColumnName();
            var tabColumnName = GetTabColumnName();

            // `$Scope` is always supplied because the timebox token always references it.
            // `$SelectedEpicCategory` is only supplied when the configured group-by is an epic
            // category oid token.
            IList<IterationBoardPrimaryWorkitemModel> primaryWorkitems = _mappingBuilder.For<IterationBoardPrimaryWorkitemModel>()
                .Map<IEnumerable<GroupByItem>>(GetGroupByMappingDataSource(), (model, value) => model.GroupBy = value)
                .Map<string>(new CardColumnMappingDataSource(cardHeaderColumnName, _columnManager), (model, value) => model.HeaderContent = value)
                .Map<string>(new CardColumnMappingDataSource(leftSideColumnName, _columnManager), (model, value) => model.LeftBottomContent = value)
                .Map<string>(new CardColumnMappingDataSource(rightSideColumnName, _columnManager), (model, value) => model.RightBottomContent = value)
                .Map<string>(new CardColumnMappingDataSource(tabColumnName, _columnManager), (model, value) => model.BottomTabContent = value)
                .WithFilterContext("$Scope", _contextManager.ScopeContext)
                .If(IsGroupByEpicCategory(groupByRelation))
                    .WithFilterContext("$SelectedEpicCategory", groupByRelation)
                .If(startDate != null)
                    .WithFilterContext("$StartDate", startDate)
                .If(team != "")
                    .WithFilterContext("$Team", team)
                .Filter2Token(additionalFilters)
                .WithApplicator(IterationPlanningBoardFilterPanelGadgetPath)
                .ApplyFindFilter(IterationPlanningBoardFilterPanelGadgetPath)
                .WithCustomQueryModification(query => _configFilterService.Apply(FilterMeta.Context, GetQuerySettings(IterationPlanningBoardFilterPanelGadgetPath), query))
                .WithCustomQueryModification(query => AddAttributesForCustomizedCard(query))
                .WhereNotDead()
                .Retrieve();

            // Fills groups for items whose group came back empty: by asset type, by the first epic
            // in `Super` for epic categories, or as NotApplicable when the grouping attribute
            // belongs to another type.
            MapGroupBy(primaryWorkitems);
            return primaryWorkitems;
        }

        /// <summary>
        /// Adds to the query every attribute the four configured card columns need, so that
        /// `CardColumnMappingDataSource` can render them.
        /// `CardColumnMappingDataSource.GetSelection` itself selects nothing.
        /// </summary>
        protected void AddAttributesForCustomizedCard(IQuery2 query)
        {
            var columnNames = new[] {GetCardHeaderColumnName(), GetLeftSideColumnName(), GetRightSideColumnName(), GetTabColumnName()};
            foreach (var columnName in columnNames)
            {
                // A blank slot, such as the default empty tab column, needs no attributes.
                if (columnName.IsBlank())
                {
                    continue;
                }
                var column = _columnManager.GetColumn(columnName);
                if (column != null)
                {
                    // A column can hold a different term per asset type, so only the terms for the
                    // queried type are asked for their selection, their control-manager attributes
                    // and any query change they make.
                    foreach (var columnTerm in column.GetAllTermsForAssetType(query.AssetType))
                    {
                        var columnTermNeededAttributes = columnTerm.GetNeededAttributes(_controlManager);
                        var columnTermSelection = columnTerm.Selection;
                        query.Selection.Add(columnTermSelection.Concat(columnTermNeededAttributes));
                        columnTerm.ModifyQuery(query);
                    }
                }
            }
        }

        /// <summary>
        /// Reads the room's iteration planning board config on every call. The four card-slot
        /// getters and the two board config getters each repeat this retrieval rather than sharing
        /// one result.
        /// </summary>
        public string GetLeftSideColumnName()
        {
            IterationPlanningBoardConfig iterationPlanningCardConfig =
                        _configRepository.RetrieveGlobal<IterationPlanningBoardConfig>("IterationPlanningBoard", _contextManager.RoomContext.Token);
            return iterationPlanningCardConfig?.CardLeftSideColumnName ?? _defaultLeftColumnName;
        }

        public string GetRightSideColumnName()
        {
            IterationPlanningBoardConfig iterationPlanningCardConfig =
                        _configRepository.RetrieveGlobal<IterationPlanningBoardConfig>("IterationPlanningBoard", _contextManager.RoomContext.Token);
            return iterationPlanningCardConfig?.CardRightSideColumnName ?? _defaultRightColumnName;
        }

        public string GetCardHeaderColumnName()
        {
            IterationPlanningBoardConfig iterationPlanningCardConfig =
                        _configRepository.RetrieveGlobal<IterationPlanningBoardConfig>("IterationPlanningBoard", _contextManager.RoomContext.Token);
            return iterationPlanningCardConfig?.CardHeaderColumnName ?? _defaultCardHeaderColumnName;
        }

        public string GetTabColumnName()
        {
            IterationPlanningBoardConfig iterationPlanningCardConfig =
                       _configRepository.RetrieveGlobal<IterationPlanningBoardConfig>("IterationPlanningBoard", _contextManager.RoomContext.Token);
            return iterationPlanningCardConfig?.CardTabColumnName ?? _defaultTabColumnName;
        }

        /// <summary>
        /// Builds the dropdown entries for picking card columns: visible columns from stories,
        /// defects and test sets, as heading/name pairs. They are sorted by localized heading,
        /// de-duplicated as whole pairs, and preceded by a "(None)" entry whose value is empty.
        /// </summary>
        public IEnumerable<KeyValuePair<string, string>> GetColumnNamesForCardCustomization()
        {
            var switchableDetailColumns = GetVisibleColumnsForCustomizationDropdown("Story", "Defect", "TestSet");

            // `Distinct` compares both heading and name, so a column returned for more than one
            // asset type appears once. Two different columns with the same heading both remain.
            var colData = switchableDetailColumns.OrderAlphabeticallyBy(coldata => coldata.Key).Distinct().ToList();
            // The empty value of "(None)" matches the empty default tab column, which is treated
            // as blank and skipped.
            colData.Insert(0, new KeyValuePair<string, string>("(None)", ""));

            return colData;
        }

        /// <summary>
        /// Lazily yields columns that are visible for at least one of the given types, are not
        /// always-editable and are not named "Order". Each heading is localized at the moment it is
        /// yielded.
        /// </summary>
        private IEnumerable<KeyValuePair<string, string>> GetVisibleColumnsForCustomizationDropdown(params string[] assetTypeNames)
        {
            IAssetType[] assetTypes = Helper.ToAssetTypes(assetTypeNames);
            foreach (var colm in _columnManager.GetAnyColumn(assetTypes))
            {
                if (ColumnVisibleForAssetType(assetTypes, colm))
                {
                    if (!colm.IsAlwaysEditable)
                    {
                        if (!colm.Name.Equals("Order"))
                        {
                            yield return new KeyValuePair<string, string>(_localizer.Resolve(colm.Heading), colm.Name);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A column qualifies if any one of the asset types passes the per-type check.
        /// </summary>
        private bool ColumnVisibleForAssetType(IEnumerable<IAssetType> assetTypes, IColumnManagerColumn column)
        {
            return assetTypes.Any(t => ColumnVisibleForAssetType(t, column));
        }

        /// <summary>
        /// Long-text columns are excluded outright. Otherwise both the per-type entry and the
        /// column as a whole must be visible in the primary scope's customization ambit.
        /// </summary>
        private bool ColumnVisibleForAssetType(IAssetType assetType, IColumnManagerColumn column)
        {
            return !HasLongTextAttr(column) && column[assetType].IsVisible(CustomizationAmbit) && column.IsVisible(CustomizationAmbit);
        }

        private bool HasLongTextAttr(IColumnManagerColumn column)
        {
            return column.Attributes.Any(attr => attr.AttributeType == ElviRa.AttributeType.LongText);
        }

        /// <summary>
        /// Gets the user's stored query settings for one filter panel path. These are handed to the
        /// config filter service inside a custom query modification.
        /// </summary>
        private IQuerySettings GetQuerySettings(string filterPanelGadgetPath)
        {
            return _userProfile[filterPanelGadgetPath]["Query"].As<IQuerySettings>();
        }

        /// <summary>
        /// Loads backlog items for the dependency board. Group-by comes from the user's filter
        /// resolver and the filter panel depends on the room.
        /// </summary>
        public IEnumerable<PrimaryWorkitemModel> GetPrimaryWorkitems(DateTime? startDate)
        {
            var groupByRelation = GetGroupByRelation();
            var team = GetTeam();
            var additionalFilters = GetPrimaryWorkitemsInActiveTimeboxToken(startDate, team);

            IList<PrimaryWorkitemModel> primaryWorkitems = _mappingBuilder.For<PrimaryWorkitemModel>()
                .Map<IEnumerable<GroupByItem>>(GetGroupByMappingDataSource(), (model, value) => model.GroupBy = value)
                .WithFilterContext("$Scope", _contextManager.ScopeContext)
                .If(IsGroupByEpicCategory(groupByRelation))
                    .WithFilterContext("$SelectedEpicCategory", groupByRelation)
                .If(startDate != null)
                    .WithFilterContext("$StartDate", startDate)
                .If(team != "")
                    .WithFilterContext("$Team", team)
                .Filter2Token(additionalFilters)
                .WithApplicator(DependencyBoardBacklogFilterPanelGadgetPath)
                .ApplyFindFilter(DependencyBoardBacklogFilterPanelGadgetPath)
                .WithCustomQueryModification(query => _configFilterService.Apply(FilterMeta.Context, GetQuerySettings(DependencyBoardBacklogFilterPanelGadgetPath), query))
                .WhereNotDead()
                .Retrieve();
            MapGroupBy(primaryWorkitems);
            return primaryWorkitems;
        }

        /// <summary>
        /// Builds one semicolon-joined filter token. It always limits items to the `$Scope` scope
        /// and to a timebox that exists and is not closed. With a start date, it adds that the
        /// timebox must end after the date. With a team, it adds the same team-or-open-dependency
        /// rule used for epics. With neither, the base token is used alone.
        /// </summary>
        private string GetPrimaryWorkitemsInActiveTimeboxToken(DateTime? startDate, string team)
        {
            var tokenFilter = new List<string>() { "PrimaryWorkitem.Scope=$Scope;PrimaryWorkitem.Timebox;PrimaryWorkitem.Timebox.State.Code!='CLSD'" };
            if (startDate != null)
            {
                tokenFilter.Add("PrimaryWorkitem.Timebox.EndDate>$StartDate");
            }
            if (team != "")
            {
                tokenFilter.Add("(PrimaryWorkitem.Team=$Team|PrimaryWorkitem.Dependants[AssetState!='Closed';Team=$Team].@Count>'0'|PrimaryWorkitem.Dependencies[AssetState!='Closed';Team=$Team].@Count>'0')");
            }

            return string.Join(";", tokenFilter);
        }

        /// <summary>
        /// Reloads specific backlog items by ID, restricted to team-related ones when a team is in
        /// context. Closed items are dropped through `WhereNotClosed`, which differs from the
        /// `WhereNotDead` used by the date-based loader.
        /// </summary>
        public IEnumerable<PrimaryWorkitemModel> GetPrimaryWorkitems(IEnumerable<Oid> oids)
        {
            string team = GetTeam();
            IList<PrimaryWorkitemModel> primaryWorkitems = _mappingBuilder.For<PrimaryWorkitemModel>()
                .Map<IEnumerable<GroupByItem>>(GetGroupByMappingDataSource(), (model, value) => model.GroupBy = value)
                .Where("ID", oids.ToList())
                .If(team != "")
                    .Filter2Token("(PrimaryWorkitem.Team=$Team|PrimaryWorkitem.Dependants[Team=$Team].@Count>'0'|PrimaryWorkitem.Dependencies[Team=$Team].@Count>'0')")
                .If(team != "")
                    .WithFilterContext("$Team", team)
                .WhereNotClosed()
                .Retrieve();

            MapGroupBy(primaryWorkitems);
            return primaryWorkitems;
        }

        /// <summary>
        /// ID-based counterpart of the date-based iteration board loader. It maps the same four
        /// rendered card slots but applies no filter panel, epic category context or timebox token.
        /// </summary>
        public IEnumerable<IterationBoardPrimaryWorkitemModel> GetIterationBoardPrimaryWorkitems(IEnumerable<Oid> oids)
        {
            string team = GetTeam();
            var cardHeaderColumnName = GetCardHeaderColumnName();
            var leftSideColumnName = GetLeftSideColumnName();
            var rightSideColumnName = GetRightSideColumnName();
            var tabColumnName = GetTabColumnName();
            IList<IterationBoardPrimaryWorkitemModel> primaryWorkitems = _mappingBuilder.For<IterationBoardPrimaryWorkitemModel>()
                .Map<IEnumerable<GroupByItem>>(GetGroupByMappingDataSource(), (model, value) => model.GroupBy = value)
                .Map<string>(new CardColumnMappingDataSource(cardHeaderColumnName, _columnManager), (model, value) => model.HeaderContent = value)
                .Map<string>(new CardColumnMappingDataSource(leftSideColumnName, _columnManager), (model, value) => model.LeftBottomContent = value)
                .Map<string>(new CardColumnMappingDataSource(rightSideColumnName, _columnManager), (model, value) => model.RightBottomContent = value)
                .Map<string>(new CardColumnMappingDataSource(tabColumnName, _columnManager), (model, value) => model.BottomTabContent = value)
                .Where("ID", oids.ToList())
                .If(team != "")
                    .Filter2Token("(PrimaryWorkitem.Team=$Team|PrimaryWorkitem.Dependants[Team=$Team].@Count>'0'|PrimaryWorkitem.Dependencies[Team=$Team].@Count>'0')")
                .If(team != "")
                    .WithFilterContext("$Team", team)
                .WithCustomQueryModification(query => AddAttributesForCustomizedCard(query))
                .WhereNotClosed()
                .Retrieve();

            MapGroupBy(primaryWorkitems);
            return primaryWorkitems;
        }

        /// <summary>
        /// Returns the current team's token only inside a team room that has a team set. Any other
        /// case returns "", which is the value every caller tests to decide whether to add team
        /// filters.
        /// </summary>
        private string GetTeam()
        {
            if (!_contextManager.RoomContext.IsNull && _contextManager.RoomContext.AssetType.Is(_meta.GetAssetType("TeamRoom")))
            {
                if (_contextManager?.Team != null)
                {
                    return _contextManager.Team.Token;
                }
            }
            return "";
        }

        /// <summary>
        /// Loads the timeboxes of the current schedule that are not closed.
        /// </summary>
        public IEnumerable<TimeboxModel> GetTimeboxes()
        {
            var additionalFilters = "Timebox.State.Code!='CLSD';Timebox.Schedule=$Schedule";
            return _mappingBuilder.For<TimeboxModel>()
                .WithFilterContext("$Schedule", _contextManager.ScheduleContext)
                .Filter2Token(additionalFilters)
                .Retrieve();
        }

        /// <summary>
        /// Fills each returned timebox's planned and target estimates with one separate query per
        /// timebox. The target estimate uses an end date one day past `EndDate`, and the model's
        /// current `TargetEstimate` is passed along with it.
        /// </summary>
        public IEnumerable<TimeboxModel> GetTimeboxesWithStats()
        {
            var timeboxes = GetTimeboxes();

            foreach (var timebox in timeboxes)
            {
                timebox.PlannedEstimate = GetPlannedEstimate(timebox);
                timebox.TargetEstimate =
                    _iterationSchedulingService.GetTargetEstimate(_contextManager.Team?.Token, timebox.OidToken,
                        timebox.BeginDate, timebox.EndDate.AddDays(1), timebox.TargetEstimate);
            }

            return timeboxes;
        }

        /// <summary>
        /// Computes one timebox's planned figure in a single query on that timebox. It counts or
        /// sums the estimates of its non-dead backlog items for the team and scope in context; the
        /// user's `ByCount` setting chooses between count and sum.
        /// </summary>
        private double GetPlannedEstimate(TimeboxModel timebox)
        {
            var query = new Query2(Helper.ToOid(timebox.OidToken));
            var timeboxAssetType = _meta.GetAssetType("Timebox");

            var plannedEstimateDef = _userSettingsService.ByCount
                ? timeboxAssetType.GetAttributeDefinition(
                    "Workitems:PrimaryWorkitem[AssetState!=\"Dead\";Team=$Team;Scope=$ScopeContext].@Count")
                : timeboxAssetType.GetAttributeDefinition(
                    "Workitems:PrimaryWorkitem[AssetState!=\"Dead\";Team=$Team;Scope=$ScopeContext].Estimate.@Sum");

            // Reads history as of one day after whichever is later, the timebox's begin date or
            // its creation date. For example, a timebox created five days after it began is
            // measured on day six.
            query.MomentSlice = (timebox.BeginDate < timebox.CreateDate
                ? timebox.CreateDate
                : timebox.BeginDate).AddDays(1);
            query.Selection.Add(plannedEstimateDef);
            // `$Team` is only added when a team is in context, while `$ScopeContext` is always
            // added.
            if (_contextManager.Team != null)
            {
                query.FilterContext.Add("$Team", _contextManager.Team);
            }
            query.FilterContext.Add("$ScopeContext", _contextManager.ScopeContext);
            var result = _dataRetriever.Retrieve(query);
            // The query targets one oid, so exactly one asset is expected. A missing value for the
            // attribute falls back to 0.0.
            Asset timeboxWithStats = result.GetOnlyAsset();
            // Rounds to two places; for example, a sum of 12.345678 gives 12.35.
            return Math.Round(timeboxWithStats.GetAttributeValueOrDefault(plannedEstimateDef, 0.0), 2);
        }

        /// <summary>
        /// Builds the filter panel state: current values from the resolvers, defaults, and the
        /// option lists for group-by, column-by and view.
        /// </summary>
        public FilterConfiguration GetFilterConfiguration()
        {
            IList<ScopeModel> scopes = _mappingBuilder.For<ScopeModel>()
                .WithFilterContext("$ScopeContext", _contextManager.ScopeContext)
                .Filter2Token("Scope.ID=$ScopeContext")
                .Retrieve();
            DateTime defaultStartDate;
            // Eight weeks is the default when the duration cannot be derived from a single scope's
            // dates.
            int defaultDuration = 8;

            // Only a plain primary scope, with no user-selected schedule and no scope label, gets
            // defaults taken from that scope. `First` throws if the retrieved scopes do not
            // include the primary scope.
            if (!_contextManager.PrimaryScopeContext.IsNull && _contextManager.UserSelectedSchedule.IsNull && _contextManager.ScopeLabelContext.IsNull)
            {
                var currentScope = scopes.First(scope => scope.Oid == _contextManager.PrimaryScopeContext);
                defaultStartDate = currentScope.BeginDate;
                if (currentScope.EndDate != null)
                {
                    // The duration is the scope length in whole weeks, capped at 52. For example,
                    // 90 days gives 12 weeks, while 400 days gives 57, which is cut to 52.
                    defaultDuration = (currentScope.EndDate.Value - currentScope.BeginDate).Days / 7;
                    if (defaultDuration > 52)
                        defaultDuration = 52;
                }
            }
            else
            {
                // Otherwise the start is the earliest scope beginning after now; if none begins in
                // the future, it is the latest begin date. `Max` throws when no scope is retrieved
                // at all.
                var newScopes = scopes.Where(scope => scope.BeginDate > _meta.LocalNow);
                if (newScopes.Count() > 0)
                {
                    defaultStartDate = newScopes.Min(scope => scope.BeginDate);
                }
                else
                {
                    defaultStartDate = scopes.Max(scope => scope.BeginDate);
                }
            }

            // Each current value comes from its resolver and falls back to the matching default
            // when the resolver holds "-". `DurationInterval` has no such fallback.
            var filterConfiguration = new FilterConfiguration
            {
                StartDate = GetStartDate(defaultStartDate),
                DefaultStartDate = defaultStartDate,
                Duration = GetDuration(defaultDuration.ToString()),
                DefaultDuration = defaultDuration.ToString(),
                DurationInterval = GetDurationInterval(),
                DefaultDurationInterval = "Weeks",
                EpicGroupByOptions = GetEpicGroupByOptions(),
                PrimaryWorkitemGroupByOptions = GetPrimaryWorkitemGroupByOptions(),
                GroupBy = GetGroupByRelation(),
                DefaultGroupBy = Oid.Null.Token,
                ColumnByOptions = GetColumnByOptions(),
                DefaultColumnBy = GetDefaultColumnByOptions(),
                ColumnBy = GetColumnBy(),
                ShowPast = ShowPast(),
                DependencyViewOptions = GetViewOptions(),
                DependencyView = GetDependencyView(),
                DefaultDependencyView = GetDefaultDependencyView()
            };

            return filterConfiguration;
        }

        private string GetDefaultDependencyView()
        {
            // Planning rooms open on epics; every other context opens on backlog items.
            return IsPlanningRoom() ? "Epic" : "BacklogItems";
        }

        private string GetDefaultColumnByOptions()
        {
            // Column by timebox is the default only in a team room that has a schedule; otherwise
            // it is by date.
            return IsIterationTeamRoom() ? "Timebox" : "Date";
        }

        private bool IsPlanningRoom()
        {
            return !_contextManager.RoomContext.IsNull && _contextManager.RoomContext.AssetType.Is(_meta.GetAssetType("PlanningRoom"));
        }

        private bool IsTeamRoom()
        {
            return !_contextManager.RoomContext.IsNull && _contextManager.RoomContext.AssetType.Is(_meta.GetAssetType("TeamRoom"));
        }

        /// <summary>
        /// True only in a team room whose schedule context token parses into an oid that is not
        /// null.
        /// </summary>
        private bool IsIterationTeamRoom()
        {
            if (IsTeamRoom())
            {
                Oid scheduleOid;
                return (Oid.TryFromToken(_contextManager.ScheduleContext.Token, _meta, out scheduleOid) ? scheduleOid : null) != Oid.Null;
            }
            return false;
        }

        /// <summary>
        /// The iteration planning board applies only when its feature is visible and the room is a
        /// team room with a schedule. This test decides which group-by source
        /// `GetGroupByMappingDataSource` reads.
        /// </summary>
        private bool IsIterationPlanningBoardView()
        {
            return VisibilityExtensions.IsFeatureVisible("IterationPlanningBoard") && IsIterationTeamRoom();
        }

        /// <summary>
        /// Builds the group rows for epics: one row per distinct related asset referenced by the
        /// epics' groups, loaded in the related type's default order. AccessRestricted follows when
        /// grouping by parent and some epic's parent came back as a null token, and a final "None"
        /// row comes last.
        /// </summary>
        public IEnumerable<GroupByItem> GetEpicGroupByAssets(IEnumerable<EpicModel> epics)
        {
            var groupByRelation = GetGroupByRelation();

            // `Distinct` removes repeats when many epics share the same group asset, so each asset
            // is queried once.
            var oids = epics.SelectMany(epic => epic.GroupBy.Select(groupBy => Helper.ToOid(groupBy.OidToken))).Distinct();
            var list = GetGroupByItems(groupByRelation, oids);

            bool containsNA = (groupByRelation == "Epic.Super") && epics.Any(epic => epic.IsSuperExists && epic.Super == Oid.Null.Token);
            if (containsNA)
            {
                list.Add(new GroupByItem() { OidToken = Oid.Null.Token, Id = "AccessRestricted", Name = _localizer.Resolve("AccessRestricted") });
            }

            list.Add(new GroupByItem() { OidToken = Oid.Null.Token, Id = "None", Name = _localizer.Resolve("None") });

            return list;
        }

        /// <summary>
        /// Builds group rows for dependency board backlog items. Grouping by type gives up to three
        /// rows (Story, Defect, TestSet), one for each type present. Grouping by a relation gives
        /// the related assets followed by "None". Either way, a NotApplicable row may be appended.
        /// </summary>
        public IEnumerable<GroupByItem> GetPrimaryWorkitemGroupByAssets(IEnumerable<PrimaryWorkitemModel> primaryWorkitems)
        {
            var groupByRelation = GetGroupByRelation();
            List<GroupByItem> list = new List<GroupByItem>();

            // These row Ids match the `GroupBy` Ids that `MapGroupBy` sets from each item's asset
            // type, so items fall into the matching rows.
            if (groupByRelation == PrimaryWorkitemType)
            {
                if (primaryWorkitems.Any(primaryWorkitem => primaryWorkitem.AssetType == "Story"))
                {
                    list.Add(new GroupByItem() { OidToken = Oid.Null.Token, Id = "Story", Name = _localizer.Resolve("Story") });
                }

                if (primaryWorkitems.Any(primaryWorkitem => primaryWorkitem.AssetType == "Defect"))
                {
                    list.Add(new GroupByItem() { OidToken = Oid.Null.Token, Id = "Defect", Name = _localizer.Resolve("Defect") });
                }

                if (primaryWorkitems.Any(primaryWorkitem => primaryWorkitem.AssetType == "TestSet"))
                {
                    list.Add(new GroupByItem() { OidToken = Oid.Null.Token, Id = "TestSet", Name = _localizer.Resolve("TestSet") });
                }
            }
            else
            {
                var oids = primaryWorkitems.SelectMany(primaryWorkitem => primaryWorkitem.GroupBy.Select(groupBy => Helper.ToOid(groupBy.OidToken))).Distinct();
                list.AddRange(GetGroupByItems(groupByRelation, oids));
                list.Add(new GroupByItem() { OidToken = Oid.Null.Token, Id = "None", Name = _localizer.Resolve("None") });

            }

            GetGroupByOtherItems(groupByRelation, list);

            return list;
        }

        /// <summary>
        /// Iteration board version of the backlog group rows. It reads group-by from the room
        /// config and sets `Relation` on each row, naming the attribute or "EpicCategory" when
        /// grouping by an epic category.
        /// </summary>
        public IEnumerable<GroupByItem> GetPrimaryWorkitemGroupByAssets(IEnumerable<IterationBoardPrimaryWorkitemModel> primaryWorkitems)
        {
            var groupByRelation = GetIterationPlanningBoardGroupBy();
            List<GroupByItem> list = new List<GroupByItem>();

            if (groupByRelation == PrimaryWorkitemType)
            {
                if (primaryWorkitems.Any(primaryWorkitem => primaryWorkitem.AssetType == "Story"))
                {
                    list.Add(new GroupByItem() { OidToken = Oid.Null.Token, Id = "Story", Name = _localizer.Resolve("Story"), Relation = PrimaryWorkitemType });
                }

                if (primaryWorkitems.Any(primaryWorkitem => primaryWorkitem.AssetType == "Defect"))
                {
                    list.Add(new GroupByItem() { OidToken = Oid.Null.Token, Id = "Defect", Name = _localizer.Resolve("Defect"), Relation = PrimaryWorkitemType });
                }

                if (primaryWorkitems.Any(primaryWorkitem => primaryWorkitem.AssetType == "TestSet"))
                {
                    list.Add(new GroupByItem() { OidToken = Oid.Null.Token, Id = "TestSet", Name = _localizer.Resolve("TestSet"), Relation = PrimaryWorkitemType });
                }
            }
            else
            {
                var oids = primaryWorkitems.SelectMany(primaryWorkitem => primaryWorkitem.GroupBy.Select(groupBy => Helper.ToOid(groupBy.OidToken))).Distinct();
                list.AddRange(GetGroupByItems(groupByRelation, oids));
                string relation = groupByRelation == "NULL" ? "NULL" : IsGroupByEpicCategory(groupByRelation) ? "EpicCategory" : _meta.GetAttributeDefinition(groupByRelation).Name;
                list.Add(new GroupByItem() { OidToken = Oid.Null.Token, Id = "None", Name = _localizer.Resolve("None"), Relation = relation });
            }

            GetGroupByOtherItems(groupByRelation, list);

            return list;
        }

        /// <summary>
        /// Appends a NotApplicable row when grouping by an attribute that belongs to a specific
        /// workitem type rather than to PrimaryWorkitem. Items of other types then have a row
        /// matching the NotApplicable group `MapGroupBy` gives them. The marker, epic category and
        /// null group-by values skip the attribute lookup.
        /// </summary>
        private void GetGroupByOtherItems(string groupByRelation, List<GroupByItem> groupByItems)
        {
            string assetType = groupByRelation != Oid.Null.Token && groupByRelation != PrimaryWorkitemType && !IsGroupByEpicCategory(groupByRelation) ? _meta.GetAttributeDefinition(groupByRelation).AssetType.Token : Oid.Null.Token;
            if (assetType != "NULL" && assetType != "PrimaryWorkitem")
            {
                groupByItems.Add(new GroupByItem() { OidToken = Oid.Null.Token, Id = "NotApplicable", Name = _localizer.Resolve("Label'N/A"), Relation = "NotApplicable" });
            }
        }

        /// <summary>
        /// Epic grouping needs a placeholder only for the parent relation: an epic with no group
        /// whose parent exists but came back as a null token gets AccessRestricted, matching the
        /// row added in `GetEpicGroupByAssets`.
        /// </summary>
        private void MapGroupBy(IEnumerable<EpicModel> epics)
        {
            var groupByRelation = GetGroupByRelation();
            if (groupByRelation == "Epic.Super")
            {
                foreach (var epic in epics)
                {
                    if (epic.GroupBy.Count() == 0 && epic.IsSuperExists && epic.Super == Oid.Null.Token)
                    {
                        epic.GroupBy = new List<GroupByItem> { new GroupByItem() { OidToken = Oid.Null.Token, Id = "AccessRestricted" } };
                    }
                }
            }
        }

        /// <summary>
        /// Type and epic category grouping select nothing through the mapping source, so here every
        /// item gets its asset type as its group, or, for epic categories, the first epic in
        /// `Super`. Items with no `Super` entry keep an empty group. For other attributes, items
        /// with no group and a type other than the attribute's owner get NotApplicable.
        /// </summary>
        private void MapGroupBy(IEnumerable<IterationBoardPrimaryWorkitemModel> primaryWorkitems)
        {
            var groupByRelation = GetIterationPlanningBoardGroupBy();
            if (groupByRelation != Oid.Null.Token)
            {
                if (groupByRelation == PrimaryWorkitemType)
                {
                    primaryWorkitems.ForEach(primaryWorkitem => primaryWorkitem.GroupBy = new List<GroupByItem> { new GroupByItem() { OidToken = Oid.Null.Token, Id = primaryWorkitem.AssetType } });
                }
                else if (IsGroupByEpicCategory(groupByRelation))
                {
                    foreach (var primaryWorkitem in primaryWorkitems)
                    {
                        var epic = primaryWorkitem.Super.FirstOrDefault();
                        if (epic != null)
                        {
                            primaryWorkitem.GroupBy = new List<GroupByItem> { new GroupByItem { OidToken = epic.OidToken, Id = epic.OidToken, Name = epic.Name } };
                        }
                    }
                }
                else
                {
                    string assetType = _meta.GetAttributeDefinition(groupByRelation).AssetType.Token;
                    if (assetType != "PrimaryWorkitem")
                    {
                        foreach (var primaryWorkitem in primaryWorkitems)
                        {
                            if (primaryWorkitem.GroupBy.Count() == 0 && assetType != primaryWorkitem.AssetType)
                            {
                                primaryWorkitem.GroupBy = new List<GroupByItem> { new GroupByItem() { OidToken = Oid.Null.Token, Id = "NotApplicable" } };
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same rules as the iteration board overload, but the group-by is read from the user's
        /// resolver, as `GetPrimaryWorkitems` uses it.
        /// </summary>
        private void MapGroupBy(IEnumerable<PrimaryWorkitemModel> primaryWorkitems)
        {
            var groupByRelation = GetGroupByRelation();
            if (groupByRelation != Oid.Null.Token)
            {
                if (groupByRelation == PrimaryWorkitemType)
                {
                    primaryWorkitems.ForEach(primaryWorkitem => primaryWorkitem.GroupBy = new List<GroupByItem> { new GroupByItem() { OidToken = Oid.Null.Token, Id = primaryWorkitem.AssetType } });
                }
                else if (IsGroupByEpicCategory(groupByRelation))
                {
                    foreach (var primaryWorkitem in primaryWorkitems)
                    {
                        var epic = primaryWorkitem.Super.FirstOrDefault();
                        if (epic != null)
                        {
                            primaryWorkitem.GroupBy = new List<GroupByItem> { new GroupByItem { OidToken = epic.OidToken, Id = epic.OidToken, Name = epic.Name } };
                        }
                    }
                }
                else
                {
                    string assetType = _meta.GetAttributeDefinition(groupByRelation).AssetType.Token;
                    if (assetType != "PrimaryWorkitem")
                    {
                        foreach (var primaryWorkitem in primaryWorkitems)
                        {
                            if (primaryWorkitem.GroupBy.Count() == 0 && assetType != primaryWorkitem.AssetType)
                            {
                                primaryWorkitem.GroupBy = new List<GroupByItem> { new GroupByItem() { OidToken = Oid.Null.Token, Id = "NotApplicable" } };
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Loads the assets the items are grouped under, filtered to the given oids and sorted
        /// ascending by the related type's default order attribute. Epic categories are grouped by
        /// epics. A null group-by returns an empty list without querying.
        /// </summary>
        private List<GroupByItem> GetGroupByItems(string groupByRelation, IEnumerable<Oid> groupByOids)
        {
            var items = new List<GroupByItem>();

            if (groupByRelation != Oid.Null.Token)
            {
                bool isGroupByStatus = groupByRelation == "PrimaryWorkitem.Status";
                bool isGroupByEpicCategory = IsGroupByEpicCategory(groupByRelation);
                IAssetType relatedAssetType = isGroupByEpicCategory ? _meta.GetAssetType("Epic") : _meta.GetAttributeDefinition(groupByRelation).RelatedAssetType;
                // Release groups are named with their value stream: a release named R1 in value
                // stream VS appears as "VS -> R1".
                bool isGroupByRelease = (relatedAssetType == _meta.GetAssetType("Release"));
                string relation = isGroupByEpicCategory ? "EpicCategory" : _meta.GetAttributeDefinition(groupByRelation).Name;

                var query = new Query2(relatedAssetType);
                query.Selection.Add(relatedAssetType.NameAttribute);
                query.Selection.Add(relatedAssetType.DefaultOrderByAttribute);
                if (isGroupByRelease)
                {
                    query.Selection.Add(relatedAssetType.GetAttributeDefinition("ValueStream.Name"));
                }
                // For status grouping, each row also carries the status's teams and, when the type
                // defines the attribute, its selected schemes.
                if (isGroupByStatus)
                {
                    query.Select("Team");
                    IAttributeDefinition selectedInSchemes;
                    if (query.AssetType.TryGetAttributeDefinition("SelectedInSchemes", out selectedInSchemes))
                    {
                        query.Select("SelectedInSchemes");
                    }
                }

                // The oids feed an equality term on ID, so only group assets actually referenced
                // by the loaded items are returned.
                query.Filter2.AddOperatorTerm(OpType.Equal, true, relatedAssetType.GetAttributeDefinition("ID"), groupByOids.ToList());
                query.OrderBy = query.OrderBy.MajorSort(relatedAssetType.DefaultOrderByAttribute, Order.Ascending);

                var groupByItems = _dataRetriever.Retrieve(query).Assets.Select(asset => new GroupByItem
                {
                    OidToken = asset.Oid.Token,
                    Id = asset.Oid.Token,
                    Relation = relation,
                    Name = isGroupByRelease ? 
                        $"{asset.GetAttributeValue("ValueStream.Name").ToString()} -> {asset.GetAttributeValue(relatedAssetType.NameAttribute).ToString()}"
                        : asset.GetAttributeValue(relatedAssetType.NameAttribute).ToString(),
                    Schemes = isGroupByStatus ? asset.GetAttributeValues("SelectedInSchemes") : null,
                    Teams = isGroupByStatus ? asset.GetAttributeValues("Team") : null,
                });

                items.AddRange(groupByItems);
            }

            return items;
        }

        /// <summary>
        /// A resolver value of "-" means nothing is stored, so the computed default is used. Any
        /// other value is parsed as a database date.
        /// </summary>
        private DateTime GetStartDate(DateTime defaultStartDate)
        {
            var path = GetResolverPath("StartDate");
            var currentValue = FilterMeta.GetResolver(path).LoadCurrentValue();
            return currentValue != "-" ? new DB.DateTime(currentValue).ToDateTime() : defaultStartDate;
        }

        private string GetDuration(string defaultDuration)
        {
            var path = GetResolverPath("Duration");
            var currentValue = FilterMeta.GetResolver(path).LoadCurrentValue();
            return currentValue != "-" ? currentValue : defaultDuration;
        }

        /// <summary>
        /// Returns the stored interval as it is, including "-", unlike the other resolver getters.
        /// </summary>
        private string GetDurationInterval()
        {
            var path = GetResolverPath("DurationInterval");
            return FilterMeta.GetResolver(path).LoadCurrentValue();
        }

        /// <summary>
        /// Returns the room config's group-by, or grouping by the item's team when there is no
        /// config or its value is null.
        /// </summary>
        public string GetIterationPlanningBoardGroupBy()
        {
            IterationPlanningBoardConfig iterationPlanningCardConfig =
                         _configRepository.RetrieveGlobal<IterationPlanningBoardConfig>("IterationPlanningBoard", _contextManager.RoomContext.Token);
            return iterationPlanningCardConfig?.GroupBy ?? "PrimaryWorkitem.Team";
        }

        /// <summary>
        /// False when the room has no iteration planning board config.
        /// </summary>
        public bool CheckIterationPlanningBoardWorkItemCountEnabled()
        {
            IterationPlanningBoardConfig iterationPlanningCardConfig =
                         _configRepository.RetrieveGlobal<IterationPlanningBoardConfig>("IterationPlanningBoard", _contextManager.RoomContext.Token);
            return iterationPlanningCardConfig != null && iterationPlanningCardConfig.IsWorkitemsCountEnabled;
        }

        /// <summary>
        /// "-" maps to the null oid token, which every group-by check treats as no grouping.
        /// </summary>
        private string GetGroupByRelation()
        {
            var path = GetResolverPath("GroupBy");
            var currentValue = FilterMeta.GetResolver(path).LoadCurrentValue();
            return currentValue != "-" ? currentValue : Oid.Null.Token;
        }

        private string GetColumnBy()
        {
            var path = GetResolverPath("ColumnBy");
            var currentValue = FilterMeta.GetResolver(path).LoadCurrentValue();
            // A stored column-by is only honoured when there is a schedule context; otherwise the
            // room default is returned.
            return (currentValue != "-" && _contextManager.ScheduleContext != Oid.Null) ? currentValue : GetDefaultColumnByOptions();
        }

        private bool ShowPast()
        {
            var path = GetResolverPath("ShowPast");
            // Past columns are always shown unless columns are by date. In that case the stored
            // value must parse as a boolean, or `bool.Parse` throws.
            return GetColumnBy() != "Date" ? true : bool.Parse(FilterMeta.GetResolver(path).LoadCurrentValue());
        }

        private string GetDependencyView()
        {
            var path = GetResolverPath("DependencyView");
            var currentValue = FilterMeta.GetResolver(path).LoadCurrentValue();
            return currentValue != "-" ? currentValue : GetDefaultDependencyView();
        }


        /// <summary>
        /// Epic group-by choices: "None" first, then the epic's team, scope, parent and planned
        /// release plus every visible single-value list attribute, sorted by localized name.
        /// </summary>
        private List<object> GetEpicGroupByOptions()
        {
            List<object> epicGroupByOptions = new List<object> { new { id = Oid.Null.Token, text = _localizer.Resolve("None") } };
            var visibleAttributes = new List<IAttributeDefinition>
            {
                _meta.GetAttributeDefinition("Epic.Team"),
                _meta.GetAttributeDefinition("Epic.Scope"),
                _meta.GetAttributeDefinition("Epic.Super"),
                _meta.GetAttributeDefinition("Epic.PlannedRelease")
            };
            var collection = GetVisibleAttributesOn(_meta.GetAssetType("Epic"));
            visibleAttributes.AddRange(collection);
            epicGroupByOptions.AddRange(GetGroupByOptions(visibleAttributes));
            return epicGroupByOptions;
        }

        /// <summary>
        /// Builds backlog group-by choices as one option group per workitem type, starting from
        /// PrimaryWorkitem itself. Types with no qualifying attributes get no group.
        /// </summary>
        public List<object> GetPrimaryWorkitemGroupByOptions()
        {
            List<object> primaryWorkitemGroupByOptions = new List<object> { new { id = Oid.Null.Token, text = _localizer.Resolve("None") } };
            IAssetType assetType = _meta.GetAssetType("PrimaryWorkitem");
            var assetTypes = assetType.Concat(assetType.AssetTypes);

            foreach (var eachType in assetTypes)
            {
                List<object> options = new List<object>();
                var eachTypeAssetDefs = GetVisibleAttributesOn(eachType).ToList();
                // Only the base type gets parent, team and release, the "Type" choice and one
                // entry per epic category in the primary scope. These extra ids are the values
                // that `IsGroupByEpicCategory` and the `PrimaryWorkitemType` checks later
                // recognise.
                if (eachType.Token == "PrimaryWorkitem")
                {
                    eachTypeAssetDefs.Add(_meta.GetAttributeDefinition("PrimaryWorkitem.Super"));
                    eachTypeAssetDefs.Add(_meta.GetAttributeDefinition("PrimaryWorkitem.Team"));
                    eachTypeAssetDefs.Add(_meta.GetAttributeDefinition("PrimaryWorkitem.Release"));
                    options.AddRange(GetGroupByOptions(eachTypeAssetDefs));
                    /*Epic category is displayed only for primary workitem asset type*/
                    options.Add(new { id = PrimaryWorkitemType, text = "Type" });
                    var epicCategories = GetEpicCategories();
                    foreach (var epicCategory in epicCategories)
                    {
                        options.Add(new { id = epicCategory.OidToken, text = epicCategory.Name });
                    }
                }
                else
                {
                    options.AddRange(GetGroupByOptions(eachTypeAssetDefs));
                }
                if (options.Count > 0)
                {
                    primaryWorkitemGroupByOptions.Add(new { optgroup = _localizer.Resolve(eachType.DisplayName), children = options });
                }
            }

            return primaryWorkitemGroupByOptions;
        }

        /// <summary>
        /// Attributes offered for grouping must be single-value relations to a list type defined on
        /// this type itself and visible in the current scope.
        /// </summary>
        private IEnumerable<IAttributeDefinition> GetVisibleAttributesOn(IAssetType assetType)
        {
            return assetType.GetAllAttributeDefinitions()
                .Where(IsPivotableListAttribute)
                .Where(IsVisibleListAttribute);
        }

        private bool IsPivotableListAttribute(IAttributeDefinition definition)
        {
            return
                definition.AttributeType == ElviRa.AttributeType.Relation &&
                definition.RelatedAssetType.Is(_meta.GetAssetType("List")) &&
                !definition.IsMultivalue &&
                definition.Base == null;
        }

        private bool IsVisibleListAttribute(IAttributeDefinition definition)
        {
            return IsDefinitionVisible(definition) && HasNoDerivedDefinitionsOrSomeAreVisible(definition);
        }

        private bool IsDefinitionVisible(IAttributeDefinition definition)
        {
            return definition.IsVisible(new MultiScopeAmbit(_contextManager.ScopeContext));
        }

        /// <summary>
        /// An attribute with derived types is kept only if it is visible on at least one of them.
        /// An attribute with no derived types depends only on its own visibility.
        /// </summary>
        private bool HasNoDerivedDefinitionsOrSomeAreVisible(IAttributeDefinition definition)
        {
            var collection = definition.AssetType.AssetTypes
                .Select(derivedType => derivedType.GetAttributeDefinition(definition.Name));

            return !collection.Any() || collection.Any(IsDefinitionVisible);
        }

        /// <summary>
        /// Custom attributes are labelled by the column name service, others by their display name;
        /// the result is then sorted by the localized label.
        /// </summary>
        private List<object> GetGroupByOptions(List<IAttributeDefinition> attributes)
        {
            var list = attributes.Select(attribute => new
            {
                id = attribute.Token,
                text = _localizer.Resolve(attribute.IsCustom ? _columnNameService.GetName(attribute) : attribute.DisplayName)
            }).OrderAlphabeticallyBy(item => item.text).ToList<object>();
            return list;
        }

        /// <summary>
        /// Timebox columns are offered only when there is a schedule context, matching the
        /// condition in `GetColumnBy`.
        /// </summary>
        private List<object> GetColumnByOptions()
        {
            List<object> columnByOptions = new List<object> { new { id = "Date", text = _localizer.Resolve("Date") } };
            if (_contextManager.ScheduleContext != Oid.Null)
            {
                columnByOptions.Add(new { id = "Timebox", text = _localizer.Resolve("Timebox") });
            }
            return columnByOptions;

        }

        private List<object> GetViewOptions()
        {
            List<object> viewByOptions =
                new List<object>
                {
                     new {id = "Epic", text = _localizer.Resolve("Plural'Epic")},
                     new {id = "BacklogItems", text = _localizer.Resolve("BacklogItems")}
                };
            return viewByOptions;
        }

        /// <summary>
        /// For example, "GroupBy" becomes "PlanningRoom/DependencyBoard/Filter/GroupBy".
        /// </summary>
        private string GetResolverPath(string resolverItem)
        {
            return ResolverPrefix + resolverItem;
        }

        /// <summary>
        /// The null group-by, the type marker and epic category oids are not attribute tokens, so
        /// they get a source that selects and returns nothing. `MapGroupBy` fills those groups
        /// after retrieval.
        /// </summary>
        private IMappingDataSource GetGroupByMappingDataSource()
        {
            var groupByRelation = IsIterationPlanningBoardView() ? GetIterationPlanningBoardGroupBy() : GetGroupByRelation();
            if (groupByRelation == Oid.Null.Token || groupByRelation == PrimaryWorkitemType || IsGroupByEpicCategory(groupByRelation))
            {
                return new NoGroupByMappingDataSource();
            }
            else
            {
                return new GroupByMappingDataSource(_meta.GetAttributeDefinition(groupByRelation));
            }
        }

        private class NoGroupByMappingDataSource : IMappingDataSource
        {
            public IEnumerable<IAttributeDefinition> GetSelection(IAssetType assetType)
            {
                return new IAttributeDefinition[] { };
            }

            public object GetValue(Asset asset)
            {
                return new GroupByItem[] { };
            }
        }

        private class GroupByMappingDataSource : IMappingDataSource
        {
            private readonly IAttributeDefinition _relation;

            public GroupByMappingDataSource(IAttributeDefinition relation)
            {
                _relation = relation;
            }

            public IEnumerable<IAttributeDefinition> GetSelection(IAssetType assetType)
            {
                // Selects the relation together with the attributes needed to build its related
                // values, including names, so that `GetValue` needs no extra query.
                return _relation.Concat(Helper.GetRelatedValuesNeededAttributes(_relation));
            }

            public object GetValue(Asset asset)
            {
                // A missing relation, an empty value list or a first value equal to the null oid
                // gives an empty group. Epic `MapGroupBy` may later replace that empty group with
                // AccessRestricted.
                if ((asset.GetAttribute(_relation) == null) || (asset.GetAttribute(_relation).Values.Count == 0) || ((Oid)asset.GetAttribute(_relation).Values[0] == Oid.Null))
                    return new GroupByItem[] { };

                // Multi-value relations give one group item per related asset; a missing name
                // becomes an empty string.
                return Helper.BuildRelatedValuesList(_relation, asset).Select(related => new GroupByItem
                {
                    OidToken = related.Oid.Token,
                    Id = related.Oid.Token,
                    Name = related.GetAttributeValueOrDefault(related.AssetType.NameAttribute, string.Empty)
                }).ToList();
            }
        }

        /// <summary>
        /// Renders one configured card column for each asset to a string. The attributes it needs
        /// must already be selected by `AddAttributesForCustomizedCard`, since `GetSelection` adds
        /// none.
        /// </summary>
        private class CardColumnMappingDataSource : IMappingDataSource
        {
            private readonly string _columnName;
            private readonly IColumnManager _columnManager;

            public CardColumnMappingDataSource(string columnName, IColumnManager columnManager)
            {
                _columnName = columnName;
                _columnManager = columnManager;
            }

            public IEnumerable<IAttributeDefinition> GetSelection(IAssetType assetType)
            {
                return new List<IAttributeDefinition>();
            }

            /// <summary>
            /// A blank column name, an unknown column or a render with no value each produce the
            /// rendered form of an empty result, so each card slot always gets a string.
            /// </summary>
            public object GetValue(Asset asset)
            {
                var renderedColumn = UIColumnResult.Empty();
                if (_columnName.HasValue())
                {
                    var column = _columnManager.GetColumn(_columnName);

                    if (column == null)
                        return renderedColumn.Renderable.RenderToString();

                    renderedColumn = new UIColumnResult()
                                    .FromManagerColumn(column)
                                    .WithAsset(asset).WithCellArguments(new CellArguments(asset) { ContainerID = "iterationPlanningBoardContainer" })
                                    .Render();

                    if (!renderedColumn.HasValue)
                        return UIColumnResult.Empty().Renderable.RenderToString();

                }

                return renderedColumn.Renderable.RenderToString();
            }
        }

        /// <summary>
        /// True only when the value parses as a non-null oid whose type is an epic category.
        /// Attribute tokens and marker values return false.
        /// </summary>
        private bool IsGroupByEpicCategory(string groupByRelation)
        {
            Oid epicCategory;
            return Oid.TryFromToken(groupByRelation, _meta, out epicCategory) && epicCategory.Token != Oid.Null.Token && epicCategory.AssetType.Is(_meta.GetAssetType("EpicCategory"));
        }

        /// <summary>
        /// Loads the epic categories selected in the primary scope's schemes, excluding closed
        /// ones, in their `Order`.
        /// </summary>
        private IEnumerable<ElviRa.Web.Models.EpicCategory> GetEpicCategories()
        {
            var mapping = _mappingBuilder.For<ElviRa.Web.Models.EpicCategory>()
                .Where("SelectedInSchemes.Scopes", _contextManager.PrimaryScopeContext)
                .WhereNotClosed()
                .OrderBy("Order");
            return mapping.Retrieve();
        }
    }
}
