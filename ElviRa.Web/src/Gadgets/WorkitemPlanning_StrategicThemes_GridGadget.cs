/*
 * Action links for the strategic themes grid in workitem planning. NeededOperationSelection adds
 * CheckReactivate so that AddActions can cast it to bool. A closed asset gets a reactivate link,
 * enabled only when CheckReactivate is true. Any other asset gets a quick edit link, disabled when
 * it is read-only. Both are followed by the arrow link.
 */
using ElviRa.Meta;
using ElviRa.Web.Controls;

namespace ElviRa.Web.Gadgets
{
    public class WorkitemPlanning_StrategicThemes_GridGadget : GridGadget
    {
        protected override AttributeSelection NeededOperationSelection(IAssetType tgt)
        {
            AttributeSelection select = base.NeededOperationSelection(tgt);
            select.Add(tgt.GetAttributeDefinition("CheckReactivate"));
            return select;
        }

        protected override void AddActions(Asset parent, Asset asset, V1ControlRenderer cell)
        {
            ScriptSite.Uses("V1.MenuItems");
            V1Div rightBar = new V1Div("asset-actions");
            rightBar.AddClass(ActionsButtonType.ClassName);
            cell.Add(rightBar);
            // The closed state is checked first, so a closed asset never gets an edit link,
            // whether or not it is read-only.
            if (AssetIsClosed(asset))
            {
                var editText = Localizer.Resolve("Link'Reactivate'" + asset.AssetType.Token);
                var reactivateLink = new V1Link { Text = editText, Class = "quick-action-text" };
                var checkReactivate = (bool) asset.GetAttributeValue("CheckReactivate");
                if (checkReactivate)
                {
                    // The href is the "operation:" prefix plus the token of the Reactivate
                    // operation on the asset's own type.
                    reactivateLink.Href = "operation:" + asset.AssetType.GetOperation("Reactivate").Token;
                }
                else
                {
                    reactivateLink.Class += " disabled";
                }
                rightBar.Add(reactivateLink);
            }
            else
            {
                var editText = Localizer.Resolve("Link'Edit'" + asset.AssetType.Token);
                var editLink = new V1Link {Text = editText, Class = "quick-action-text"};
                if (!Helper.IsReadOnly(asset))
                {
                    // The popup path ends with the asset type token, so each type opens its own
                    // QuickEdit widget.
                    editLink.Href = "popup:Widgets/Details/QuickEdit" + asset.AssetType.Token;
                }
                else
                {
                    editLink.Class += " disabled";
                }
                rightBar.Add(editLink);
            }
            // The arrow link is added after either branch, so it always comes last in the bar.
            var link = CreateArrowLink(asset);
            rightBar.Add(link);
        }
    }
}
