/*
 * Supplies epic data to a timeline view. It queries epics through IDatabase into TimelineEpicModel
 * objects, then turns each one into a TimelineItem or an EpicTimelineScope. Top-level epics are
 * fetched once per instance and cached in _rootEpics, which AllItemsAreReadOnly, Scopes and the
 * root-less GetData and GetTimelineScopeMarkers all share. A non-empty root instead runs a fresh,
 * uncached query for that epic's children. The color-by and group-by relations come from filter
 * resolvers read through FilterMeta and fall back to defaults when the stored value is not a known
 * attribute, while FilterMeta.Context picks which gadget and resolver paths are used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using Microsoft.IdentityModel.Tokens;
using ElviRa.DocumentStorage;
using ElviRa.Meta;
using ElviRa.Retrieval;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Config;
using ElviRa.Web.Extensions;
using ElviRa.Web.Models;
using ElviRa.Web.Persistence;
using ElviRa.Web.Util;
using ElviRa.Web.Views;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.DomainServices.Timeline
{
    public class EpicTimelineData : TimelineData, IEpicTimelineData
    {
        private readonly IDatabase _database;
        private readonly IUrlResolver _urlResolver;
        private readonly ILocalizer _localizer;
        private List<TimelineEpicModel> _rootEpics;
        private readonly IMetaModel _meta;
        private readonly IUserSettingsService _userSettingsService;
        /// <summary>
        /// Used as the color-by relation whenever the resolver value does not resolve to an
        /// attribute definition.
        /// </summary>
        private const string DefaultColorByRelation = "Epic.Category";

        /// <summary>
        /// Looked up from the meta model on each access rather than stored; ToItem uses both
        /// definitions to decide date visibility per scope.
        /// </summary>
        private IAttributeDefinition _plannedStartAtttributeDefinition
        {
            get { return _meta.GetAttributeDefinition("Epic.PlannedStart"); }
        }
        private IAttributeDefinition _plannedEndAttributeDefinition
        {
            get { return _meta.GetAttributeDefinition("Epic.PlannedEnd"); }
        }

        public EpicTimelineData(IDatabase database, IContextManager contextManager, IUrlResolver urlResolver, ILocalizer localizer, IConfigRepository configRepository,IMetaModel meta, IUserSettingsService userSettingsService)
            : base(contextManager, configRepository)
        {
            _database = database;
            _urlResolver = urlResolver;
            _localizer = localizer;
            _meta = meta;
            _userSettingsService = userSettingsService;
        }

        protected override string TypeRealm
        {
            get { return "EpicTimeline"; }
        }

        public List<TimelineEpicModel> RootEpics
        {
            get
            {
                // Runs the root query lazily on first access and keeps the list for the rest of
                // this instance's life, so the same instance does not pick up later filter
                // changes.
                return _rootEpics ?? (_rootEpics = GetEpics().ToList()
                    );
            }
        }

        public override bool AllItemsAreReadOnly
        {
            // An empty root list gives true, since All over no elements returns true.
            get { return RootEpics.All(e => e.IsReadOnly); }
        }

        public override IEnumerable<TimelineItem> GetData(string root = null)
        {
            // A root token switches to the child-epic query, whose result is not cached.
            if (!string.IsNullOrWhiteSpace(root)) return GetEpics(root).Select(ToItem);

            return RootEpics.Select(ToItem);
        }

        public override string FilterPanelGadgetPath
        {
            // A non-null FilterMeta.Context selects the PlanningRoom gadget, otherwise the
            // ProductPlanning one; GetEpics passes this path to the filter applicator, so it also
            // decides whose filter settings apply.
            get { return FilterMeta.Context != null? "//Gadgets/PlanningRoom/Roadmapping/FilterPanel": "//Gadgets/ProductPlanning/Roadmapping/FilterPanel"; }
        }

        public override string ConfigPanelGadgetPath
        {
            get { return FilterMeta.Context != null? "//Gadgets/PlanningRoom/Roadmapping/FilterPanel": "//Gadgets/ProductPlanning/Roadmapping/FilterPanel"; }
        }

        public override IEnumerable<EpicTimelineScope> GetTimelineScopeMarkers(string root = null)
        {
            // EndDate here is the scope end moved back a day, not the planned end that ToItem
            // uses; one marker is produced per epic, so epics sharing a scope yield repeated
            // markers.
            var epics = !string.IsNullOrWhiteSpace(root) ? GetEpics(root) : RootEpics;

            return epics.Select(item => new EpicTimelineScope
            {
                OidToken = item.Scope,
                BeginDate = item.ScopeBeginDate,
                EndDate = item.EndDate,
                Name = item.ScopeName,
                IsClosed = item.ScopeIsClosed,
                AssetType = "Scope"
                
            });
        }

        public override IEnumerable<string> Scopes
        {
            // Distinct scope IDs of the cached root epics; no root epics gives an empty sequence.
            get { return RootEpics.Select(x => x.Scope).Distinct(); }
        }

        private IEnumerable<TimelineEpicModel> GetEpics(string root = null)
        {
            // The default token filters on scope, category, super and asset state, with a
            // '-'-prefixed Epic.SuperAndUp clause over epics that meet the same criteria.
            var trackedEpics = "Epic.Scope=$Scope;-Epic.SuperAndUp:Epic[Scope=$Scope;Category=$EpicCategory;Super=$Super;AssetState!=$AssetState];Epic.Category=$EpicCategory;Epic.SuperAndUp=$Super;Epic.AssetState!=$AssetState";
            // With a root, the token filters on Epic.Super equal to $superOidToken plus the
            // asset-state exclusion; the variable is bound by WithFilterContext at the end of the
            // mapping callback.
            if (!string.IsNullOrWhiteSpace(root)) trackedEpics = "Epic.Super=$superOidToken;Workitem.AssetState!=$AssetState";
            return
                _database.FindAllFiltered<TimelineEpicModel>(
                    mapping =>
                    {
                        // Resolved inside the mapping callback, so the resolver is read each time
                        // the query is built.
                        var colorByRealtion = GetColorByRelation();

                        // Color fields come from sub-attributes of the chosen relation: with the
                        // default Epic.Category the paths are Epic.Category.Name,
                        // Epic.Category.ColorName and Epic.Category.Order.
                        mapping
                            .Filter2Token(trackedEpics)
                            .Map(string.Format("{0}.Name", colorByRealtion),
                                (model, value) => model.ColorByRelationName = value.ToString())
                            .Map(string.Format("{0}.ColorName", colorByRealtion), (model, value) => model.ColorName = value.ToString())
                            .Map(string.Format("{0}.Order", colorByRealtion), (model, value) => model.ColorByRelationOrder = new Rank(value))
                            .Map<IEnumerable<GroupByItem>>(GetGroupByMappingDataSource(), ((model, value) => model.GroupBy = value))
                            .WithFilterApplicator(FilterPanelGadgetPath)
                            .ApplyFindFilter(FilterPanelGadgetPath).WhereNotDead()
                            .OrderBy("Order");

                        // Binds the root token to the variable that only the child filter
                        // references.
                        if (!string.IsNullOrWhiteSpace(root)) mapping.WithFilterContext("$superOidToken", root);
                    });
        }

        private string GetColorByRelation()
        {
            var resolverPath = GetResolverPath("ColorBy");
            return RelationIfValid(resolverPath, DefaultColorByRelation);
        }

        private string RelationIfValid(string resolverPath, string defaultValue)
        {
            // Validation works by trying the lookup: a MetaException from GetAttributeDefinition
            // means the stored value is not a usable attribute path, and the default is returned
            // instead.
            var value = FilterMeta.GetResolver(resolverPath).LoadCurrentValue();
            try
            {
                _meta.GetAttributeDefinition(value);
            }
            catch (MetaException)
            {
                return defaultValue;
            }
            return value;
        }

        private string GetResolverPath(string resolverItem)
        {

            // A null FilterMeta.Context picks the Planning/WorkitemPlanning resolvers, so ColorBy
            // becomes Planning/WorkitemPlanning/Roadmapping/Filter/ColorBy.
            var resolvePath = FilterMeta.Context == null? "Planning/WorkitemPlanning/Roadmapping/Filter/": "PlanningRoom/Roadmapping/Filter/";
            return resolvePath + resolverItem;
        }

        private string GetGroupByRelation()
        {
            var resolverPath = GetResolverPath("GroupBy");
            // '-' is the no-grouping marker that GetGroupByMappingDataSource tests for.
            return RelationIfValid(resolverPath, "-");
        }

        private IMappingDataSource GetGroupByMappingDataSource()
        {
            var groupByRelation = GetGroupByRelation();
            // Both '-' and the null Oid token mean no grouping; any other value has already passed
            // RelationIfValid, so the definition lookup is expected to succeed.
            if (groupByRelation == "-" || groupByRelation == Oid.Null.Token) return new NoGroupByMappingDataSource();
            return new GroupByMappingDataSource(_meta.GetAttributeDefinition(groupByRelation));
        }

        /// <summary>
        /// Selects no extra attributes and gives every epic an empty GroupBy array.
        /// </summary>
        private class NoGroupByMappingDataSource : IMappingDataSource
        {
            public IEnumerable<IAttributeDefinition> GetSelection(IAssetType assetType)
            {
                return Enumerable.Empty<IAttributeDefinition>();
            }

            public object GetValue(Asset asset)
            {
                return new GroupByItem[0];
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
                // Selects the relation itself plus the attributes Helper reports as needed to
                // build its related values.
                return _relation.Concat(Helper.GetRelatedValuesNeededAttributes(_relation));
            }

            public object GetValue(Asset asset)
            {
                var relatedValues = asset.GetAttribute(_relation).Values;

                // An empty value list or a leading null Oid both give an empty group list before
                // BuildRelatedValuesList is called.
                if (relatedValues.Count == 0 || (Oid) relatedValues[0] == Oid.Null)
                    return new GroupByItem[0];

                // Each related asset becomes a GroupByItem carrying its token and its name
                // attribute, which defaults to an empty string.
                return Helper.BuildRelatedValuesList(_relation, asset)
                    .Select(related => new GroupByItem {OidToken = related.Oid.Token, Name = related.GetAttributeValueOrDefault<string>(related.AssetType.NameAttribute, String.Empty) })
                    .ToList();
            }
        }

        private TimelineItem ToItem(TimelineEpicModel epic)
        {
            // The user's ByCount setting picks work item counts (done vs. to-do) or estimates
            // (closed vs. open); missing sums count as 0.
            var bar = _userSettingsService.ByCount
                ? new HtmlProgressBar(epic.CountDone.GetValueOrDefault(), epic.CountToDo.GetValueOrDefault(), _localizer.Resolve("Timeline'Progress'ByCount"))
                : new HtmlProgressBar(epic.TotalDone.GetValueOrDefault(), epic.OpenEstimate.GetValueOrDefault(), _localizer.Resolve("Timeline'Progress"));

            // Expects epic.ID and its Value to be set; a null link becomes an empty AssetLink
            // string below.
            var link = RazorViewPage<object>.AssetLink(_urlResolver, epic.ID.Value.OidToken, epic.ID.Text, "value", epic.ID.Value.IsClosed, epic.ID.Value.IsDeleted);
            var endDate = epic.RelevantEndDate;
            // Date visibility is checked against the epic's own scope, so epics from different
            // scopes can differ.
            var scopeAmbit = new ScopeAmbit(Helper.ToOid(epic.Scope));
            var startDateVisible = _plannedStartAtttributeDefinition.IsVisible(scopeAmbit);
            var endDateVisible = _plannedEndAttributeDefinition.IsVisible(scopeAmbit);

            // start and end fall back to the scope's begin and end dates when the epic has no
            // planned dates, as computed in TimelineEpicModel.
            var item = new TimelineItem
            {
                OidToken = epic.OidToken,
                assetType = epic.AssetType,
                SuperOidToken = epic.SuperOidToken,
                Name = epic.Name,
                start = epic.RelevantBeginDate,
                end = endDate,
                HasBoundedDescendants = epic.BoundedSubsCount>0,
                ColorByRelationName = epic.ColorByRelationName,
                ColorByRelationOrder = epic.ColorByRelationOrder,
                ColorName = epic.ColorName,
                RankOrder = (int)epic.Order,
                Progress = bar.Percent,
                ProgressCaption = bar.Caption,
                AssetLink = link == null? string.Empty : link.ToString(),
                Custom = new Dictionary<string, object> { { "BlockingIssues", epic.BlockingIssues }, { "Swag", epic.Swag } },
                StartDateVisible = startDateVisible,
                EndDateVisible = endDateVisible,
                IsClosed = epic.ID.Value.IsClosed,
                Number = epic.ID.Text,
                scope = epic.Scope,
                GroupBy = epic.GroupBy,
                IsReadOnly = epic.IsReadOnly,
                DetailsUrl = _urlResolver.DetailPath(epic.ID.Value.OidToken),
                HoverUrl = _urlResolver.HoverPath(epic.ID.Value.OidToken),
                Swag = epic.Swag,
                OpenEstimate = epic.OpenEstimate,
                TotalDone = epic.TotalDone,
                CountDone = epic.CountDone,
                CountToDo = epic.CountToDo
            };
            return item;
        }
    }
}
