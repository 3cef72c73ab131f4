/*
 * Supplies the team forecast view with epics, team rows and display settings. Nearly all settings
 * come from filter resolvers under a fixed team forecast filter path or a resize path, and query
 * settings come from the user profile's filter panel node. Epics are loaded with color-by and team
 * grouping mapped on, then narrowed by the panel and config filters and returned with their
 * scopes. Filter metadata is resolved lazily from the service locator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Meta;
using ElviRa.Profile;
using ElviRa.ServiceLocator;
using ElviRa.Web.ConfigFilters;
using ElviRa.Web.Extensions;
using ElviRa.Web.Filters;
using ElviRa.Web.Gadgets;
using ElviRa.Web.Persistence;
using ElviRa.Web.Settings;
using ElviRa.Web.Util;

namespace ElviRa.Web.DomainServices.Roadmapping {
    public class TeamForecastData : ITeamForecastData {

        private readonly IMetaModel _meta;
        private readonly IDatabase _database;
        private readonly IDataRetriever _dataRetriever;
        private readonly Lazy<IFilterMeta> _filterMeta;
        private readonly IConfigFilterService _configFilterService;
        private readonly IProfile _userProfile;
        private readonly IColumnNameService _columnNameService;
        /// <summary>
        /// Built on first access and reused for the life of this instance, which the registry
        /// scopes to one HTTP request.
        /// </summary>
        private FilterBubbleContext _bubbleList;

        public FilterBubbleContext FilterBubbleContext {
            get {
                return _bubbleList ?? 
                    (_bubbleList = new FilterBubbleContext(FilterMeta, GetQuerySettings(), new string[0], _configFilterService));
            }
        }

        public TeamForecastData(IMetaModel meta, IDatabase database, IDataRetriever dataRetriever, IConfigFilterService configFilterService, IProfile userProfile, IColumnNameService columnNameService) {
            _meta = meta;
            _database = database;
            _dataRetriever = dataRetriever;
            _userProfile = userProfile;
            _configFilterService = configFilterService;
            _columnNameService = columnNameService;

            _filterMeta = new Lazy<IFilterMeta>(Locator.Resolve<IFilterMeta>);
        }

        private IFilterMeta FilterMeta { get { return _filterMeta.Value; } }

        /// <summary>
        /// Base profile path for the gadget; the filter panel path is formed by appending to it.
        /// </summary>
        private string GadgetPath { get { return "//Gadgets/ProductPlanning/TeamForecast/"; } }

        private string FilterPanelGadgetPath { get { return GadgetPath + "FilterPanel"; } }

        public RoadmappingViewModel GetTrackedEpicsAndScopes() {
            // Materialized once so the epic query runs a single time for both the scope lookup and
            // the dictionary.
            var epics = GetTrackedEpics().ToList();

            // Distinct scope OIDs, so scopes shared by several epics are fetched once.
            var scopeOids = epics.Select(epic => epic.Scope.ToOid()).Distinct().ToList();

            var scopes = _database.FindAllFiltered<RoadmappingScopeModel>(filter => filter
                .Where("ID", scopeOids));
                
            // Both maps are keyed by OidToken; a repeated token would make ToDictionary throw.
            return new RoadmappingViewModel {
                Epics = epics.ToDictionary(model => model.OidToken),

                Scopes = scopes.ToDictionary(model => model.OidToken)
             };
        }

        private IEnumerable<RoadmappingEpicModel> GetTrackedEpics() {
            var epics = _database.FindAllFiltered<RoadmappingEpicModel>(mapping => {
                // The color-by attribute is read from its resolver each time the mapping runs,
                // falling back to Epic.Category.
                var colorByAttributeName = GetColorByRelation();

                // Maps the color-by relation's name, color and order, and groups by Epic.Team. It
                // then applies the filter panel's filters and config filters, excludes dead epics,
                // and sorts by Order ascending.
                mapping
                    .Map(colorByAttributeName + ".Name", (model, value) => model.ColorByRelationName = value.ToString())
                    .Map(colorByAttributeName + ".ColorName", (model, value) => model.ColorName = value.ToString())
                    .Map(colorByAttributeName + ".Order", (model, value) => model.ColorByRelationOrder = new Rank(value))
                    .Map<IEnumerable<GroupByItem>>(new GroupByMappingDataSource(_meta.GetAttributeDefinition("Epic.Team")), (model, value) => model.GroupBy = value)
                    .Filter2TokenFromGadgetPath(FilterPanelGadgetPath)
                    .WithApplicator(FilterPanelGadgetPath)
                    .ApplyFindFilter(FilterPanelGadgetPath)
                    .WithCustomQueryModification(query =>
                    {
                        // Config filters are applied against the filter metadata context with the
                        // profile's query settings.
                        _configFilterService.Apply(FilterMeta.Context, GetQuerySettings(), query);
                    })
                    .WhereNotDead()
                    .OrderBy("Order", Order.Ascending);
            });
            return epics;
        }

        /// <summary>
        /// Queries the given teams directly with their names, order and target values. A missing
        /// target value becomes 0, and a missing period becomes 0 days.
        /// </summary>
        public IEnumerable<GroupByTeam> GroupByAssets(IEnumerable<Oid> groupByOids, ILocalizer localizer) {
            var teamAssetType = _meta.GetAssetType("Team");
            var targetSwagValueAttr = teamAssetType.GetAttributeDefinition("TargetSwagValue");
            var targetSwagPeriodAttr = teamAssetType.GetAttributeDefinition("TargetSwagPeriod");
            var targetVelocityValueAttr = teamAssetType.GetAttributeDefinition("TargetVelocityValue");
            var targetVelocityPeriodAttr = teamAssetType.GetAttributeDefinition("TargetVelocityPeriod");

            var query = new Query2(teamAssetType);
            query.Selection.Add(teamAssetType.NameAttribute);
            query.Selection.Add(teamAssetType.DefaultOrderByAttribute);
            query.Selection.Add(targetSwagValueAttr);
            query.Selection.Add(targetSwagPeriodAttr);
            query.Selection.Add(targetVelocityValueAttr);
            query.Selection.Add(targetVelocityPeriodAttr);

            query.Filter.Include(teamAssetType.IDAttribute, groupByOids);
            // Teams come back in their default order, which the returned rows keep.
            query.OrderBy = query.OrderBy.MajorSort(teamAssetType.DefaultOrderByAttribute, Order.Ascending);

            var groupBys = _dataRetriever.Retrieve(query).Assets
                .Select(asset => new GroupByTeam {
                    OidToken = asset.Oid.Token,
                    Name = asset.GetAttributeValue(teamAssetType.NameAttribute).ToString(),
                    ExistsInScope = true,
                    TargetSwag = asset.GetAttributeValueOrDefault(targetSwagValueAttr, 0d),
                    TargetSwagPeriodInDays = asset.GetAttributeValueOrDefault(targetSwagPeriodAttr, new Duration(0, Duration.Unit.Days)).Days,
                    TargetEstimatePoints = asset.GetAttributeValueOrDefault(targetVelocityValueAttr, 0d),
                    TargetEstimatePeriodInDays = asset.GetAttributeValueOrDefault(targetVelocityPeriodAttr, new Duration(0, Duration.Unit.Days)).Days
                }).ToList();

            // "-" shows every team; any other value is a comma-separated list of OID tokens. For
            // example, "A,B" keeps only teams whose token is exactly A or B.
            var teamList = FilterMeta.GetResolver(GetResolverPath("TargetTeam")).LoadCurrentValue();
            var displayedGroups = teamList?.Split(',');
            var result = new List<GroupByTeam>();
            result.AddRange(teamList == "-" ? groupBys : groupBys.Where(item => displayedGroups.Contains(item.OidToken)));
            // A localized None row with the null OID and null order is always appended last, even
            // when no team matched.
            result.Add(new GroupByTeam { OidToken = Oid.Null.Token, ExistsInScope = true, Order = null, Name = localizer.Resolve("None") });
            return result;
        }

        private string GetResolverPath(string resolverItem) {
            const string path = "Planning/WorkitemPlanning/TeamForecast/Filter/";
            return path + resolverItem;
        }
        
        private string GetResizeResolverPath(string resolverItem) {
            const string path = "Planning/WorkitemPlanning/TeamForecast/Resize/";
            return path + resolverItem;
        }

        /// <summary>
        /// Each value comes from its own resolver. The period counts must parse as integers, or
        /// Int32.Parse throws FormatException.
        /// </summary>
        public BucketConfiguration GetBucketConfiguration() {
            return new BucketConfiguration {
                periodInterval = GetColumnInterval(),
                previousPeriodCount = GetPreviousPeriodCount(),
                futurePeriodCount = GetFuturePeriodCount(),
                startDate = GetStartDate(),
                intervalsPerPeriod = GetIntervalsPerPeriod()
            };
        }

        /// <summary>
        /// bool.Parse accepts only "true" or "false" in any case and throws on anything else.
        /// </summary>
        public bool ShowCapacityByDefault() {
            var resolverItem = GetResolverPath("ShowCapacityByDefault");
            return bool.Parse(FilterMeta.GetResolver(resolverItem).LoadCurrentValue());
        }

        public bool ShowCapacityAsPercentage() {
            var resolverItem = GetResolverPath("ShowCapacityAsPercentage");
            return bool.Parse(FilterMeta.GetResolver(resolverItem).LoadCurrentValue());
        }

        public bool HideDecimalPlaces() {
            var resolverItem = GetResolverPath("HideDecimalPlaces");
            return bool.Parse(FilterMeta.GetResolver(resolverItem).LoadCurrentValue());
        }

        /// <summary>
        /// Returned as the raw resolver string without parsing.
        /// </summary>
        public string UseTeamCapacityAs() {
            var resolverItem = GetResolverPath("UseTeamCapacityAs");
            return FilterMeta.GetResolver(resolverItem).LoadCurrentValue();
        }

        private string GetColumnInterval() {
            var resolverItem = GetResolverPath("ColumnInterval");
            return FilterMeta.GetResolver(resolverItem).LoadCurrentValue();
        }

        private System.DateTime GetStartDate() {
            var resolverItem = GetResolverPath("StartDate");
            var startDate = FilterMeta.GetResolver(resolverItem).LoadCurrentValue();
            // The stored start date string is parsed through DB.DateTime before conversion.
            return new DB.DateTime(startDate).ToDateTime();
        }

        private int GetPreviousPeriodCount() {
            var resolverItem = GetResolverPath("PreviousPeriod");
            var previousPeriod = FilterMeta.GetResolver(resolverItem).LoadCurrentValue();
            return Int32.Parse(previousPeriod);
        }

        private int GetFuturePeriodCount() {
            var resolverItem = GetResolverPath("FuturePeriod");
            return Int32.Parse(FilterMeta.GetResolver(resolverItem).LoadCurrentValue());
        }

        private int GetIntervalsPerPeriod() {
            string resolverItem = GetResolverPath("IntervalsPerPeriod");
            return Int32.Parse(FilterMeta.GetResolver(resolverItem).LoadCurrentValue());
        }

        /// <summary>
        /// Custom attributes take their label from the column name service and others from their
        /// display name; either is then localized.
        /// </summary>
        public string GetColorByRelationName() {
            var attribute = _meta.GetAttributeDefinition(GetColorByRelation());
            return Global.Loc.Resolve(attribute.IsCustom ? _columnNameService.GetName(attribute) : attribute.DisplayName);
        }

        /// <summary>
        /// An unknown attribute in the ColorBy resolver makes the lookup throw MetaException, so
        /// Epic.Category is used instead. For example, a value naming a removed attribute falls
        /// back.
        /// </summary>
        private string GetColorByRelation() {
            var resolverItem = GetResolverPath("ColorBy");
            var defaultColor = "Epic.Category";
            var currentValue = FilterMeta.GetResolver(resolverItem).LoadCurrentValue();
            try {
                _meta.GetAttributeDefinition(currentValue);
            } catch (MetaException) {
                return defaultColor;
            }
            return currentValue;
        }
        /// <summary>
        /// Reads the Query node of the filter panel entry in the user profile.
        /// </summary>
        private IQuerySettings GetQuerySettings() {
            return _userProfile[FilterPanelGadgetPath]["Query"].As<IQuerySettings>();
        }

        /// <summary>
        /// Collapsed rows and columns are returned as raw strings from the resize resolvers.
        /// </summary>
        public string GetCollapsedRows() {
            var resolverItem = GetResizeResolverPath("CollapsedRows");
            return FilterMeta.GetResolver(resolverItem).LoadCurrentValue();
        }
        public string GetCollapsedColumns() {
            var resolverItem = GetResizeResolverPath("CollapsedColumns");
            return FilterMeta.GetResolver(resolverItem).LoadCurrentValue();
        }
    }

    /// <summary>
    /// Team row extended with target estimate and target swag values and their periods in days,
    /// serialized under camel-case JSON names.
    /// </summary>
    public class GroupByTeam : GroupByItem {
        [Newtonsoft.Json.JsonProperty("targetEstimatePoints")]
        public double TargetEstimatePoints { get; set; }

        [Newtonsoft.Json.JsonProperty("targetEstimatePeriodInDays")]
        public int TargetEstimatePeriodInDays { get; set; }

        [Newtonsoft.Json.JsonProperty("targetSwag")]
        public double TargetSwag { get; set; }

        [Newtonsoft.Json.JsonProperty("targetSwagPeriodInDays")]
        public int TargetSwagPeriodInDays { get; set; }
    }

}
