/*
 * Renders the grid of closed items on the close-iteration review. AddActions does not check the
 * asset's state; every row gets a Reactivate link and an arrow link. Reactivate is enabled only
 * when the row's CheckReactivate value, selected by NeededOperationSelection, is true.
 */
using ElviRa.Meta;
using ElviRa.Web.Controls;
using ElviRa.Web.Util;
using ElviRa.Web.Util.ColumnSelection;

namespace ElviRa.Web.Gadgets {
    public class Review_CloseIteration_Closed_GridGadget : GridGadget {
        protected override AttributeSelection NeededOperationSelection(IAssetType tgt) {
            AttributeSelection result = base.NeededOperationSelection(tgt);
            result.Add(tgt.GetAttributeDefinition("CheckReactivate"));
            return result;
        }

        protected override void AddActions(Asset parent, Asset asset, V1ControlRenderer cell) {
            ScriptSite.Uses("V1.MenuItems");

            var actions = new V1Div("asset-actions");
            actions.AddClass(ActionsButtonType.ClassName);
            cell.Add(actions);

            var reactivate = new V1Link {
                Text = Localizer.Resolve("Link'Reactivate'" + asset.AssetType.Token),
                Class = "quick-action-text",
            };

            // Unboxed straight to bool, so the attribute must be selected and loaded for every
            // row.
            var canBeReactivated = (bool) asset.GetAttributeValue("CheckReactivate");

            if(canBeReactivated) {
                // The href names the type's Reactivate operation token, so the type must define
                // that operation.
                reactivate.Href = "operation:" + asset.AssetType.GetOperation("Reactivate").Token;
            } else {
                reactivate.Class += " disabled";
            }

            actions.Add(reactivate);
            V1Link arrow = CreateArrowLink(asset);
            actions.Add(arrow);
        }
    }
}
