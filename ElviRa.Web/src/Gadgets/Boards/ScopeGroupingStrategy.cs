/*
 * Swim-lane grouping by scope: loads only the Name of the requested group assets, and uses each
 * group's own oid as its context instead of the one passed in.
 */
using System.Collections.Generic;
using System.Linq;
using ElviRa.Web.Controls;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Util;

namespace ElviRa.Web.Gadgets.Boards
{
    public class ScopeGroupingStrategy : GroupingGroupingStrategy
    {
        public ScopeGroupingStrategy(ServicesFrontEnd services, IAttributeDefinition groupByAttributeDefinition, bool reverseOrder, bool IsNoneGroupedOnBottom, OidCollection scopeContext, ILocalizer localizer, IRollupStateService rollupStateService) 
            : base(services, groupByAttributeDefinition, reverseOrder, IsNoneGroupedOnBottom, scopeContext, localizer, rollupStateService)
        {
        }

        public override IQueryResult GetGroupAssets(Order order, IEnumerable<Oid> groupAssetOids)
        {
            var groupByAssetType = new Query2(_groupByAttributeDefinition.RelatedAssetType);
            groupByAssetType.Select("Name");
            // Filtering on the ID attribute limits the result to the oids passed in.
            groupByAssetType.Filter.Include(groupByAssetType.AssetType.IDAttribute, groupAssetOids);
            return _services.Retrieve(groupByAssetType);
        }

        /// <summary>
        /// Returns the group asset's own oid whatever contextOid is passed.
        /// </summary>
        public override Oid GetGroupContextOid(Oid contextOid, Asset asset)
        {
            return asset.Oid;
        }

    }
}
