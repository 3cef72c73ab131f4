/*
 * Two board grouping strategies: one splits query results into swimlanes by the values of a
 * group-by relation, and the other puts every result under a single parent asset. In the grouping
 * strategy, ExecuteQuery retrieves the work items and fetches the group assets they reference
 * through GetGroupAssets in Order sequence. It adds a None lane when needed and attaches each work
 * item as a child of every lane it belongs to. AddGroupRow then renders one header row per lane.
 */
using System.Collections.Generic;
using System.Linq;
using ElviRa.Web.Controls;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Util;

namespace ElviRa.Web.Gadgets.Boards {
    public class GroupingGroupingStrategy : GroupingStrategy {
        protected readonly ServicesFrontEnd _services;
        protected readonly IAttributeDefinition _groupByAttributeDefinition;
        private readonly bool _reverseOrder;
        private readonly bool _isNoneGroupedOnBottom;
        private readonly OidCollection _scopeContext;
        private readonly ILocalizer _localizer;
        private readonly IRollupStateService _rollupStateService;

        public GroupingGroupingStrategy(ServicesFrontEnd services, IAttributeDefinition groupByAttributeDefinition, bool reverseOrder, bool IsNoneGroupedOnBottom, OidCollection scopeContext, ILocalizer localizer, IRollupStateService rollupStateService) {
            _services = services;
            _groupByAttributeDefinition = groupByAttributeDefinition;
            _reverseOrder = reverseOrder;
            _isNoneGroupedOnBottom = IsNoneGroupedOnBottom;
            _scopeContext = scopeContext;
            _localizer = localizer;
            _rollupStateService = rollupStateService;
        }

        /// <summary>
        /// An item whose type lacks an attribute with the group-by name gets no groups; otherwise
        /// each stored value is cast to Oid, so a multi-valued relation can yield several groups.
        /// </summary>
        public IEnumerable<Oid> GetGroupOidsFromAsset(Asset asset) {
            if(asset.AssetType.TryGetAttributeDefinition(_groupByAttributeDefinition.Name, out IAttributeDefinition groupDefinition)) {
                return asset.GetAttributeValues(_groupByAttributeDefinition).Cast<Oid>();
            }

            return new List<Oid>();
        }

        public bool IsAttrValueNone(Asset asset) {
            // True when the item's type lacks the group-by attribute or it has no group values
            // (or a null one); this decides whether a "None" lane is added.
            var groupOids = GetGroupOidsFromAsset(asset).ToList();
            return !groupOids.Any() || groupOids.Contains(Oid.Null);
        }

        public IQueryResult ExecuteQuery(IQuery2 query) {
            // reverseOrder flips only the lane sort; _isNoneGroupedOnBottom sets the None lane
            // position separately.
            var order = _reverseOrder ? Order.Descending : Order.Ascending;
            // Selecting the group-by attribute puts its values on each retrieved work item for
            // GetGroupOidsFromAsset to read.
            query.Select(_groupByAttributeDefinition);
            _rollupStateService.QueryStateIfAvailable(query);
            var workitems = _services.Retrieve(query).Assets;
            // Oids may repeat across items; they are used only as the ID filter in GetGroupAssets.
            var groupAssetOids = workitems.SelectMany(GetGroupOidsFromAsset).ToList();

            var groupAssets = GetGroupAssets(order, groupAssetOids);

            // One item with no group, or with a null group, is enough to add the None lane.
            var containsNone = workitems.Any(IsAttrValueNone);

            if(containsNone) {
                var noneAsset = new StandardAsset(_groupByAttributeDefinition.RelatedAssetType);
                // Count appends the lane after the sorted groups, and 0 puts it first; with three
                // groups and bottom placement it goes at index 3.
                var index = _isNoneGroupedOnBottom ? groupAssets.Assets.Count : 0; 
                groupAssets.Assets.Insert(index, noneAsset);
            }

            // Lanes are keyed by Oid, with the None lane under Oid.Null, and each lane starts with
            // an empty child list so it receives only this query's items.
            var groupsDictionary = groupAssets.Assets.ToDictionary(asset => asset.Oid, asset => {
                asset.LoadChildren(new AssetList());
                return asset;
            });

            foreach(var workitem in workitems) {
                var groupOids = GetGroupOidsFromAsset(workitem).ToList();

                // An item with no group values goes to the None lane; one whose values include
                // Oid.Null reaches that lane through the loop below, and an item in two groups is
                // added to both lanes.
                if(!groupOids.Any()) {
                    groupsDictionary[Oid.Null].Children.Add(workitem);
                }
                foreach(var groupOid in groupOids) {
                    groupsDictionary[groupOid].Children.Add(workitem);
                }
            }

            return groupAssets;
        }

        public virtual IQueryResult GetGroupAssets(Order order, IEnumerable<Oid> groupAssetOids) {
            var groupAssetsQuery = new Query2(_groupByAttributeDefinition.RelatedAssetType);
            groupAssetsQuery.Select("Name");
            groupAssetsQuery.Select("Order");
            groupAssetsQuery.Select("Team");

            // Name, Order and Team are always selected; RollupState, SelectedInSchemes and Number
            // are selected only when the related type defines them.
            if(groupAssetsQuery.AssetType.TryGetAttributeDefinition("RollupState", out IAttributeDefinition rollupDefinition)) {
                groupAssetsQuery.Select("RollupState");
            }

            if(groupAssetsQuery.AssetType.TryGetAttributeDefinition("SelectedInSchemes", out IAttributeDefinition schemeDefinition)) {
                groupAssetsQuery.Select("SelectedInSchemes");
            }

            if(groupAssetsQuery.AssetType.TryGetAttributeDefinition("Number", out IAttributeDefinition numberDefinition)) {
                groupAssetsQuery.Select("Number");
            }

            // Restricts the lookup to the groups the retrieved items reference, so groups with no
            // items are not returned.
            groupAssetsQuery.Filter.Include(groupAssetsQuery.AssetType.IDAttribute, groupAssetOids);

            // Lanes sort by the Order attribute, ascending unless reverseOrder is set.
            groupAssetsQuery.OrderBy = groupAssetsQuery.OrderBy.MajorSort(groupAssetsQuery.AssetType.GetAttributeDefinition("Order"), order);

            return _services.Retrieve(groupAssetsQuery);
        }

        public IEnumerable<Asset> GetRowAssets(IEnumerable<Asset> valuesInBoardItems) {
            return valuesInBoardItems;
        }

        public virtual GridRow AddGroupRow(GridTable gridTable, Asset rowAsset, int colspan) {
            // The None lane has a null Oid and takes its title from the "RowName'None" resource;
            // every other lane uses FormatName.
            var rowAssetName = rowAsset.Oid.IsNull ? _localizer.Resolve("RowName'None") : FormatName(rowAsset);
            var rowHeader = gridTable.NewRowInDefaultBody("group-by-header");
            rowHeader.AddClass(_rollupStateService.GetValueCssClass(rowAsset));
            var cell = new GridCell();
            // One cell spans colspan columns, so the header stretches across the whole board row.
            cell.Attributes.Add("colspan", colspan.ToString());
            var swimlane = new V1Div("swim-lane-title");
            // The title reads "column name: lane name", and only the lane name is HTML-encoded.
            swimlane.AddControl(_localizer.Resolve(_groupByAttributeDefinition.ColumnName()), ": ", System.Web.HttpUtility.HtmlEncode(rowAssetName));
            cell.AddControl(swimlane);
            rowHeader.AddCell(cell);

            return rowHeader;
        }

        private string FormatName(Asset epic) {
            var name = epic.GetAttributeValue("Name").ToString();
            // When Number has a value, it prefixes the name: Number 12 with Name Login gives "12
            // Login". Otherwise the plain name is returned.
            epic.TryGetAttributeValue("Number", out object number);

            if(number == null) {
                return name;
            }
            else {
                var epicNumber = epic.GetAttributeValue("Number"); 
                return string.Format("{0} {1}", epicNumber, name);
            }
        }

        private IQueryResult SortNone(IQueryResult query, bool isGroupNoneOnBottom, bool reverseOrder) {
            if(isGroupNoneOnBottom == reverseOrder) {
                return query; // this portion of the list is already in order.
            }

            var noneAsset = query.Assets.FirstOrDefault(a => a.Oid == Oid.Null);
            var collection = new AssetList(query.Assets.Where(x => x.Oid != Oid.Null));

            if(noneAsset != null) {
                query.Assets.ToList().RemoveAll(a => a.Oid == Oid.Null);
                if(isGroupNoneOnBottom) {
                    collection.Add(noneAsset);
                }
                else {
                    collection.Insert(0, noneAsset);
                }
            }

            query.Assets = collection;
            return query;
        }

        public virtual Oid GetGroupContextOid(Oid contextOid, Asset asset) {
            return contextOid;
        }

        public string CssClass {
            get {
                // Delegates to the rollup state service for the asset type the group-by attribute
                // points to.
                return _rollupStateService.GetIndicatorCssClass(_groupByAttributeDefinition.RelatedAssetType);
            }
        }
    }

    public class NonGroupingGroupingStrategy : GroupingStrategy {
        private readonly ServicesFrontEnd _services;

        public NonGroupingGroupingStrategy(ServicesFrontEnd services) {
            _services = services;
        }

        public IQueryResult ExecuteQuery(IQuery2 query) {
            var queryResult = _services.Retrieve(query, ServicesFrontEnd.RetrieveOptions.FlattenDefinitions | ServicesFrontEnd.RetrieveOptions.RetrieveDisplayBys |
                ServicesFrontEnd.RetrieveOptions.IgnoreAssetCache);

            // An empty result returns no lanes at all instead of an empty parent.
            if(queryResult.TotalAvailable == 0) {
                return new QueryResult(query, new AssetList(), 0);
            }

            // A synthetic parent of the query's asset type holds every retrieved item as a child,
            // giving a one-lane result with count 1.
            var asset = new StandardAsset(query.AssetType);

            asset.LoadChildren(queryResult.Assets);
            return new QueryResult(query, new AssetList { asset }, 1);
        }

        public IEnumerable<Asset> GetRowAssets(IEnumerable<Asset> valuesInBoardItems) {
            return valuesInBoardItems;
        }

        /// <summary>
        /// Returns null, so this strategy builds no header row.
        /// </summary>
        public GridRow AddGroupRow(GridTable gridTable, Asset rowAsset, int colspan) {
            return null;
        }

        public virtual Oid GetGroupContextOid(Oid contextOid, Asset asset) {
            return contextOid;
        }

        public string CssClass {
            get { return null; }
        }
    }
}
