/*
 * Serves the roadmap view: it reads the user's roadmap settings from filter resolvers, loads the
 * tracked epics, builds group-by rows and computes velocity graph series. Every setting is read
 * through a resolver path under one of two roots. The root is picked by whether the lazily
 * resolved IFilterMeta has a context, so the same stored key is kept apart between the planning
 * and planning-room screens. Tracked epics are loaded with color-by and group-by mappings plus the
 * filter panel's filters, then fed to CollectVelocityPoints for the graph. The filter panel, mini
 * panel, config popover and collapsed rows/columns are gathered into one filter list, which is
 * used to reset, look up and snapshot filter values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Meta;
using ElviRa.Profile;
using ElviRa.Retrieval;
using ElviRa.ServiceLocator;
using ElviRa.Web.ConfigFilters;
using ElviRa.Web.Config;
using ElviRa.Web.Extensions;
using ElviRa.Web.Filters;
using ElviRa.Web.Gadgets;
using ElviRa.Web.Persistence;
using ElviRa.Web.Settings;
using ElviRa.Web.Util;

namespace ElviRa.Web.DomainServices.Roadmapping
{
    /// <summary>
    /// Apart from the bubble context, no setting is cached; each getter loads the resolver's
    /// current value on every call, so a change saved through a resolver is seen by the next call
    /// on the same instance.
    /// </summary>
    public class RoadmappingData : IRoadmappingData
    {
        private readonly IDatabase _database;
        private readonly IContextManager _contextManager;
        /// <summary>
        /// Resolved from the service locator on first access rather than in the constructor, so
        /// IFilterMeta only has to be resolvable once a member that needs it runs.
        /// </summary>
        private readonly Lazy<IFilterMeta> _filterMeta;
        private readonly IDataRetriever _dataRetriever;
        private readonly IColumnNameService _columnNameService;
        private readonly IConfigFilterService _configFilterService;
        private readonly ISavedRoadmapFilterService _savedRoadmapFilterService;
        private readonly IProfile _userProfile;
        private readonly IMetaModel _meta;
        /// <summary>
        /// Fallback used by GetColorByRelation whenever the stored ColorBy value does not name an
        /// attribute the meta model knows.
        /// </summary>
        private const string DefaultColorByRelation = "Epic.Category";

        public RoadmappingData(IDatabase database, IContextManager contextManager, IDataRetriever dataRetriever,
            IColumnNameService columnNameService, IConfigFilterService configFilterService,
            ISavedRoadmapFilterService savedRoadmapFilterService, IProfile userProfile, IMetaModel meta)
        {
            _database = database;
            _contextManager = contextManager;
            _dataRetriever = dataRetriever;
            _columnNameService = columnNameService;
            _configFilterService = configFilterService;
            _savedRoadmapFilterService = savedRoadmapFilterService;
            _userProfile = userProfile;
            _filterMeta = new Lazy<IFilterMeta>(Locator.Resolve<IFilterMeta>);
            _meta = meta;
        }

        /// <summary>
        /// Backing field for FilterBubbleContext; once built it is reused for the life of this
        /// instance, so later changes to the query settings do not reach it.
        /// </summary>
        private FilterBubbleContext _bubbleList;

        public FilterBubbleContext FilterBubbleContext
        {
            // Built on first access from the current filter meta and query settings, with an empty
            // string array and the config filter service.
            get { return _bubbleList ?? (_bubbleList = new FilterBubbleContext(FilterMeta, GetQuerySettings(),
                new string[0], _configFilterService)); }
        }

        /// <summary>
        /// Loads the tracked epics, then only the scopes those epics belong to, and returns both
        /// keyed by OidToken; ToDictionary throws if two entries share a token.
        /// </summary>
        public RoadmappingViewModel GetTrackedEpicsAndScopes()
        {
            var epics = GetTrackedEpics();
            // Distinct keeps each scope ID once in the ID filter passed to the scope query.
            var scopeOids = epics.Select(epic => Helper.ToOid(epic.Scope)).Distinct().ToList();
            var scopes = _database.FindAllFiltered<RoadmappingScopeModel>(
                filter => filter.Where("ID", scopeOids));

            return new RoadmappingViewModel
            {
                Epics = epics.ToDictionary(model => model.OidToken),
                Scopes = scopes.ToDictionary(model => model.OidToken),
            };
        }

        /// <summary>
        /// Convenience overload that runs the full tracked-epic query and then builds the graph
        /// from it.
        /// </summary>
        public TimelineGraphViewModel GetTimelineGraphData()
        {
            var epics = GetTrackedEpics();
            return GetTimelineGraphData(epics);
        }

        public TimelineGraphViewModel GetTimelineGraphData(IEnumerable<RoadmappingEpicModel> trackedEpics)
        {
            // Epics without an end date are dropped here, and CollectVelocityPoints relies on this
            // when it reads RelevantEndDate.Value.
            var epics = trackedEpics.Where(x => x.RelevantEndDate.HasValue).ToList();

            // Both series use the same epic list and differ only in which per-epic number is
            // spread over time.
            var estimateVelocityPoints = CollectVelocityPoints(epics, epic => epic.Estimate);
            var swagVelocityPoints = CollectVelocityPoints(epics, epic => epic.Swag);

            return new TimelineGraphViewModel
            {
                Swag = swagVelocityPoints,
                Estimate = estimateVelocityPoints
            };
        }

        /// <summary>
        /// Builds the filtered epic query. It maps the color-by name, color and order, and the
        /// group-by items. It applies the filter panel's token filter, applicator and find filter,
        /// then the stored config filters, excludes dead epics and orders by Order ascending.
        /// </summary>
        private IEnumerable<RoadmappingEpicModel> GetTrackedEpics()
        {
            var epics = _database.FindAllFiltered<RoadmappingEpicModel>(mapping =>
            {
                // The ColorBy resolver is read when the mapping is built, so the three paths below
                // always share one relation.
                var colorByRelation = GetColorByRelation();
                // With the default relation the mapped paths are "Epic.Category.Name",
                // "Epic.Category.ColorName" and "Epic.Category.Order".
                mapping.Map(string.Format("{0}.Name", colorByRelation),
                            (model, value) => { model.ColorByRelationName = value.ToString(); })
                       .Map(string.Format("{0}.ColorName", colorByRelation),
                            (model, value) => { model.ColorName = value.ToString(); })
                       .Map(string.Format("{0}.Order", colorByRelation),
                            (model, value) => { model.ColorByRelationOrder = new Rank(value); })
                       .Map<IEnumerable<GroupByItem>>(GetGroupByMappingDataSource(),
                            (model, value) => { model.GroupBy = value; })
                       .Filter2TokenFromGadgetPath(FilterPanelGadgetPath, null)
                       .WithApplicator(FilterPanelGadgetPath)
                       .ApplyFindFilter(FilterPanelGadgetPath)
                       .WithCustomQueryModification(query => _configFilterService.Apply(FilterMeta.Context, GetQuerySettings(), query))
                       .WhereNotDead()
                       .OrderBy("Order", Order.Ascending);
            });

            return epics;
        }

        private IFilterMeta FilterMeta { get { return _filterMeta.Value; } }

        /// <summary>
        /// Root of the gadget profile paths; the three panel paths below append a panel name to it.
        /// </summary>
        private string GadgetPath { get { return FilterMeta.Context == null ? "//Gadgets/ProductPlanning/Roadmapping/" : "//Gadgets/PlanningRoom/Roadmapping/"; } }

        private string FilterPanelGadgetPath { get { return GadgetPath + "FilterPanel"; } }

        private string MiniFilterPanelGadgetPath { get { return GadgetPath + "MiniFilterPanel"; } }

        private string ConfigPopoverFilterPanelGadgetPath { get { return GadgetPath + "ConfigPopoverFilterPanel"; } }

        /// <summary>
        /// Custom attributes take their name from the column name service, others take the
        /// definition's display name; either is then passed through Global.Loc for the current
        /// language.
        /// </summary>
        public string GetColorByRelationName()
        {
            var attributeDefinition = _meta.GetAttributeDefinition(GetColorByRelation());            
            var displayName = attributeDefinition.IsCustom ? _columnNameService.GetName(attributeDefinition) : attributeDefinition.DisplayName;
            var resolveRelationName = Global.Loc.Resolve(displayName);
            
            return resolveRelationName;
        }

        private string GetColorByRelation()
        {
            var resolverPath = GetResolverPath("ColorBy");
            return RelationIfValid(resolverPath, DefaultColorByRelation);
        }

        /// <summary>
        /// Validity is tested by asking the meta model for the attribute definition. Only
        /// MetaException falls back to the default; other exceptions propagate. For example, a
        /// stored "Epic.Unknown" that raises MetaException returns defaultValue.
        /// </summary>
        private string RelationIfValid(string resolverPath, string defaultValue)
        {
            var value = GetResolverValue(resolverPath);
            try
            {
                _meta.GetAttributeDefinition(value);
                return value;
            }
            catch (MetaException)
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// With no context, "ColorBy" becomes
        /// "Planning/WorkitemPlanning/Roadmapping/Filter/ColorBy"; with a context it becomes
        /// "PlanningRoom/Roadmapping/Filter/ColorBy".
        /// </summary>
        private string GetResolverPath(string resolverItem)
        {
            var contextPath = FilterMeta.Context == null ? "Planning/WorkitemPlanning/Roadmapping/Filter/" : "PlanningRoom/Roadmapping/Filter/";
            return contextPath + resolverItem;
        }

        /// <summary>
        /// Separate Resize subtree holding the collapsed rows, collapsed columns and
        /// expand/collapse settings.
        /// </summary>
        private string GetResizeResolverPath(string resolverItem)
        {
            var contextPath = FilterMeta.Context == null ? "Planning/WorkitemPlanning/Roadmapping/Resize/" : "PlanningRoom/Roadmapping/Resize/";
            return contextPath + resolverItem;
        }

        /// <summary>
        /// Returns "-" when the stored relation is not a valid attribute; callers treat "-" as no
        /// grouping.
        /// </summary>
        public string GetGroupByRelation()
        {
            var resolverPath = GetResolverPath("GroupBy");
            return RelationIfValid(resolverPath, "-");
        }

        /// <summary>
        /// Uses the same color mappings as the tracked-epic query but none of the panel filters,
        /// dead filtering, ordering or group-by, and returns null when no epic has that ID. Each
        /// Map call reads the ColorBy resolver again.
        /// </summary>
        public RoadmappingEpicModel GetEpic(Oid oid)
        {
            var query = _database.FindAllFiltered<RoadmappingEpicModel>(
                            mapping =>
                            mapping.Map(string.Format("{0}.Name", GetColorByRelation()),
                                      (model, value) => { model.ColorByRelationName = value.ToString(); })
                          .Map(string.Format("{0}.ColorName", GetColorByRelation()),
                                      (model, value) => { model.ColorName = value.ToString(); })
                          .Map(string.Format("{0}.Order", GetColorByRelation()),
                                      (model, value) => { model.ColorByRelationOrder = new Rank(value); })
                          .Where("ID", oid.Token));
            return query.FirstOrDefault();
        }

        /// <summary>
        /// Matches on the last path segment only: a key "A/B/Owner" returns the first known filter
        /// key whose last segment is "Owner", or null if there is none. When several keys share a
        /// last segment, the first in GetAllFilters order wins.
        /// </summary>
        public string GetFilterResolverPath(string key)
        {
            var keyPathLast = key.Split('/').Last();
            return GetAllFilterKeys()
                .FirstOrDefault(filterKey => filterKey.Split('/').Last() == keyPathLast);
        }

        private string GetColumnInterval()
        {
            var resolverPath = GetResolverPath("ColumnInterval");
            return GetResolverValue(resolverPath);
        }

        private DateTime GetStartDate()
        {
            var resolverPath = GetResolverPath("StartDate");
            // The stored value is parsed through DB.DateTime before being converted to a DateTime.
            return new DB.DateTime(GetResolverValue(resolverPath)).ToDateTime();
        }

        /// <summary>
        /// Returns null when the stored value is "-" or the null token, when no roadmap has that
        /// ID, or when the roadmap's scope differs from the primary scope context.
        /// </summary>
        public Roadmap GetNamedRoadmapView()
        {
            var resolverPath = GetResolverPath("NamedRoadmap");
            var namedRoadmapOid = GetResolverValue(resolverPath);
            if (namedRoadmapOid == "-" || namedRoadmapOid == Oid.Null.Token)
            {
                return null;
            }
            var query = _database.FindAllFiltered<Roadmap>(mapping => mapping.Where("ID", namedRoadmapOid));
            var roadmapView = query.FirstOrDefault();
            if (roadmapView == null)
                return null;
            if (!(roadmapView.Scope == _contextManager.PrimaryScopeContextToken))
            {
                // Do not return saved views that don't match the current scope context.
                return null;
            }
            return roadmapView;
        }

        /// <summary>
        /// Runs the full lookup, including a database query, on every access.
        /// </summary>
        public bool IsSavedView
        {
            get { return GetNamedRoadmapView() != null; }
        }

        public void SetNamedRoadmapView(string oidToken)
        {
            var resolverPath = GetResolverPath("NamedRoadmap");
            // Stores the token through the resolver; GetNamedRoadmapView reads it back through the
            // same path.
            FilterMeta.GetResolver(resolverPath).SaveValue(oidToken);
        }

        public void ClearNamedRoadmapView()
        {
            var resolverPath = GetResolverPath("NamedRoadmap");
            // Resets the stored value to the resolver's own default rather than writing "-".
            FilterMeta.GetResolver(resolverPath).ResetValue();
        }

        /// <summary>
        /// int.Parse throws on a non-numeric stored value, and unlike the relation getters there is
        /// no fallback.
        /// </summary>
        private int GetPreviousPeriodCount()
        {
            var resolverPath = GetResolverPath("PreviousPeriod");
            var value = GetResolverValue(resolverPath);
            return int.Parse(value);
        }

        private int GetFuturePeriodCount()
        {
            var resolverPath = GetResolverPath("FuturePeriod");
            return int.Parse(GetResolverValue(resolverPath));
        }

        /// <summary>
        /// Reads five resolver values; a parse failure in any of them propagates out of this
        /// method.
        /// </summary>
        public BucketConfiguration GetBucketConfiguration()
        {
            var bucketConfiguration = new BucketConfiguration
            {
                periodInterval = GetColumnInterval(),
                previousPeriodCount = GetPreviousPeriodCount(),
                futurePeriodCount = GetFuturePeriodCount(),
                startDate = GetStartDate(),
                intervalsPerPeriod = GetIntervalsPerPeriod()
            };
            return bucketConfiguration;
        }

        private int GetIntervalsPerPeriod()
        {
            var resolverPath = GetResolverPath("IntervalsPerPeriod");
            return int.Parse(GetResolverValue(resolverPath));
        }

        public bool IsDataGrouped
        {
            get
            {
                var groupByRelation = GetGroupByRelation();
                // Both "-" and "NULL" mean no grouping.
                return groupByRelation != "-" && groupByRelation != "NULL";
            }
        }

        /// <summary>
        /// Builds the group rows. It queries the asset type the group-by relation points to, adds
        /// extra selection and filters for particular relations, orders by the type's default
        /// order, narrows to groups picked in the matching filter, and appends a "None" row. When
        /// there is no grouping, only that row is returned.
        /// </summary>
        public IEnumerable<GroupByItem> GroupByAssets(IEnumerable<Oid> groupByOids, IDictionary<string, string> filters, ILocalizer localizer)
        {
            var groupByRelation = GetGroupByRelation();
            var items = new List<GroupByItem>();
            if (groupByRelation != "-" && groupByRelation != "NULL")
            {
                // Counts, for each list value, the schemes of the current scope ($MyScope) that
                // select it; the count is only added to the query for list types.
                var selectedInSchemesAttrDef = _meta.GetAttributeDefinition("List.SelectedInSchemes[Scopes=$MyScope].@Count");
                var assetType = _meta.GetAttributeDefinition(GetGroupByRelation()).RelatedAssetType;
                // For list-type groups, ExistsInScope depends on that count being above zero; for
                // other types it is always true.
                var isListType = assetType.Is(_meta.GetAssetType("List"));

                // This query expects the given GroupBy string to be def-related from an Epic.
                var query = new Query2(assetType);
                query.Selection.Add(assetType.NameAttribute);
                if (isListType)
                {
                    query.Selection.Add(selectedInSchemesAttrDef);
                    query.FilterContext.Add("$MyScope", _contextManager.PrimaryScopeContext);
                }
                if (groupByRelation == "Epic.StrategicThemes")
                {
                    // Strategic themes are kept when they lie in the scope tree below the current
                    // scope or are among the given group oids, so themes on epics from outside the
                    // tree still get a row.
                    var orTerm = query.Filter2.Or();
                    orTerm.AddTokenTerm("Scope.ChildrenMeAndDown=$MyScope", assetType);
                    orTerm.AddOperatorTerm(OpType.Equal, true, assetType.GetAttributeDefinition("ID"), groupByOids.ToList());
                    query.FilterContext.Add("$MyScope", _contextManager.PrimaryScopeContext);
                }
                // OKR objectives and key results are limited to the given group oids only.
                if (groupByRelation == "Epic.AlignedOkrs:OkrObjective" ||
                    groupByRelation == "Epic.AlignedOkrs:KeyResult")
                {
                    query.Filter2.AddOperatorTerm(OpType.Equal, true, assetType.GetAttributeDefinition("ID"),
                        groupByOids.ToList());
                }
                IAttributeDefinition valueStreamNameAttrDef = null;
                // Planned releases are limited to the given oids and also select their value
                // stream name, which becomes a prefix of the row name.
                if (groupByRelation == "Epic.PlannedRelease")
                {
                    query.Filter2.AddOperatorTerm(OpType.Equal, true, assetType.GetAttributeDefinition("ID"),
                        groupByOids.ToList());
                    valueStreamNameAttrDef = assetType.GetAttributeDefinition("ValueStream.Name");
                    query.Selection.Add(valueStreamNameAttrDef);
                }
                if (groupByRelation == "Epic.Scope")
                {
                    // Scope groups are limited to the current scope context.
                    query.Filter.Include(assetType.IDAttribute, _contextManager.ScopeContext);
                }
                query.Selection.Add(assetType.DefaultOrderByAttribute);
                // MajorSort puts the default order attribute first, so rows follow the asset
                // type's natural ordering.
                query.OrderBy = query.OrderBy.MajorSort(assetType.DefaultOrderByAttribute, Order.Ascending);
                // The Select lambda is deferred and runs when AddRange below enumerates it.
                var groupByItems = _dataRetriever.Retrieve(query).Assets.Select(ast =>
                {
                    var existsInScope = true;
                    if (isListType)
                    {
                        // The count arrives boxed as a double, so it is unboxed to double before
                        // narrowing; for example 2.0 becomes 2 and marks the row as in scope.
                        existsInScope = (int)(double)ast.GetAttributeValue(selectedInSchemesAttrDef) > 0;
                    }
                    var groupByName = ast.GetAttributeValue(assetType.NameAttribute).ToString();
                    if (valueStreamNameAttrDef != null)
                    {
                        var valueStreamName = ast.GetAttributeValue(valueStreamNameAttrDef);
                        // With value stream "Core" and release "R1" the name becomes "Core - R1";
                        // a null or DB.Null value stream leaves "R1".
                        groupByName = valueStreamName != null && valueStreamName != DB.Null ? string.Format("{0} - {1}", valueStreamName, groupByName) : groupByName;
                    }
                    return new GroupByItem
                    {
                        OidToken = ast.Oid.Token,
                        Name = groupByName,
                        ExistsInScope = existsInScope
                    };
                });

                string groupByToken;

                // This is clumsily trying to get the hidden filter from the GroupBy oid.
                var filterKey = _meta.GetAttributeDefinition(groupByRelation).Name;
                if (filterKey == "StrategicThemes")
                {
                    filterKey = "StrategicTheme";
                }
                if (filterKey == "Owners")
                {
                    filterKey = "Owner";
                }
                if (filterKey == "Team")
                {
                    filterKey = "TargetTeam";
                }
                if (filterKey == "StrategicThemes.Level")
                {
                    filterKey = "StrategicThemesLevel";
                }
                var hasFilter = filters.TryGetValue(filterKey, out groupByToken);
                if (!hasFilter)
                {
                    // If no standard key matched, the custom-attribute key "Custom/" plus the
                    // cleaned attribute token is tried.
                    filterKey = "Custom/" + Helper.CleanCustomAttributeName(Helper.ToAttributeDefinition(groupByRelation).Token);
                    hasFilter = filters.TryGetValue(filterKey, out groupByToken);
                }
                // The filter value is a comma-separated list of oid tokens; when it is absent or
                // "-", every retrieved group is kept.
                var displayedGroups = groupByToken != null
                    ? groupByToken.Split(new[] { ',' })
                    : null;
                items.AddRange(hasFilter && groupByToken != "-"
                    ? groupByItems.Where(item => displayedGroups.Contains(item.OidToken))
                    : groupByItems);
            }
            // The "None" row uses the null oid token, always counts as in scope and is added last,
            // so the list is never empty.
            items.Add(new GroupByItem { OidToken = Oid.Null.Token, ExistsInScope = true, Order = null, Name = localizer.Resolve("None") });
            return items;
        }

        public string GetSelectedLayout()
        {
            var resolverPath = GetResolverPath("View");
            return GetResolverValue(resolverPath);
        }

        /// <summary>
        /// Resets every resolver returned by GetAllFilters and clears the config filters stored for
        /// this panel. It then returns the layout and bucket configuration read again after the
        /// reset.
        /// </summary>
        public object ResetFilters(string panelId)
        {
            var filters = GetAllFilterResolvers();
            foreach (var f in filters)
            {
                f.ResetValue();
            }
            _configFilterService.ClearAllConfigFilters(panelId, GetQuerySettings().ProfilePath);
            return new { view = GetSelectedLayout(), config = GetBucketConfiguration() };
        }

        private IFilterResolver GetResolver(string resolverPath)
        {
            return FilterMeta.GetResolver(resolverPath);
        }

        private string GetResolverValue(string resolverPath)
        {
            return GetResolver(resolverPath).LoadCurrentValue();
        }

        private IFilterResolver GetApplicatorResolver(string applicatorName)
        {
            var filterApplicator = FilterMeta.GetFilterApplicator(applicatorName);
            // The resolver key is taken with a null argument, and the resolver is then fetched by
            // that key.
            var resolverPath = filterApplicator.GetResolverKey(null);
            return GetResolver(resolverPath);
        }

        private string GetApplicatorResolverValue(string applicatorName)
        {
            var filterApplicator = FilterMeta.GetFilterApplicator(applicatorName);
            var resolverPath = filterApplicator.GetResolverKey(null);
            return GetResolverValue(resolverPath);
        }

        /// <summary>
        /// Pairs a resolver name with the lookup function; Value and Resolver look the resolver up
        /// again on each access, so Value reflects whatever is stored at the time it is read.
        /// </summary>
        private class _Filter
        {
            private readonly Func<string, IFilterResolver> _getResolver;

            public _Filter(string name, Func<string, IFilterResolver> getResolver)
            {
                Name = name;
                _getResolver = getResolver;
            }

            public string Name { get; private set; }

            public string Value
            {
                get
                {
                    return _getResolver(Name).LoadCurrentValue();
                }
            }

            public IFilterResolver Resolver
            {
                get
                {
                    return _getResolver(Name);
                }
            }
        }

        private IEnumerable<_Filter> GetFilterPanelFilters()
        {
            var qs = GetQuerySettings();
            // Order is company filters, then the find filter, then applicator filters; this order
            // decides which key GetFilterResolverPath matches first.
            return GetCompanyFilters(qs).Concat(GetFindFilters(qs)).Concat(GetFilterApplicatorFilters(qs));
        }

        private IEnumerable<_Filter> GetCompanyFilters(IQuerySettings qs)
        {
            // The filter name is the resolver's Name, not the applicator name from the settings.
            return qs.CompanyFilterApplicators.Select(applicatorName => new _Filter(GetResolver(applicatorName).Name, GetResolver));
        }

        /// <summary>
        /// Yields zero or one filter, depending on whether the query settings define a find
        /// resolver key.
        /// </summary>
        private IEnumerable<_Filter> GetFindFilters(IQuerySettings qs)
        {
            var resolverKey = qs.FindResolverKey;
            if (resolverKey != null)
            {
                yield return new _Filter(resolverKey, GetResolver);
            }
        }

        private IEnumerable<_Filter> GetFilterApplicatorFilters(IQuerySettings qs)
        {
            // Applicators whose name contains "ScopeContext" are left out, so reset and export
            // never touch the scope selection.
            return
                qs.FilterApplicators.Where(applicatorName => !applicatorName.Contains("ScopeContext"))
                       .Select(applicatorName => new _Filter(GetApplicatorResolver(applicatorName).Name, GetResolver));
        }

        private IQuerySettings GetQuerySettings()
        {
            // Query settings come from the user profile under the filter panel gadget path.
            return _userProfile[FilterPanelGadgetPath]["Query"].As<IQuerySettings>();
        }

        /// <summary>
        /// Keeps only the last segment, except that custom filters keep their "Custom/" prefix:
        /// "Custom/A/Size" gives "Custom/Size", and "X/Y/Owner" gives "Owner".
        /// </summary>
        private static string GetAbbreviatedApplicatorName(string applicator)
        {
            var split = applicator.Split('/');
            return split[0] == "Custom" ? split[0] + "/" + split.Last() : split.Last();
        }

        private IEnumerable<_Filter> GetMiniFilterPanelFilters()
        {
            var qs = _userProfile[MiniFilterPanelGadgetPath].As<IStandaloneFilterSettings>();
            // Each filter item name from the mini panel settings is used directly as a resolver
            // path.
            return qs.NewFilter.FilterItems.Select(x => new _Filter(x, GetResolver));
        }

        private IEnumerable<_Filter> GetConfigPopoverFilterPanelFilters()
        {
            var qs = _userProfile[ConfigPopoverFilterPanelGadgetPath].As<IStandaloneFilterSettings>();
            return qs.NewFilter.FilterItems.Select(x => new _Filter(x, GetResolver));
        }

        /// <summary>
        /// The collapsed row and column settings are included so that ResetFilters and the saved
        /// filter snapshot cover them too.
        /// </summary>
        private IEnumerable<_Filter> GetCollapsedRowsColumnsFilters()
        {
            yield return new _Filter(GetResizeResolverPath("CollapsedRows"), GetResolver);
            yield return new _Filter(GetResizeResolverPath("CollapsedColumns"), GetResolver);
        }

        private IEnumerable<_Filter> GetAllFilters()
        {
            return
                GetFilterPanelFilters()
                    .Concat(GetMiniFilterPanelFilters())
                    .Concat(GetConfigPopoverFilterPanelFilters()).Concat(GetCollapsedRowsColumnsFilters());
        }

        private IEnumerable<string> GetAllFilterKeys()
        {
            return GetAllFilters().Select(filter => filter.Name);
        }

        private IEnumerable<IFilterResolver> GetAllFilterResolvers()
        {
            return GetAllFilters().Select(filter => filter.Resolver);
        }

        public RoadmapFilters GetAllFilterKeysAndValues(string panelId)
        {
            // Keys are abbreviated names, so two filters with the same abbreviation make
            // ToDictionary throw ArgumentException.
            var filterValues = GetAllFilters().ToDictionary(filter => GetAbbreviatedApplicatorName(filter.Name), filter => filter.Value);
            var manualFilters = _configFilterService.GetStoredFilters(panelId, GetQuerySettings().ProfilePath);
            return new RoadmapFilters(filterValues, manualFilters);
        }

        public void ApplyFilters(string panelId, RoadmapFilters filterValues)
        {
            // Hands the saved values to the saved-filter service along with this panel's profile
            // path.
            _savedRoadmapFilterService.ApplyFilters(panelId, GetQuerySettings().ProfilePath, filterValues);
        }

        public bool ShowParentMilestones()
        {
            var resolverPath = GetResolverPath("ShowParentMilestones");
            // bool.Parse accepts only "true" or "false" (case-insensitive) and throws otherwise;
            // the flag getters below behave the same way.
            return bool.Parse(GetResolverValue(resolverPath));
        }

        public bool IsStaticViewEnabled()
        {
            var resolverPath = GetResolverPath("StaticView");
            return bool.Parse(GetResolverValue(resolverPath));
        }

        public bool ShowRollupSwag()
        {
            var resolverPath = GetResolverPath("ShowRollupSwag");
            return bool.Parse(GetResolverValue(resolverPath));
        }

        public string GetCollapsedRows()
        {
            var resolverPath = GetResizeResolverPath("CollapsedRows");
            return GetResolverValue(resolverPath);
        }

        public string GetCollapsedColumns()
        {
            var resolverPath = GetResizeResolverPath("CollapsedColumns");
            return GetResolverValue(resolverPath);
        }

        public bool EnableExpandCollapse()
        {
            var resolverPath = GetResizeResolverPath("EnableExpandCollapse");
            return bool.Parse(GetResolverValue(resolverPath));
        }

        public bool HideEmptyRows()
        {
            var resolverPath = GetResolverPath("HideEmptyRows");
            return bool.Parse(GetResolverValue(resolverPath));
        }

        public bool IsVelocityGraphPinned()
        {
            var resolverPath = GetResolverPath("PinVelocityGraph");
            return bool.Parse(GetResolverValue(resolverPath));
        }

        public bool ShowMilestones()
        {
            var resolverPath = GetResolverPath("ShowMilestones");
            return bool.Parse(GetResolverValue(resolverPath));
        }

        /// <summary>
        /// Picks the data source behind the epic GroupBy mapping: an empty one when there is no
        /// grouping, otherwise one built from the group-by attribute definition.
        /// </summary>
        private IMappingDataSource GetGroupByMappingDataSource()
        {
            var groupByRelation = GetGroupByRelation();
            if (groupByRelation == "-" || groupByRelation == Oid.Null.Token)
            {
                return new NoGroupByMappingDataSource();
            }
            return new GroupByMappingDataSource(_meta.GetAttributeDefinition(groupByRelation));
        }

        /// <summary>
        /// Builds a step series of summed daily values across the epics' overall span. It jumps
        /// from one begin or end boundary to the next instead of walking every day, and emits two
        /// points per step so each value stays flat until the next change.
        /// </summary>
        private List<VelocityPoint> CollectVelocityPoints(List<RoadmappingEpicModel> items, Func<RoadmappingEpicModel, double?> valueFunc)
        {
            // An empty list, or a list where the selector gives no value for any epic, yields an
            // empty series.
            if (!items.Any() || items.TrueForAll(item => !valueFunc(item).HasValue))
            {
                return new List<VelocityPoint>();
            }

            var rangeStartDate = items.Min(x => x.RelevantBeginDate);
            // Every item has an end date here because GetTimelineGraphData filtered out those
            // without one.
            var rangeEndDate = items.Max(x => x.RelevantEndDate.Value);
            var points = new List<VelocityPoint>();
            var currentDate = rangeStartDate;

            // Sorted copies let each step find the nearest later begin or end date with
            // FirstOrDefault.
            var beginningDates = items.OrderBy(epic => epic.RelevantBeginDate).ToList();
            var endingDates = items.OrderBy(epic => epic.RelevantEndDate).ToList();

            // While currentDate is before rangeEndDate, at least one epic ends later, so the
            // end-date search below always finds an item.
            while (currentDate < rangeEndDate)
            {
                var nextBeginningDate = default(DateTime);
                var nextEndingDate = default(DateTime);

                // Drops only epics whose begin and end both fall before currentDate; each
                // remaining epic's share for that day comes from GetDailyValue.
                var epicsInDateRange = items.Where(e => currentDate <= e.RelevantBeginDate || currentDate <= e.RelevantEndDate);
                var value = epicsInDateRange.Sum(epic => epic.GetDailyValue(currentDate, valueFunc(epic)));
                var point = new VelocityPoint { Date = currentDate, Value = value };
                points.Add(point);

                // Strictly later than currentDate, so an epic that begins on currentDate does not
                // count as the next boundary.
                var nextBeginningDateItem = beginningDates.FirstOrDefault(epic => epic.RelevantBeginDate > currentDate);
                if (nextBeginningDateItem != null)
                {
                    nextBeginningDate = nextBeginningDateItem.RelevantBeginDate;
                }

                var effectiveEndDateItem = endingDates.FirstOrDefault(epic => epic.RelevantEndDate > currentDate);
                if (effectiveEndDateItem != null)
                {
                    nextEndingDate = effectiveEndDateItem.RelevantEndDate.GetValueOrDefault();
                }

                // With epic A on days 1 to 10 and B on days 5 to 20, the points are (1, a), (4,
                // a), (5, a+b), (10, a+b), (11, b) and (20, b), where a and b are each epic's
                // daily value.
                if (nextBeginningDateItem != null && nextBeginningDate < nextEndingDate)
                {
                    // The next epic starts before the next one ends, so the current value is held
                    // until the day before that start.
                    currentDate = nextBeginningDate;
                    point = new VelocityPoint { Date = nextBeginningDate.AddDays(-1), Value = value };
                    points.Add(point);
                }
                else
                {
                    // Otherwise the value is held through the next end date, and the series
                    // restarts the day after it.
                    currentDate = nextEndingDate.AddDays(1);
                    point = new VelocityPoint { Date = nextEndingDate, Value = value };
                    points.Add(point);
                }
            }

            return points;
        }
    }
}
