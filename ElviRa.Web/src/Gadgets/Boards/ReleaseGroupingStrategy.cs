/*
 * Swim-lane grouping by release: fetches each group asset's name and its value stream's name, then
 * writes a header row showing the localized column name and either "ValueStream -> Name" or a
 * localized None label.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web;
using ElviRa.Web.Controls;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Util;

namespace ElviRa.Web.Gadgets.Boards {
    public class ReleaseGroupingStrategy : GroupingGroupingStrategy {
        private ILocalizer _localizer;
        public ReleaseGroupingStrategy(
            ServicesFrontEnd services,
            IAttributeDefinition groupByAttributeDefinition,
            bool reverseOrder,
            bool IsNoneGroupedOnBottom,
            OidCollection scopeContext,
            ILocalizer localizer,
            IRollupStateService rollupStateService)
            : base(services, groupByAttributeDefinition, reverseOrder, IsNoneGroupedOnBottom, scopeContext, localizer, rollupStateService) 
        {
            _localizer = localizer;
        }

        public override IQueryResult GetGroupAssets(Order order, IEnumerable<Oid> groupAssetOids)
        {
            var groupByAssetType = new Query2(_groupByAttributeDefinition.RelatedAssetType);
            groupByAssetType.Select("Name");
            groupByAssetType.Select("ValueStream.Name");
            // Limits the query to the given oids; ValueStream.Name is selected here because
            // FormatName reads it from each returned asset.
            groupByAssetType.Filter.Include(groupByAssetType.AssetType.IDAttribute, groupAssetOids);
            return _services.Retrieve(groupByAssetType);
        }

        public override GridRow AddGroupRow(GridTable gridTable, Asset release, int colspan) {
            // A null oid marks the group of items with no release, which gets the None label
            // instead of a formatted name.
            var displayName = release.Oid.IsNull ? _localizer.Resolve("RowName'None") : FormatName(release);

            var row = gridTable.NewRowInDefaultBody("group-by-header");
            var cell = row.NewCell();
            cell.Attributes.Add("colspan", colspan.ToString());
            cell.AddControl(new V1Div("swim-lane-title") {
                _localizer.Resolve(Helper.ColumnName(_groupByAttributeDefinition)), ": ", HttpUtility.HtmlEncode(displayName)
            });
            return row;
        }

        private string FormatName(Asset release)
        {
            // For a value stream named Payments and a release named R2 this gives "Payments ->
            // R2"; a null value formats as empty text.
            return string.Format("{0} -> {1}", release.GetAttributeValue("ValueStream.Name"), release.GetAttributeValue("Name"));
        }
    }
}
