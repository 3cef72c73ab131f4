/*
 * Builds the swim-lane groups of a board and draws their header rows. MultivalueGroupingStrategy
 * groups work items by an attribute that may hold several values, so one work item can sit under
 * several groups. EpicGroupingStrategy puts each work item under one epic. Both run the work-item
 * query first, then query the group assets by their IDs and load each group's work items as its
 * children. Both also add a group for work items with no value, placed first or last.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using ElviRa.Meta;
using ElviRa.Web.Controls;
using ElviRa.Web.Filters;
using ElviRa.Web.Settings;
using ElviRa.Web.Util;

namespace ElviRa.Web.Gadgets.Boards
{
    public class MultivalueGroupingStrategy : GroupingStrategy
    {
        private readonly ServicesFrontEnd _services;
        private readonly IAttributeDefinition _groupByAttributeDefinition;
        private readonly bool _reverseOrder;
        private readonly bool _isNoneGroupedOnBottom;
        private readonly ILocalizer _localizer;
        private readonly IFilterMeta _filterMeta;
        private readonly IBoardGadgetBaseSettings _settings;
        /// <summary>
        /// Used to read the filter values as oid collections.
        /// </summary>
        private INameResolver _metaModel;
        public MultivalueGroupingStrategy(
            IAttributeDefinition groupByAttributeDefinition,
            bool reverseOrder,
            bool isNoneGroupedOnBottom,
            ServicesFrontEnd services,
            ILocalizer localizer,
            IFilterMeta filterMeta,
            IBoardGadgetBaseSettings settings,
            IMetaModel metaModel)
        {
            _services = services;
            _groupByAttributeDefinition = groupByAttributeDefinition;
            _reverseOrder = reverseOrder;
            _isNoneGroupedOnBottom = isNoneGroupedOnBottom;
            _localizer = localizer;
            _filterMeta = filterMeta;
            _settings = settings;
            _metaModel = metaModel;
        }

        /// <summary>
        /// For example, take items A in G1 and G2, B in G2, and C in none. If the group query
        /// returns G1, G2 and G3, then G3 is dropped, G1 gets [A], G2 gets [A, B], and C goes to
        /// the added group.
        /// </summary>
        public IQueryResult ExecuteQuery(IQuery2 query)
        {
            Order queryOrder = _reverseOrder ? Order.Descending : Order.Ascending;
            // Selecting the group attribute lets the work items carry the values that
            // GetAttributeValues reads below.
            query.Select(_groupByAttributeDefinition);
            var workItems = _services.Retrieve(query).Assets;
            var parentOids = GetGroupOids(workItems);

            // The group assets come back sorted by their Order attribute, descending when
            // reverseOrder is set.
            var groupsQueryResult = _services.Retrieve(BuildGroupedByAssetsQuery(queryOrder, parentOids));

            var workitemsWithGroups = workItems.Select(epic => new
                       {
                           Asset = epic,
                           Groups = epic.GetAttributeValues(_groupByAttributeDefinition).Cast<Oid>()
                       }).ToList();
            var epicsInGroups = workitemsWithGroups.Where(epic => epic.Groups.Any());
            IEnumerable<Asset> groupsWithEpics = groupsQueryResult.Assets.Where(group =>
                    epicsInGroups.Any(epic => epic.Groups.Contains(group.Oid)));

            // The filter keeps the order of the group query.
            groupsQueryResult.Assets = new AssetList(groupsWithEpics); //remove groups without epics

            // Building this map is where each group's children are loaded. Each group gets every
            // work item whose values name it, in the order of the work-item query.
            var groupsByOid = groupsQueryResult.Assets.ToDictionary(
                                        asset => asset.Oid,
                                        asset =>
                                            {
                                                var epicsInGroup = epicsInGroups
                                                    .Where(epic => epic.Groups.Contains(asset.Oid))
                                                    .Select(epic => epic.Asset);

                                                asset.LoadChildren(new AssetList(epicsInGroup));
                                                return asset;
                                            });

            // A work item with no value for the attribute goes only to the added group.
            var workitemsWithoutGroups = workitemsWithGroups.Where(epic => !epic.Groups.Any()).ToList();
            var hasUngroupedWorkitems = workitemsWithoutGroups.Any();

            if (!hasUngroupedWorkitems)
            {
                return groupsQueryResult;
            }

            var noGroup = new StandardAsset(_groupByAttributeDefinition.AssetType);
            // Index Count puts the added group after the last real group; index 0 puts it first.
            int indexInQueryResult = _isNoneGroupedOnBottom ? groupsQueryResult.Assets.Count : 0;
            groupsQueryResult.Assets.Insert(indexInQueryResult, noGroup);
            noGroup.LoadChildren(new AssetList(workitemsWithoutGroups.Select(epic => epic.Asset)));
            groupsByOid[Oid.Null] = noGroup;

            return groupsQueryResult;
        }

        /// <summary>
        /// Group values chosen in the filters win. Only when none are set are the groups taken from
        /// the work items' own values.
        /// </summary>
        private IEnumerable<Oid> GetGroupOids(AssetList epics)
        {
            var oidsFromCompanyFilters = GetOidsFromFilterValues().ToList();

            if (!oidsFromCompanyFilters.Any())
            {
                return AggregateEpicGroups(epics);
            }

            return oidsFromCompanyFilters;
        }

        private IEnumerable<Oid> GetOidsFromFilterValues()
        {
            var applicators = GetApplicators();
            var resolvers = applicators
                    .Select(applicator => applicator.GetResolverKey(null))
                    .Select(_filterMeta.GetResolver);

            // Each resolver's current value is read as an oid collection. Values equal to "-" are
            // skipped, duplicates are removed, and null oids or oids whose asset type is not the
            // attribute's related type are dropped.
            return resolvers
                    .Select(resolver => resolver.LoadCurrentValue())
                    .Where(value => value != "-")
                    .SelectMany(value => new OidCollection(value, _metaModel))
                    .Distinct()
                    .Where(oid => oid != Oid.Null && oid.AssetType.Is(_groupByAttributeDefinition.RelatedAssetType));
        }

        /// <summary>
        /// Distinct group oids over all work items; ToList fixes the result before it is
        /// enumerated.
        /// </summary>
        private IEnumerable<Oid> AggregateEpicGroups(AssetList epics)
        {
            return epics.SelectMany(epic => epic.GetAttributeValues(_groupByAttributeDefinition).Cast<Oid>()).Distinct().ToList();
        }

        /// <summary>
        /// Asks for Name always, and for Number and SelectedInSchemes only when the related asset
        /// type defines them, so types without them can still be queried. The type must define
        /// Order, which sorts the result.
        /// </summary>
        public IQuery2 BuildGroupedByAssetsQuery(Order order, IEnumerable<Oid> groupAssetOids)
        {
            var query = new Query2(_groupByAttributeDefinition.RelatedAssetType);

            query.Select("Name");

            IAttributeDefinition numberDefinition;
            if (query.AssetType.TryGetAttributeDefinition("Number", out numberDefinition))
            {
                query.Select("Number");
            }
            IAttributeDefinition schemesDefinition;
            if (query.AssetType.TryGetAttributeDefinition("SelectedInSchemes", out schemesDefinition))
            {
                query.Select("SelectedInSchemes");
            }

            query.Filter.Include(query.AssetType.IDAttribute, groupAssetOids);
            query.OrderBy = query.OrderBy.MajorSort(query.AssetType.GetAttributeDefinition("Order"), order);

            return query;
        }

        /// <summary>
        /// The names come from the group-by filter first, then from the company filters of the
        /// board's query.
        /// </summary>
        private IEnumerable<IFilterApplicator> GetApplicators()
        {
            return _settings.GroupByFilter.Concat(_settings.Query.CompanyFilterApplicators).Select(name => _filterMeta.GetFilterApplicator(name));
        }

        public IEnumerable<Asset> GetRowAssets(IEnumerable<Asset> valuesInBoardItems)
        {
            return valuesInBoardItems;
        }

        /// <summary>
        /// The added group with a null oid is titled by the localized RowName'None text. Only the
        /// row name is HTML-encoded; the localized column name is added as is.
        /// </summary>
        public GridRow AddGroupRow(GridTable gridTable, Asset rowAsset, int colspan)
        {
            string rowName = rowAsset.Oid.IsNull
                                 ? _localizer.Resolve("RowName'None")
                                 : FormatName(rowAsset);

            var groupRow = gridTable.NewRowInDefaultBody("group-by-header");

            var cell = new GridCell();
            cell.Attributes.Add("colspan", colspan.ToString());
            var title = new V1Div("swim-lane-title");
            // For example, a group with Number "E-7" and Name "Login" gives the column name, then
            // ": ", then "E-7 Login".
            title.AddControl(_localizer.Resolve(Helper.ColumnName(_groupByAttributeDefinition)), ": ", HttpUtility.HtmlEncode(rowName));
            cell.AddControl(title);
            groupRow.AddCell(cell);
            return groupRow;
        }

        private string FormatName(Asset asset)
        {
            var name = asset.GetAttributeValue("Name").ToString();
            object number;
            // Number may be missing or null, and then only the name is shown.
            asset.TryGetAttributeValue("Number", out number);
            if (number == null)
            {
                return name;
            }
            var strNumber = asset.GetAttributeValue("Number");
            return string.Format("{0} {1}", strNumber, name);
        }
        /// <summary>
        /// Keeps the given context; a subclass may override it to give each group its own context.
        /// </summary>
        public virtual Oid GetGroupContextOid(Oid contextOid, Asset asset)
        {
            return contextOid;
        }

        public string CssClass
        {
            get { return string.Empty; }
        }
    }

    /// <summary>
    /// Groups work items under one epic each, read through the attribute path below with
    /// $GroupByCategory bound to the group-by oid.
    /// </summary>
    public class EpicGroupingStrategy : GroupingStrategy
    {
        private ServicesFrontEnd _services;
        private bool _reverseOrder;
        private readonly bool _isNoneGroupedOnBottom;
        private OidCollection _scopeContext;
        private ILocalizer _localizer;
        private IMetaModel _meta;
        private readonly Oid _groupByOid;

        public EpicGroupingStrategy(ServicesFrontEnd services, bool reverseOrder, bool IsNoneGroupedOnBottom, OidCollection scopeContext, ILocalizer localizer, IMetaModel meta, Oid groupByOid)
        {
            _services = services;
            _reverseOrder = reverseOrder;
            _isNoneGroupedOnBottom = IsNoneGroupedOnBottom;
            _scopeContext = scopeContext;
            _localizer = localizer;
            _meta = meta;
            _groupByOid = groupByOid;
        }

        public IQueryResult ExecuteQuery(IQuery2 query)
        {
            // Assemble: Pull down all the Epics in the PrimaryWorkitem Group and sort them into buckets.
            var parentAttributeDefintion = _meta.GetAttributeDefinition("PrimaryWorkitem.SuperAndUp:Epic[Category=$GroupByCategory]");
            var children = GetPrimaryWorkitems(query, parentAttributeDefintion);

            var groups = GroupWorkitemsBy(children, parentAttributeDefintion);

            // The keys include Oid.Null when any work item had no epic. The epics come back sorted
            // by Order, descending when reverseOrder is set.
            var parents = QueryForEpics(groups.Keys);

            Reparent(parents.Assets, groups);

            return parents;
        }

        private AssetList GetPrimaryWorkitems(IQuery2 query, IAttributeDefinition parentAttributeDefintion)
        {
            query.Select(parentAttributeDefintion);
            query.FilterContext.Add("$GroupByCategory", _groupByOid);
            var parents = _services.Retrieve(query);
            return parents.Assets;
        }

        private IQueryResult QueryForEpics(IEnumerable<Oid> epicIDs)
        {

            var parentAssetType = _meta.GetAssetType("Epic");
            var parents = new Query2(parentAssetType);
            parents.Select(_meta.GetAttributeDefinition("Epic.Name"));
            parents.Select(_meta.GetAttributeDefinition("Epic.Number"));
            parents.Select(_meta.GetAttributeDefinition("Epic.Category.Name"));
            parents.Filter.Include(_meta.GetAttributeDefinition("Epic.ID"), epicIDs);
            parents.OrderBy = new OrderBy(_meta.GetAttributeDefinition("Epic.Order"), _reverseOrder ? Order.Descending : Order.Ascending); //Order

            return _services.Retrieve(parents);
        }

        /// <summary>
        /// Every returned epic gets a child list, which is empty when no work item fell under it.
        /// </summary>
        private void Reparent(AssetList parents, Dictionary<Oid, AssetList> groups)
        {
            foreach (var parent in parents)
            {
                AssetList children;
                groups.TryGetValue(parent.Oid, out children);
                parent.LoadChildren((children != null) ? children : new AssetList());
            }

            // All Children without a parent are added to a "None" parent
            AssetList noneChildren;

            if (groups.TryGetValue(Oid.Null, out noneChildren))
            {
                // The None row is a new Epic asset. It borrows Category.Name from the first epic
                // that has one, so its title can show the category.
                var noneParent = new StandardAsset(_meta.GetAssetType("Epic"));
                var firstParent = parents.FirstOrDefault(p => p.GetAttributeValue("Category.Name") != null);
                if (firstParent != null)
                    noneParent.SetCalculatedAttribute("Category.Name", firstParent.GetAttributeValue("Category.Name"));
                noneParent.LoadChildren(noneChildren);
                if (_isNoneGroupedOnBottom)
                    parents.Add(noneParent);
                else
                    parents.Insert(0, noneParent);
            }
        }

        private static Dictionary<Oid, AssetList> GroupWorkitemsBy(AssetList children, IAttributeDefinition parentAttributeDefintion)
        {
            var groups = new Dictionary<Oid, AssetList>();
            foreach (var child in children)
            {
                // When the attribute yields several epics, the last one is taken. When it yields
                // none, the work item goes under Oid.Null.
                var parentOid = child.GetAttributeValues(parentAttributeDefintion).Cast<Oid>().LastOrDefault() ?? Oid.Null;

                AssetList list;
                if (!groups.TryGetValue(parentOid, out list))
                {
                    groups.Add(parentOid, list = new AssetList());
                }
                list.Add(child);
            }
            return groups;
        }

        public IEnumerable<Asset> GetRowAssets(IEnumerable<Asset> valuesInBoardItems)
        {
            return valuesInBoardItems;
        }

        public GridRow AddGroupRow(GridTable gridTable, Asset rowAsset, int colspan)
        {
            var title = GetTitle(rowAsset);
            var groupRow = gridTable.NewRowInDefaultBody("group-by-header");
            var cell = groupRow.NewCell();
            cell.Attributes.Add("colspan", colspan.ToString());
            cell.AddControl(new V1Div("swim-lane-title") { HttpUtility.HtmlEncode(title) });
            return groupRow;
        }

        /// <summary>
        /// For example, an epic gives "Feature: E-3 Login". The None row reads "Feature: " plus the
        /// localized None text, or only that text when no category was copied.
        /// </summary>
        private string GetTitle(Asset rowAsset)
        {
            if (!rowAsset.Oid.IsNull)
            {
                return FormatName(rowAsset);
            }
            var category = rowAsset.GetAttributeValueOrDefault("Category.Name", string.Empty);
            return string.IsNullOrEmpty(category)
                ? _localizer.Resolve("RowName'None")
                : string.Format("{0}: {1}", category, _localizer.Resolve("RowName'None"));
        }

        private string FormatName(Asset epic)
        {
            var category = epic.GetAttributeValue("Category.Name");
            var number = epic.GetAttributeValue("Number");
            var name = epic.GetAttributeValue("Name");
            return string.Format("{0}: {1} {2}", category, number, name);
        }

        public virtual Oid GetGroupContextOid(Oid contextOid, Asset asset)
        {
            return contextOid;
        }

        public string CssClass
        {
            get { return string.Empty; }
        }
    }
}
