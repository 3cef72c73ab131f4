/*
 * Swim-lane grouping by team that changes only how group assets are fetched: one query over the
 * related asset type, selecting just Name and limited to the given oids.
 */
using System.Collections.Generic;
using System.Linq;
using ElviRa.Web.Controls;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Util;

namespace ElviRa.Web.Gadgets.Boards {
    public class TeamGroupingStrategy : GroupingGroupingStrategy {
        public TeamGroupingStrategy(
            ServicesFrontEnd services,
            IAttributeDefinition groupByAttributeDefinition,
            bool reverseOrder,
            bool IsNoneGroupedOnBottom,
            OidCollection scopeContext,
            ILocalizer localizer,
            IRollupStateService rollupStateService)
            : base(services, groupByAttributeDefinition, reverseOrder, IsNoneGroupedOnBottom, scopeContext, localizer, rollupStateService)
        {
        }

        public override IQueryResult GetGroupAssets(Order order, IEnumerable<Oid> groupAssetOids)
        {
            // The query is built from the grouped relation's related asset type, so it follows
            // whatever type that attribute points to.
            var groupByAssetType = new Query2(_groupByAttributeDefinition.RelatedAssetType);
            groupByAssetType.Select("Name");
            groupByAssetType.Filter.Include(groupByAssetType.AssetType.IDAttribute, groupAssetOids);
            return _services.Retrieve(groupByAssetType);
        }
    }
}
