/*
 * Relation grid variant that also selects Link.Asset and, after each row, clears the last cell
 * unless the row is in edit mode or is a Link whose Asset is the context.
 */
using System.Linq;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Controls;

namespace ElviRa.Web.Gadgets
{
    public class LinksHierarchicalAssetContextRelationGridGadget : HierarchicalAssetContextRelationGridGadget
    {
        public LinksHierarchicalAssetContextRelationGridGadget(Util.ILocalizer localizer)
            : base(localizer) {
            AddAfterRowHandler(ClearLastCell);
        }
        
        protected override void  SelectNeededAttributes(IQuery2 query)
        {
            base.SelectNeededAttributes(query);
            // ClearLastCell reads this value through GetAttributeValue("Asset").
            query.Selection.Add(Helper.ToAttributeDefinition("Link.Asset"));
        }

        private void ClearLastCell(Asset asset, GridRow row)
        {
            // The last cell survives only for rows in edit mode and for Link assets pointing at
            // the context; every other row has it emptied. The edit check is passed an empty
            // parent collection.
            if (!IsRowInEditMode(asset, new OidCollection())
                && (!asset.AssetType.Is(Helper.ToAssetType("Link")) || !IsContextOid(asset.GetAttributeValue("Asset") as Oid)))
            {
                row.Cells.Last().ClearControls();
            }
        }
    }
}
