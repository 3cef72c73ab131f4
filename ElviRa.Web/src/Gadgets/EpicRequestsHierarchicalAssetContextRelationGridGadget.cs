/*
 * Adds Request.Epics to the attributes this hierarchical grid queries and registers ClearLastCell
 * as an after-row handler. ClearLastCell leaves rows without a parent untouched and otherwise
 * empties the last cell unless the row is a Request whose parent is a context oid.
 */
using System.Linq;
using ElviRa.Meta;
using ElviRa.Web.Util;
using ElviRa.Web.Controls;
using ElviRa.Web.Util.ColumnSelection;

namespace ElviRa.Web.Gadgets {

    public class EpicRequestsHierarchicalAssetContextRelationGridGadget : HierarchicalAssetContextRelationGridGadget {
        private readonly IMetaModel _meta;

        public EpicRequestsHierarchicalAssetContextRelationGridGadget(ILocalizer localizer, IMetaModel meta) : base(localizer) {
            _meta = meta;
            AddAfterRowHandler(ClearLastCell);
        }

        protected override void SelectNeededAttributes(IQuery2 query) {
            base.SelectNeededAttributes(query);
            query.Selection.Add(_meta.GetAttributeDefinition("Request.Epics"));
        }

        private void ClearLastCell(Asset asset, GridRow row) {
            var parentTokenString = row.Attributes["_v1_parent"];
            var parentOid = Oid.FromToken(parentTokenString, _meta);
            // A row with no parent token resolves to a null oid and keeps its last cell.
            if(parentOid.IsNull) {
                return;
            }
            if(!asset.AssetType.Is(_meta.GetAssetType("Request")) || !IsContextOid(parentOid)) {
                row.Cells.Last().ClearControls();
            }
        }
    }
}
